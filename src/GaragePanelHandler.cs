/*
 * Drives the garage screen, where the user browses, buys and equips bikes and riders. Two modes
 * share the panel: bike mode works with currentBikeIndex, currentBikeModel and allBikeCells, and
 * rider mode works with currentPlayerIndex, currentPlayerModel and allPlayerCells. Choosing an
 * index, by cell click or nav arrow, loads the model from its factory. The model is then equipped
 * if owned, or a price or level tag is shown if not; after that the 3D preview is synced, the
 * strip is scrolled, and lock icons and thumbnails are refreshed through setApproproateButton.
 * panelEnabled has to run first, because it loads both models from the equipped keys and later
 * methods dereference them. Purchases either spend coins and re-run the selection, or start an
 * IAPPlugin product purchase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GaragePanelHandler : MonoBehaviour, IUIPanelInterface
{

	/// <summary>
	/// Index shared by allBikeCells, the car factory's index order and the thumbnail folder names.
	/// The nav arrows clamp it to 0..allBikeCells.Length-1.
	/// </summary>
	public int currentBikeIndex;
    int currentPlayerIndex;
	[HideInInspector]
	public CarModelController currentBikeModel;
	/// <summary>
	/// Stays null until panelEnabled or a rider selection loads it.
	/// </summary>
	PlayerModelController currentPlayerModel;
	/// <summary>
	/// Shown or hidden as a group, opposite to AllCarPanelItems, by PlayerBikeToggle.
	/// </summary>
	public GameObject[] AllPlayerPanelItems;
    public GameObject[] AllCarPanelItems;

    /// <summary>
    /// All are hidden when the panel opens, and videoAdButtonPressed hides one by index.
    /// </summary>
    public GameObject[] allVideoAdButton;
	public GameObject nextButton;
	public GameObject grayNextButton;
	public GameObject lockSprite;
	public GameObject doubleVideoButton;
	public GameObject PriceTag;
    public GameObject AvailableAtTag;
    public GameObject AvailableTagPlayer;
    public GameObject PriceTagPlayer;
    public GameObject BuyMoreCoinsDialog;
    public GameObject BuyMoreCoinsDialogPlayer;
    public Text BuyMoreCoinsText;

    /// <summary>
    /// The length sets how many bikes can be selected and the scroll step count; cell i pairs with
    /// factory index i.
    /// </summary>
    public GaragePanelBikeCell[] allBikeCells;
    public GaragePanelBikeCell[] allPlayerCells;

    public SkinPanelHandler skinPanel;

	public ScrollRect scrollRectBikes;
    public ScrollRect ScrollRectPlayer;

	public Text carPrice;

	public GameObject RaceGImage, SelectGImage, RaceBImage, SelectBImage;

	/// <summary>
	/// One tween serves both scroll strips. It is killed before a new one starts and when the user
	/// touches the scroll, so the animation does not fight a drag.
	/// </summary>
	Tween tween;

    public GameObject BikeToggleButtons;

    /// <summary>
    /// Chooses which mode the nav, buy, next and unlock handlers act on; panelEnabled sets it to
    /// true.
    /// </summary>
    bool isBikeToggled = true;

    /// <summary>
    /// Picks the coin pack in OnPurchaseCoinPress: values 0..3 map to skuListAndroid entries 1..4,
    /// and any other value buys nothing.
    /// </summary>
    int coinsID;



    public void Start()
	{
        // Takes the SkinPanelHandler on this same GameObject, replacing whatever the inspector
        // held; later skinPanel calls rely on it being present.
        skinPanel = GetComponent<SkinPanelHandler>();
	}

    /// <summary>
    /// The argument is not read; the branch follows isBikeToggled, so callers set that field first,
    /// as panelEnabled does.
    /// </summary>
    public void PlayerBikeToggle(bool toggle)
    {
        if (isBikeToggled)
        {
            // The dials get filled from the current model before carButtonClicked reloads the
            // model and fills them again.
            Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.populateDialsAndNumbers(currentBikeModel);
            carButtonClicked(currentBikeModel.getCarIndex());
            foreach (GameObject item in AllPlayerPanelItems)
            {
                item.SetActive(false);
            }

            foreach (GameObject item in AllCarPanelItems)
            {
                item.SetActive(true);
            }
            // Runs after the selection call, so any price tag that the selection just showed is
            // hidden again until the next selection.
            PriceTag.SetActive(false);
            PriceTagPlayer.SetActive(false);
        }
        else
        {
            PlayerButtonClicked(currentPlayerModel.getPlayerIndex());
            foreach (GameObject item in AllCarPanelItems)
            {
                item.SetActive(false);
            }

            foreach (GameObject item in AllPlayerPanelItems)
            {
                item.SetActive(true);
            }
            PriceTag.SetActive(false);
            PriceTagPlayer.SetActive(false);
        }
    }

    public void carButtonClicked(int btnIndex)
	{
        currentBikeIndex = btnIndex;
		setBikeStuffAccordingToBikeSelected();
        // Reports the 1-based index; for example, btnIndex 0 sends "T_BS_1".
        LanletraAnalyticsManager.reportGeneralEvent("T_BS_" + (btnIndex + 1));
    }

	
    void setBikeStuffAccordingToBikeSelected()
    {
        // Hides every tag and the lock first, so the branches below only turn on what the new bike
        // needs.
        UntoggleAllTag();
        // The result is dereferenced directly, so the index must map to a car model.
        currentBikeModel = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelByIndex(currentBikeIndex);

        // Searches the whole scene, which can find a different instance from skinPanel, and keeps
        // it pointed at the same bike.
        SkinPanelHandler sceneSkinPanel = FindObjectOfType<SkinPanelHandler>();
        if(sceneSkinPanel != null)
        {
            sceneSkinPanel.currentBikeModel = currentBikeModel;
        }
        // Browsing onto an owned bike equips it at once, which changes the saved equipped car.
        if (currentBikeModel.getIfBought())
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.setEquippedCar(currentBikeModel.carModel.carKey);

            BikeToggleButtons.SetActive(true);

            PriceTag.SetActive(false);
            AvailableAtTag.SetActive(false);
        }
        else
        {
            print(currentBikeModel.getXpLevel() + " getCurrent " + Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel());
            // Level gate: a bike whose level is at or below the player's is buyable. For example,
            // with a bike at level 5, a player at level 7 sees the price tag, and a player at
            // level 3 sees "REQUIRES LEVEL 5" plus the price.
            if (currentBikeModel.getXpLevel() <= Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel())
            {
                Singleton<GlobalGameManager>.Instance.carFactory.AvailableThisCar(currentBikeModel.carModel.carKey);
                print(currentBikeModel.getPrice());
                PriceTag.SetActive(true);
                // The tag needs a child named "Buy" holding a Text, because Find returns null for
                // a missing child and the next member access would throw.
                PriceTag.transform.Find("Buy").gameObject.GetComponent<Text>().text = currentBikeModel.getPrice().ToString();
                AvailableAtTag.SetActive(false);
            }
            else
            {
                AvailableAtTag.SetActive(true);
                PriceTag.SetActive(false);
                AvailableAtTag.transform.Find("Buy").gameObject.GetComponent<Text>().text = "REQUIRES LEVEL " + currentBikeModel.getXpLevel();
                AvailableAtTag.transform.Find("Price").gameObject.GetComponent<Text>().text = currentBikeModel.getPrice().ToString();
            }
        }
        MainMenuUIHandler.instance.setBikeActive(currentBikeIndex);
        // The preview shows the bike by index and applies the skin index equipped for that bike's
        // key.
        MainMenuUIHandler.instance.SetBikeMat(currentBikeModel.getCarIndex(),Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(currentBikeModel.carModel.carKey));
        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(true);
        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.populateDialsAndNumbers(currentBikeModel);

        if (tween != null)
        {
            tween.Kill();
        }
        // The normalized position is the index divided by the last index; for example, index 2 of
        // 5 cells gives 2/4 = 0.5, the first cell gives 0 and the last gives 1.
        tween = scrollRectBikes.DOHorizontalNormalizedPos((float)currentBikeIndex / (allBikeCells.Length - 1), 0.2f).SetEase(Ease.InOutSine);
        // Runs last, so the thumbnails see the new index and ownership.
        setApproproateButton();


    }

    public void scrollTouched()
    {
        // Stops the programmatic scroll so the user's drag takes over.
        if (tween != null)
        {
            tween.Kill();
        }
    }

    /// <summary>
    /// Applies the same level gate as bike selection but shows the lock sprite in both branches. It
    /// does not reload the model or move the preview, so it acts on whatever currentBikeModel
    /// already holds.
    /// </summary>
    public void OnBikeLocked()
    {
        UntoggleAllTag();
        if (currentBikeModel.getXpLevel() <= Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel())
        {
            Singleton<GlobalGameManager>.Instance.carFactory.AvailableThisCar(currentBikeModel.carModel.carKey);
            print(currentBikeModel.getPrice());
            lockSprite.SetActive(true);
            PriceTag.SetActive(true);
            PriceTag.transform.Find("Buy").gameObject.GetComponent<Text>().text = currentBikeModel.getPrice().ToString();
            AvailableAtTag.SetActive(false);
        }
        else
        {
            lockSprite.SetActive(true);
            AvailableAtTag.SetActive(true);
            PriceTag.SetActive(false);
            AvailableAtTag.transform.Find("Buy").gameObject.GetComponent<Text>().text = "REQUIRES LEVEL " + currentBikeModel.getXpLevel();
            AvailableAtTag.transform.Find("Price").gameObject.GetComponent<Text>().text = currentBikeModel.getPrice().ToString();
        }
    }
    void setApproproateSideButton()
	{
		if (currentBikeModel != null&&currentBikeModel.getIfBought())
		{
		}
		else
		{
		}
	}

    public void carSelectionNavButtonPressed(int direction)
    {
        if (isBikeToggled)
        {
            // For example, with direction -1 at index 0 the sum is -1 and the clamp brings it back
            // to 0. The full selection re-runs even when the index did not change.
            currentBikeIndex = currentBikeIndex + direction;
            currentBikeIndex = Mathf.Clamp(currentBikeIndex, 0, allBikeCells.Length - 1);
            carButtonClicked(currentBikeIndex);
        }
        else
        {
            currentPlayerIndex = currentPlayerIndex + direction;
            currentPlayerIndex = Mathf.Clamp(currentPlayerIndex, 0, allPlayerCells.Length - 1);
            PlayerButtonClicked(currentPlayerIndex);
        }
    }

	/// <summary>
	/// Syncs the lock sprite and all thumbnails after a selection or purchase. The lock sprite is
	/// only touched once both a bike and a rider model are known, and shows while either is not owned.
	/// </summary>
	public void setApproproateButton()
	{
		SelectGImage.SetActive(true);
		SelectGImage.SetActive(true);
		if (currentBikeModel != null && currentPlayerModel != null)
		{
            if (currentBikeModel.getIfBought() && currentPlayerModel.getIfBought())
            {
                lockSprite.SetActive(false);
            }
            else
            {
                lockSprite.SetActive(true);
            }
        }
        // This panel's strips are refreshed first, then the skin panel's copies, with
        // panelRefreshed called before and after them.
        setAppropriateBikeThumbsForPlayer();
        setAppropriateBikeThumbs();
        skinPanel.panelRefreshed();
        skinPanel.setAppropriateBikeThumbs();
        skinPanel.setAppropriateBikeThumbsForPlayer();
        skinPanel.panelRefreshed();
    }

    private void setAppropriateBikeThumbs()
    {
        // Cells whose factory entry is null are left untouched.
        for(int i = 0; i < allBikeCells.Length; i ++)
        {
            CarModelController tempCarModelController = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelByIndex(i);
            if (tempCarModelController != null)
            {
                // The path combines the cell index and that bike's equipped skin index; for
                // example, bike 2 with skin 1 loads "BikesTex/Thumbnail/2/1". A missing resource
                // gives a null sprite.
                allBikeCells[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("BikesTex/Thumbnail/"+i+"/"+Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(tempCarModelController.carModel.carKey), typeof(Sprite)) as Sprite;
                if (i == currentBikeIndex)
                {
                    allBikeCells[i].selectedSprite.SetActive(true);
                }
                else
                {
                    allBikeCells[i].selectedSprite.SetActive(false);
                }
                // The lock icon follows each bike's own ownership, not the selected one.
                if (tempCarModelController.getIfBought())
                {
                    allBikeCells[i].lockedIconSprite.SetActive(false);
                }
                else
                {
                    allBikeCells[i].lockedIconSprite.SetActive(true);
                }
            }

        }

    }

    public void PlayerButtonClicked(int btnIndex)
    {
        currentPlayerIndex = btnIndex;
        setPlayerStuffAccordingToPlayerSelected();
        // For example, btnIndex 3 sends "T_PS_4".
        LanletraAnalyticsManager.reportGeneralEvent("T_PS_" + (btnIndex + 1));
    }

    public void UntoggleAllTag()
	{
		// Also clears the skin panel's price tag, so every bike or rider selection starts from a
		// blank state.
		lockSprite.SetActive(false);
		AvailableAtTag.SetActive(false);
		AvailableTagPlayer.SetActive(false);
		PriceTag.SetActive(false);
		PriceTagPlayer.SetActive(false);
        skinPanel.PriceTag.SetActive(false);
	}
    
    /// <summary>
    /// Mirrors the bike selection path, with rider-specific differences: an owned rider is equipped
    /// by player key, and a rider locked by level also shows lockSprite.
    /// </summary>
    void setPlayerStuffAccordingToPlayerSelected()
    {
        UntoggleAllTag();
        currentPlayerModel = Singleton<GlobalGameManager>.Instance.playerFactory.getPlayerModelByIndex(currentPlayerIndex);
        if (currentPlayerModel.getIfBought())
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.setEquippedPlayer(currentPlayerModel.playerModel.playerKey);
            PriceTagPlayer.SetActive(false);
            AvailableTagPlayer.SetActive(false);
        }
        else
        {
            if (currentPlayerModel.getXpLevel() <= Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel())
            {
                Singleton<GlobalGameManager>.Instance.carFactory.AvailableThisCar(currentPlayerModel.playerModel.playerKey);

                // The flag true lets the search include an inactive Text, since the tag is still
                // hidden here; a price of 500 reads "BUY $500".
                PriceTagPlayer.GetComponentInChildren<Text>(true).text = "BUY $" + currentPlayerModel.getPrice();

                PriceTagPlayer.SetActive(true);
                AvailableTagPlayer.SetActive(false);
            }
            else
            {
                AvailableTagPlayer.SetActive(true);
                PriceTagPlayer.SetActive(false);
                // This writes the first Text found on or under the tag; if that is the "Buy"
                // child, the level text set below replaces "UNLOCK".
                AvailableTagPlayer.GetComponentInChildren<Text>().text = "UNLOCK";
                lockSprite.SetActive(true);
                AvailableTagPlayer.transform.Find("Buy").gameObject.GetComponent<Text>().text = "REQUIRES LEVEL " + currentPlayerModel.getXpLevel();
                AvailableTagPlayer.transform.Find("Price").gameObject.GetComponent<Text>().text = currentPlayerModel.getPrice().ToString();
            }
        }
        MainMenuUIHandler.instance.setAppropriateRiderEnabled(currentPlayerIndex);
        if (tween != null)
        {
            tween.Kill();
        }
        // Uses the same shared tween and index/last-index formula as the bike strip.
        tween = ScrollRectPlayer.DOHorizontalNormalizedPos((float)currentPlayerIndex / (allPlayerCells.Length - 1), 0.2f).SetEase(Ease.InOutSine);
        setApproproateButton();
    }

    private void setAppropriateBikeThumbsForPlayer()
    {
        for (int i = 0; i < allPlayerCells.Length; i++)
        {
            PlayerModelController tempPlayerModelController = Singleton<GlobalGameManager>.Instance.playerFactory.getPlayerModelByIndex(i);
            if (tempPlayerModelController != null)
            {
                // Rider thumbnails always load skin 0, for example "PlayersTex/Thumbnail/4/0" for
                // cell 4.
                allPlayerCells[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("PlayersTex/Thumbnail/" + i + "/0", typeof(Sprite)) as Sprite;
                if (i == currentPlayerIndex)
                {
                    allPlayerCells[i].selectedSprite.SetActive(true);

                }
                else
                {
                    allPlayerCells[i].selectedSprite.SetActive(false);
                }
                if (tempPlayerModelController.getIfBought())
                {
                    allPlayerCells[i].lockedIconSprite.SetActive(false);
                }
                else
                {
                    allPlayerCells[i].lockedIconSprite.SetActive(true);
                    // An unowned cell shows "$" plus its price, and its selection highlight is
                    // turned off even when it is the current index.
                    allPlayerCells[i].PriceTag.GetComponentInChildren<Text>().text = "$" + tempPlayerModelController.getPrice();
                    allPlayerCells[i].selectedSprite.SetActive(false);
                }
            }

        }

    }

    public void nextButtonPressed()
	{ 

        Debug.Log("Is Bike Toggle :" + isBikeToggled);

		if (isBikeToggled)
		{

            // In gameplay mode the game only starts when the current item is owned; otherwise the
            // button does nothing. Outside gameplay mode it goes back.
            if (MainMenuUIHandler.instance.isGamePlay)
            {
                Debug.Log("Is is Game play Toggle :" + isBikeToggled);
                if (currentBikeModel.getIfBought())
                {
				    MainMenuUIHandler.instance.loadGamePlay();
                    // The analytics event is only sent with network access, but the interstitial
                    // request is made either way.
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        LanletraAnalyticsManager.reportGeneralEvent("T_Before_GP_Show");
                    }
                    ConsoliAds.Instance.ShowInterstitial(1);
                   
                }
               
            }
            else
            {
                Debug.Log("Elses Navigate back :" + isBikeToggled);
                MainMenuUIHandler.instance.navigateBack();
            }


        }
		else
		{
            if (MainMenuUIHandler.instance.isGamePlay)
            {
                Debug.Log("Elses if not toggle  :" + isBikeToggled);
                if (currentPlayerModel.getIfBought())
                {
                    Debug.Log("If is bought  :" + isBikeToggled);
                    MainMenuUIHandler.instance.loadGamePlay();
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        LanletraAnalyticsManager.reportGeneralEvent("T_Before_GP_Show");
                    }
                    ConsoliAds.Instance.ShowInterstitial(1);
                   
                }
                
            }
            else
            {
                Debug.Log("else navigate back is bought  :" + isBikeToggled);
                MainMenuUIHandler.instance.navigateBack();
            }

        }
	}
	public void BackButtonPressed()
	{
		// Returns to the section panel and stops both button animations there.
		MainMenuUIHandler.instance.openPanel(PanelType.sectionPanel);
		MainMenuUIHandler.instance.stopArenaButtonAnimation();
		MainMenuUIHandler.instance.stopCarButtonAnimation();
	}

	/// <summary>
	/// Entry point when the garage opens. It hides ad buttons, loads both models from the equipped
	/// keys, sets up the HUD, then forces bike mode so the equipped bike gets selected.
	/// </summary>
	public void panelEnabled()
	{
        for (int i = 0; i < allVideoAdButton.Length; i++)
        {
            allVideoAdButton[i].SetActive(false);
        }

        BikeToggleButtons.SetActive(true);
        // Loaded before PlayerBikeToggle, which dereferences currentBikeModel to pick the index.
        currentBikeModel = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey());
		currentPlayerModel = Singleton<GlobalGameManager>.Instance.playerFactory.getPlayerModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedPlayerKey());

        Singleton<PermenentUIPanelHandler>.Instance.hud.backButton.SetActive(true);
        Singleton<PermenentUIPanelHandler>.Instance.hud.removeAds.SetActive(false);
        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(true);

        isBikeToggled = true;

        PlayerBikeToggle(isBikeToggled);
	}
	
    public void videoAdButtonPressed(int btnIndex)
    {
        // btnIndex must be within allVideoAdButton; the gift type passed is always 0.
        allVideoAdButton[btnIndex].SetActive(false);
        Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(0);
    }

	/// <summary>
	/// The panel opens when rewarded video 5 is available. If the user confirms, the bike is
	/// unlocked once the video has been shown.
	/// </summary>
	public void doubleVideoButtonPressed()
	{
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross"
                                                , onYesoOrNo: (bool confirmed) => {
                                                    if (confirmed)
                                                    {
                                                        // Declared null first so the lambda can refer to
                                                        // itself and remove its own subscription.
                                                        System.Action unlock = null;
                                                        unlock = () =>
                                                        {
                                                            // Unsubscribes before buying, so the bike is
                                                            // unlocked once per confirmation and later
                                                            // rewarded-video events do not repeat it.
                                                            ConsoliAds.onRewardedVideoAdShownEvent -= unlock;
                                                            currentBikeModel.buyThisCar();
                                                            setApproproateButton();
                                                            setAppropriateBikeThumbs();
                                                            setApproproateSideButton();
                                                        };
                                                        ConsoliAds.onRewardedVideoAdShownEvent += unlock;
                                                        ConsoliAds.Instance.ShowRewardedVideo(5);
                                                    }
                                                },
                                                title: "Lucky Chance",
                                                Message: "You will be shown ads to unlock \n'" + currentBikeModel.carModel.carName +"'");
        }
        else
        {
            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross", title: "NETWORK ERROR", Message: "No Ads Available \nCheck your network.");
        }
    }

    /// <summary>
    /// Routes the buy button to the bike or rider path by mode.
    /// </summary>
    public void BuyBikePlayerPressed()
    {
        if (isBikeToggled)
        {
            buyBikePressed();
        }
        else
        {
            buyPlayerPressed();
        }
    }

    /// <summary>
    /// Unlocks the current item without touching coins.
    /// </summary>
    public void OnBuyBikePlayer()
    {
        if (isBikeToggled)
        {
            UnlockThisBike();
        }
        else
        {
            UnlockThisPlayer();
        }
    }

    public void OnlyPurchaseBikeWithOutXP()
    {
        // Starts purchase of product entry 9, the same one buyBikePressed uses when coins run
        // short.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[9]);
    }

    public void buyBikePressed()
    {
        // An unavailable bike makes the button do nothing.
        if (currentBikeModel.carModel.isCarAvailable)
        {
            if (Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentCoins() >= currentBikeModel.getPrice())
            {
                // Coins are deducted by adding the negative price; for example, 1200 coins and a
                // price of 1000 leave 200.
                Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(-currentBikeModel.getPrice());
                UnlockThisBike();
                LanletraAnalyticsManager.reportGeneralEvent("T_BU_" + (currentBikeModel.getCarIndex() + 1));
            }
            else
            {
                // With too few coins, a product purchase and an interstitial start instead.
                IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[9]);
                ConsoliAds.Instance.ShowInterstitial(1);
            }
        }
    }

    public void OnPurchaseCoinPress()
    {
        // Both coin dialogs close before the purchase starts.
        BuyMoreCoinsDialog.SetActive(false);
        BuyMoreCoinsDialogPlayer.SetActive(false);
        if (coinsID == 0)
        {
            IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[1]);
        }
        else if (coinsID == 1)
        {
            IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[2]);
        }
        else if (coinsID == 2)
        {
            IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[3]);
        }
        else if (coinsID == 3)
        {
            IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[4]);
        }
    }
    /// <summary>
    /// Marks the bike bought, then re-selects it, so the owned branch equips it and the tags
    /// refresh.
    /// </summary>
    public void UnlockThisBike()
	{
		currentBikeModel.buyThisCar();
		carButtonClicked(currentBikeModel.getCarIndex());
		setApproproateButton();
	}

	public void UnlockAllBikes()
	{
		// Every index up to the cell count must map to a car model, since each result is
		// dereferenced; thumbnails refresh on each pass.
		for (int i = 0; i < allBikeCells.Length; i++)
		{
			CarModelController tempCarModelController = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelByIndex(i);
			tempCarModelController.buyThisCar();
			setAppropriateBikeThumbs();
		}

    }

    public void OnAllBikeInappButtonClick()
    {
       
        // The purchase starts first; the event name then depends on which panel is open.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[6]);

        if (MainMenuUIHandler.instance.currentPanel == PanelType.garagePanel)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_BU_All");
        }
        else
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_In_App_Unlock_All_Bikes_ST");
        }

    }

    public void OnBuyBypassongXP()
    {

        // Starts purchase of product entry 10, the same one buyPlayerPressed uses when coins run
        // short.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[10]);
    }

    public void buyPlayerPressed()
    {
        print("calleed");
        // Unlike the bike path, there is no availability check; only the coin balance decides.
        if (Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentCoins() >= currentPlayerModel.getPrice())
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(-currentPlayerModel.getPrice());
            UnlockThisPlayer();
            LanletraAnalyticsManager.reportGeneralEvent("T_PU_" + (currentPlayerModel.getPlayerIndex() + 1));
        }
        else
        {
            IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[10]);
        }
    }
    /// <summary>
    /// Marks the rider bought, then re-selects it, so it is equipped and the tags refresh.
    /// </summary>
    public void UnlockThisPlayer()
    {
        currentPlayerModel.buyThisPlayer();
        PlayerButtonClicked(currentPlayerModel.getPlayerIndex());
        setApproproateButton();
    }

    public void UnlockAllPlayer()
    {
        // Each index must map to a rider model; thumbnails refresh on each pass and one "T_PU_All"
        // event follows the loop.
        for (int i = 0; i < allPlayerCells.Length; i++)
        {
            PlayerModelController tempPlayerModelController = Singleton<GlobalGameManager>.Instance.playerFactory.getPlayerModelByIndex(i);
            tempPlayerModelController.buyThisPlayer();
            setAppropriateBikeThumbsForPlayer();

        }
        LanletraAnalyticsManager.reportGeneralEvent("T_PU_All");
    }

    public void OnAllPlayerInappButtonClick()
    {

        // Starts the all-riders product, then reports by the current panel.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[11]);

        if (MainMenuUIHandler.instance.currentPanel == PanelType.garagePanel)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_PU_All");
        }
        else
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_In_App_Unlock_All_Player_ST");
        }
    }
}
