/*
 * Runs the garage skin panel, where a toggle shows upgrade items, bike-skin items or rider-skin
 * items. Skins can be selected and equipped, priced, bought with coins, or unlocked by in-app
 * purchase or rewarded video, and the matching scroll view is tweened to the selection.
 * panelEnabled or panelRefreshed must run first: they load the equipped bike and player models,
 * wrap their skins in new SkinModelController objects and read the saved skin indices that the
 * other methods index with. Selections and purchases write to the shared game state controller,
 * then re-run selection and the GaragePanelHandler button refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class SkinPanelHandler : MonoBehaviour
{


    /// <summary>
    /// Index into both BikeSkins.SkinModels and allBikeCells for the bike skin on view, so the two
    /// arrays must line up.
    /// </summary>
    private int currentBikeSkinIndex;
    /// <summary>
    /// Index into both PlayerSkins.SkinModels and allPlayerCells for the rider skin on view.
    /// </summary>
    private int currentPlayerSkinIndex;
    /// <summary>
    /// Bike whose skins are handled. It is set from the equipped car key when the panel opens, then
    /// replaced by the scene GaragePanelHandler's bike whenever a bike skin is selected or the
    /// thumbnails are redrawn.
    /// </summary>
    [SerializeField]
    public CarModelController currentBikeModel;

    private PlayerModelController currentPlayerModel;
    /// <summary>
    /// Both skin controllers stay null until panelEnabled or panelRefreshed runs, so any selection
    /// or purchase call made before then fails on them.
    /// </summary>
    private SkinModelController BikeSkins;
    private SkinModelController PlayerSkins;

    /// <summary>
    /// True while the bike side is active; the nav, buy, unlock and next buttons use it to decide
    /// whether they act on bike or rider skins.
    /// </summary>
    private bool isBikeToggled = true;

    /// <summary>
    /// Last toggle value applied; 100 means no bottom panel is open, so any real toggle differs
    /// from it and opens, while pressing the same toggle twice closes all panels.
    /// </summary>
    private int currentToggle = 100;  

    public GameObject[] AllPlayerPanelItems;
    public GameObject[] AllCarPanelItems;
    public GameObject[] UpgradePanelItems;

    public GameObject doubleVideoButton;

    public GameObject PriceTag;
    public GameObject BuyMoreCoinsDialog;
    public Text BuyMoreCoinsText;
    /// <summary>
    /// Coin pack choice, 0 to 3, written by buyPlayerSkinPressed and read by OnPurchaseCoinPress.
    /// </summary>
    private int coinsID;
    public GaragePanelBikeCell[] allBikeCells;
    public GaragePanelBikeCell[] allPlayerCells;
    public GaragePanelHandler garagePanel;
     
    public ScrollRect scrollRectBikes;
    public ScrollRect ScrollRectPlayer;
    public GameObject buySkinButton;
    public Text carPrice;

    /// <summary>
    /// One tween is shared by the bike and rider scroll views; killing it before a new one starts
    /// keeps two tweens from fighting over a scroll position.
    /// </summary>
    Tween tween;
    // Use this for initialization
    void Start()
    {
        // Replaces any reference set in the inspector with the GaragePanelHandler on this same
        // GameObject.
        garagePanel = GetComponent<GaragePanelHandler>();
    }

    public void PlayerBikeToggle(int toggle)
    {
        Debug.Log("Here");
        // An interstitial is requested on every call, before the toggle check, so closing a panel
        // requests one as well.
        ConsoliAds.Instance.ShowInterstitial(1);
        if(currentToggle != toggle)
        {
            // Upgrade items go off first so toggles 1 and 2 leave them hidden; only toggle 0 turns
            // them back on.
            foreach (var item in UpgradePanelItems)
            {
                item.SetActive(false);
            }

            if (toggle == 0)
            {
                foreach (var item in UpgradePanelItems)
                {
                    item.SetActive(true);
                }
                foreach (var item in AllCarPanelItems)
                {
                    item.SetActive(false);
                }
                
                PriceTag.SetActive(false);

                foreach (var item in AllPlayerPanelItems)
                {
                    item.SetActive(false);
                }

            }
            else if (toggle == 1)
            {
                isBikeToggled = true;
                ToggleBottomPanel();
            }
            else if (toggle == 2)
            {
                isBikeToggled = false;
                ToggleBottomPanel();
            }
            else if(toggle == 3)
            {
                
            }

            currentToggle = toggle;
        }
        else
        {
            // Example: pressing toggle 1 with no panel open shows the bike items and stores 1;
            // pressing 1 again lands here, hides everything and stores 100.
            UnToggleallBottomPanel();
            currentToggle = 100;
        }
        
    }

    public void UnToggleallBottomPanel()
    {
        foreach (var item in UpgradePanelItems)
        {
            item.SetActive(false);
        }

        foreach (var item in AllCarPanelItems)
        {
            item.SetActive(false);
        }

        PriceTag.SetActive(false);

        foreach (var item in AllPlayerPanelItems)
        {
            item.SetActive(false);
        }
    }

    public void ToggleBottomPanel()
    {
        if (isBikeToggled)
        {
            // Re-selects the skin saved for the equipped car so the material, scroll position and
            // price tag match it before the bike items appear.
            int equippedSkinIndex = Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey());
            carButtonClicked(equippedSkinIndex);

            foreach (var item in AllCarPanelItems)
            {
                item.SetActive(true);
            }
            foreach (var item in AllPlayerPanelItems)
            {
                item.SetActive(false);
            }
        }
        else
        {
            foreach (var item in AllCarPanelItems)
            {
                item.SetActive(false);
            }

            // PriceTag only ever shows bike-skin prices, so it is hidden on the rider side.
            PriceTag.SetActive(false);

            foreach (var item in AllPlayerPanelItems)
            {
                item.SetActive(true);
            }


        }
        // Tells the garage panel which side is now active.
        garagePanel.PlayerBikeToggle(isBikeToggled);

    }

    /// <summary>
    /// Common entry point for bike-skin selection, used by cell taps, nav buttons, the toggle and
    /// the unlock methods.
    /// </summary>
    public void carButtonClicked(int btnIndex)
    {
        currentBikeSkinIndex = btnIndex;
        setBikeStuffAccordingToBikeSelected();
    }

    /// <summary>
    /// The order matters: tags are cleared, the bike is taken from the scene's GaragePanelHandler,
    /// the skin is equipped only if owned, the material is applied, the view scrolls, and the buy
    /// button is updated. An unowned skin is therefore previewed on the bike but not saved as
    /// equipped.
    /// </summary>
    void setBikeStuffAccordingToBikeSelected()
    {
        garagePanel.UntoggleAllTag();

        GaragePanelHandler garage = FindObjectOfType<GaragePanelHandler>();
        if(garage != null)
        {
            currentBikeModel = garage.currentBikeModel;
        }
 

        Debug.Log("Here im the setBikeStuffA");
        if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[currentBikeSkinIndex].Key))
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.setEquippedSkin(currentBikeModel.carModel.carKey, BikeSkins.getSkinKey(currentBikeSkinIndex));
        }

        Debug.Log("Current Bike Model" + currentBikeModel.getCarIndex());
        MainMenuUIHandler.instance.SetBikeMat(currentBikeModel.getCarIndex(), currentBikeSkinIndex);

        if(tween != null)
            tween.Kill(false);

        // Normalized position is index over the last cell index; with 5 cells, skin 2 gives 2/4 =
        // 0.5, the middle of the strip.
        tween = scrollRectBikes.DOHorizontalNormalizedPos((float)currentBikeSkinIndex / (allBikeCells.Length - 1), 0.2f).SetEase(Ease.InOutSine);

        setApproproateButton();


    }

    /// <summary>
    /// Stops a running tween so it does not pull the view away from the user's drag.
    /// </summary>
    public void scrollTouched()
    {
        if (tween != null)
            tween.Kill(false);
    }

    void setApproproateSideButton()
    {
        if (currentBikeModel != null)
        {
            if (currentBikeModel.getIfBought())
            {
            }
        }



    }


    public void carSelectionNavButtonPressed(int direction)
    {
        if (isBikeToggled)
        {
            // The direction step is added and then clamped; at skin 0 a step of -1 stays at 0, and
            // the same skin is simply re-selected.
            currentBikeSkinIndex = currentBikeSkinIndex + direction;

            currentBikeSkinIndex = Mathf.Clamp(currentBikeSkinIndex, 0, (allBikeCells.Length - 1));

            carButtonClicked(currentBikeSkinIndex);
        }
        else
        {
            currentPlayerSkinIndex = currentPlayerSkinIndex + direction;

            currentPlayerSkinIndex = Mathf.Clamp(currentPlayerSkinIndex, 0, (allPlayerCells.Length - 1));

            PlayerButtonClicked(currentPlayerSkinIndex);
        }
    }

    public void setApproproateButton()
    {

        // For a locked bike the garage panel takes over the buttons and PriceTag is left as it
        // was.
        if (!currentBikeModel.getIfBought())
        {
            garagePanel.OnBikeLocked();
            return;
        }
        else
        {
            // A null skin entry leaves the price tag and lock sprite unchanged.
            if (BikeSkins.SkinModels[currentBikeSkinIndex] != null)
            {
                if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[currentBikeSkinIndex].Key))
                {
                    PriceTag.SetActive(false);
                }
                else
                {
                    // Passing true lets GetComponentInChildren find the Text even while PriceTag
                    // is inactive, which it may be at this point.
                    PriceTag.GetComponentInChildren<Text>(true).text = "BUY $" + BikeSkins.getPrice(currentBikeSkinIndex);
                    garagePanel.lockSprite.SetActive(true);
                    PriceTag.SetActive(true);
                }
            }
        }

    }


    /// <summary>
    /// Redraws every bike cell from the current bike's skins, indexing SkinModels with each cell
    /// index, so the skin list must have at least as many entries as there are cells. The thumbnail
    /// path is built from car index and skin index; for example car 2, skin 3 loads
    /// "BikesTex/Thumbnail/2/3".
    /// </summary>
    public void setAppropriateBikeThumbs()
    {
        GaragePanelHandler garage = FindObjectOfType<GaragePanelHandler>();
        if (garage != null)
        {
            currentBikeModel = garage.currentBikeModel;
        }


        for (int i = 0; i < allBikeCells.Length; i++)
        {
            SkinsModel skin = BikeSkins.SkinModels[i];

            if (skin != null)
            {
                allBikeCells[i].transform.Find("Image").GetComponent<Image>().sprite = (Resources.Load("BikesTex/Thumbnail/" + currentBikeModel.getCarIndex()+"/" + i, typeof(Sprite)) as Sprite);

                if (i == currentBikeSkinIndex)
                {
                    allBikeCells[i].selectedSprite.SetActive(true);
                }
                else
                {
                    allBikeCells[i].selectedSprite.SetActive(false);
                }

                if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[i].Key))
                {
                    allBikeCells[i].lockedIconSprite.SetActive(false);
                }
                else
                {
                    // An unowned cell shows its lock icon and price, and its selection highlight
                    // is turned off even when it is the current skin.
                    allBikeCells[i].lockedIconSprite.SetActive(true);
                    allBikeCells[i].PriceTag.GetComponentInChildren<Text>().text = "$" + BikeSkins.getPrice(i);
                    allBikeCells[i].selectedSprite.SetActive(false);
                }
            }
        }
    }

    public void PlayerButtonClicked(int btnIndex)
    {
        currentPlayerSkinIndex = btnIndex;
        setPlayerStuffAccordingToPlayerSelected();
    }

    /// <summary>
    /// Rider selection only equips an owned skin and scrolls; unlike the bike path, it applies no
    /// material and does not refresh the buy button.
    /// </summary>
    void setPlayerStuffAccordingToPlayerSelected()
    {
        if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentPlayerModel.playerModel.playerKey, PlayerSkins.SkinModels[currentPlayerSkinIndex].Key))
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.setEquippedSkin(currentPlayerModel.playerModel.playerKey, PlayerSkins.getSkinKey(currentPlayerSkinIndex));
        }

        if (tween != null)
            tween.Kill(false);

        tween = ScrollRectPlayer.DOHorizontalNormalizedPos((float)currentPlayerSkinIndex / (allPlayerCells.Length - 1), 0.2f).SetEase(Ease.InOutSine);

    }


    /// <summary>
    /// True only when a skin exists at the current rider index and the player owns it.
    /// </summary>
    public bool setApproproateButtonForPlayer()
    {
        if (PlayerSkins.SkinModels[currentPlayerSkinIndex] != null)
        {
            if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentPlayerModel.playerModel.playerKey, PlayerSkins.SkinModels[currentPlayerSkinIndex].Key))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Same pass as the bike thumbnails but for rider cells, using "PlayersTex/Thumbnail/{player
    /// index}/{skin}" and showing no price text.
    /// </summary>
    public void setAppropriateBikeThumbsForPlayer()
    {
        for (int i = 0; i < allPlayerCells.Length; i++)
        {
            SkinsModel skin = PlayerSkins.SkinModels[i];

            if (skin != null)
            {
                allPlayerCells[i].transform.Find("Image").GetComponent<Image>().sprite = (Resources.Load("PlayersTex/Thumbnail/" + currentPlayerModel.getPlayerIndex() + "/" + i, typeof(Sprite)) as Sprite);

                if (i == currentPlayerSkinIndex)
                {
                    allPlayerCells[i].selectedSprite.SetActive(true);
                }
                else
                {
                    allPlayerCells[i].selectedSprite.SetActive(false);
                }

                if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentPlayerModel.playerModel.playerKey, PlayerSkins.SkinModels[i].Key))
                {
                    allPlayerCells[i].lockedIconSprite.SetActive(false);
                }
                else
                {
                    allPlayerCells[i].lockedIconSprite.SetActive(true);
                }
            }
        }
    }


    public void nextButtonPressed()
    {
        if (isBikeToggled)
        {
            // In the gameplay flow, only an owned skin on the active side starts gameplay; an
            // unowned one makes the button do nothing. Outside that flow it navigates back
            // whatever is owned.
            if (MainMenuUIHandler.instance.isGamePlay)
            {
                if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[currentBikeSkinIndex].Key))
                {
                    MainMenuUIHandler.instance.loadGamePlay();
                    // The pre-gameplay analytics event is reported only while the network is
                    // reachable.
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        LanletraAnalyticsManager.reportGeneralEvent("T_Before_GP_Show");
                    }

                    // The interstitial is requested after loadGamePlay has been called.
                    ConsoliAds.Instance.ShowInterstitial(1);
                }
            }
            else
            {
                MainMenuUIHandler.instance.navigateBack();
            }
            }
        else
        {
            if (MainMenuUIHandler.instance.isGamePlay)
            {
                if (Singleton<GlobalGameManager>.Instance.gameStateController.isSkinBought(currentPlayerModel.playerModel.playerKey, PlayerSkins.SkinModels[currentPlayerSkinIndex].Key))
                {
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
                MainMenuUIHandler.instance.navigateBack();
            }


        }

    }

    public void BackButtonPressed()
    {
        // Reopens the section panel and stops the arena and car button animations.
        MainMenuUIHandler.instance.openPanel(PanelType.sectionPanel);
        MainMenuUIHandler.instance.stopArenaButtonAnimation();
        MainMenuUIHandler.instance.stopCarButtonAnimation();
    }

    public void panelEnabled()
    {
        // The skin lists always come from the equipped car and player, even if a different bike
        // was on view before.
        currentBikeModel = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey());


        BikeSkins = new SkinModelController();
        BikeSkins.SkinModels = currentBikeModel.getAllSkins();

        currentPlayerModel = Singleton<GlobalGameManager>.Instance.playerFactory.getPlayerModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedPlayerKey());
        PlayerSkins = new SkinModelController();
        PlayerSkins.SkinModels = currentPlayerModel.getAllSkins();

        // The HUD is set up for this panel: back button on, remove-ads hidden, car stats shown.
        Singleton<PermenentUIPanelHandler>.Instance.hud.backButton.SetActive(true);
        Singleton<PermenentUIPanelHandler>.Instance.hud.removeAds.SetActive(false);

        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(true);




        // Current indices are reset to the saved equipped skins, so any unsaved preview is
        // dropped.
        currentBikeSkinIndex = Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey());
        currentPlayerSkinIndex = Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedPlayerKey());
    }

    /// <summary>
    /// Repeats the same loading steps as panelEnabled, for reuse when the panel is refreshed.
    /// </summary>
    public void panelRefreshed()
    {
        currentBikeModel = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey());

        BikeSkins = new SkinModelController();
        BikeSkins.SkinModels = currentBikeModel.getAllSkins();

        currentPlayerModel = Singleton<GlobalGameManager>.Instance.playerFactory.getPlayerModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedPlayerKey());
        PlayerSkins = new SkinModelController();
        PlayerSkins.SkinModels = currentPlayerModel.getAllSkins();
        Singleton<PermenentUIPanelHandler>.Instance.hud.backButton.SetActive(true);
        Singleton<PermenentUIPanelHandler>.Instance.hud.removeAds.SetActive(false);

        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(true);





        currentBikeSkinIndex = Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey());
        currentPlayerSkinIndex = Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedSkinIndex(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedPlayerKey());
    }


    public void videoAdButtonPressed(int btnIndex)
    {
        Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(0, true, null);
    }

    public void doubleVideoButtonPressed()
    {

        // The offer is shown when a rewarded video is ready; the bike is unlocked once it has been
        // shown.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            // The unlock is set up only after the player confirms the dialog; declining leaves
            // nothing subscribed.
            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross", null, "Lucky Chance", "You will be shown ads to unlock \n'" + currentBikeModel.carModel.carName + "'", -1, ShowAnimationType.none, (confirmed) =>
            {
                if (confirmed)
                {
                    System.Action unlock = null;
                    // unlock is declared before it is assigned so the lambda can remove itself; it
                    // runs once, on the next shown event, and buys whichever bike is in
                    // currentBikeModel at that moment.
                    unlock = () =>
                    {
                        ConsoliAds.onRewardedVideoAdShownEvent -= unlock;
                        currentBikeModel.buyThisCar();
                        garagePanel.setApproproateButton();
                        setAppropriateBikeThumbs();
                        setApproproateSideButton();
                    };
                    // The handler is subscribed before the video is requested so an event raised
                    // straight away is not missed.
                    ConsoliAds.onRewardedVideoAdShownEvent += unlock;
                    ConsoliAds.Instance.ShowRewardedVideo(5);
                }

            });
        }
        else
        {
            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross", null, "NETWORK ERROR", "No Ads Available \nCheck your network.", -1, ShowAnimationType.none);
        }




    }

    public void BuyBikePlayerPressed()
    {
        // Routes the buy button to the bike or rider purchase, depending on the active side.
        if (isBikeToggled)
        {
            buyBikeSkinPressed();
        }
        else
        {
            buyPlayerSkinPressed();
        }
    }

    public void OnBuyBikePlayer()
    {
        // Unlocks the current skin on the active side without charging coins.
        if (isBikeToggled)
        {
            UnlockThisBikeSkin();
        }
        else
        {
            UnlockThisPlayerSkin();
        }
    }

    public void buyBikeSkinPressed()
    {
        // Having exactly the price is enough: 500 coins against a price of 500 buys the skin and
        // leaves 0. Coins are taken off by adding the negated price.
        if (Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentCoins() >= BikeSkins.getPrice(currentBikeSkinIndex))
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_B_" + currentBikeModel.getCarIndex() + "_SU_" + currentBikeSkinIndex);
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(-BikeSkins.getPrice(currentBikeSkinIndex));
            UnlockThisBikeSkin();
        }
        else
        {

            // Without enough coins, an in-app purchase starts for the product at index 12 of the
            // Android SKU list.
            IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[12]);
        }
    }

    public void OnAllBikeInappButtonClick()
    {
        // Reports the event, starts the purchase of SKU index 13 and requests an interstitial
        // without waiting for the purchase result.
        LanletraAnalyticsManager.reportGeneralEvent("T_SU_All");

        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[13]);

        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void UnlockThisBikeSkin()
    {
        // Ownership is recorded first, so the re-selection through carButtonClicked finds the skin
        // owned and equips it.
        Singleton<GlobalGameManager>.Instance.gameStateController.buyThisSkin(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[currentBikeSkinIndex].Key);
        carButtonClicked(BikeSkins.getSkinIndex(currentBikeSkinIndex));
        garagePanel.setApproproateButton();
    }

    /// <summary>
    /// Does what UnlockThisBikeSkin does, but for the skin at skinIndex, which must be a valid index into
    /// BikeSkins.SkinModels.
    /// </summary>
    public void UnlockBikeSkinAndEquiped(int skinIndex)
    {
        // After this call, currentBikeSkinIndex refers to the newly unlocked skin, because
        // carButtonClicked stores it.
        Singleton<GlobalGameManager>.Instance.gameStateController.buyThisSkin(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[skinIndex].Key);
        carButtonClicked(BikeSkins.getSkinIndex(skinIndex));
        garagePanel.setApproproateButton();
    }

    /// <summary>
    /// Marks the current bike's first allBikeCells.Length skins as owned, then redraws the
    /// thumbnails; it neither equips a skin nor changes the current index.
    /// </summary>
    public void UnlockAllBikesSkins()
    {
        for (int i = 0; i < allBikeCells.Length; i++)
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.buyThisSkin(currentBikeModel.carModel.carKey, BikeSkins.SkinModels[i].Key);
        }
        setAppropriateBikeThumbs();
    }


    public void buyPlayerSkinPressed()
    {
        if (Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentCoins() >= PlayerSkins.getPrice(currentPlayerSkinIndex))
        {
            // The analytics event name carries the player index and the skin index.
            LanletraAnalyticsManager.reportGeneralEvent("T_R_" + currentPlayerModel.getPlayerIndex() + "_SU_" + currentPlayerSkinIndex);
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(-PlayerSkins.getPrice(currentPlayerSkinIndex));
            UnlockThisPlayerSkin();
        }
        else
        {
            BuyMoreCoinsDialog.SetActive(true);

            // The coin pack is picked from the current bike's price band: below 10000 gives 0,
            // below 40000 gives 1, below 100000 gives 2, below 200000 gives 3. For example, a
            // price of 25000 gives pack 1. A price of 200000 or more leaves the text and coinsID
            // from an earlier call.
            if (currentBikeModel.getPrice() < 10000)
            {
                BuyMoreCoinsText.text = "Purchase 10000$ Cash From Shop";
                coinsID = 0;
            }
            else if (currentBikeModel.getPrice() < 40000)
            {
                BuyMoreCoinsText.text = "Purchase 40000$ Cash From Shop";
                coinsID = 1;
            }
            else if (currentBikeModel.getPrice() < 100000)
            {
                BuyMoreCoinsText.text = "Purchase 200000$ Cash From Shop";
                coinsID = 2;
            }
            else if(currentBikeModel.getPrice() < 200000)
            {
                BuyMoreCoinsText.text = "Purchase 200000$ Cash From Shop";
                coinsID = 3;
            }
        }

       
    }

    public void OnPurchaseCoinPress()
    {
        BuyMoreCoinsDialog.SetActive(false);
        // coinsID values 0 to 3 map to SKU list indices 1 to 4; any other value starts no
        // purchase.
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

    public void OnAllPlayerInappButtonClick()
    {
        LanletraAnalyticsManager.reportGeneralEvent("T_RU_All");

        // Reports the event and starts the purchase of SKU index 15.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[15]);

    }

    public void UnlockThisPlayerSkin()
    {
        // Ownership is recorded before the re-selection, so PlayerButtonClicked equips the skin.
        Singleton<GlobalGameManager>.Instance.gameStateController.buyThisSkin(currentPlayerModel.playerModel.playerKey, PlayerSkins.SkinModels[currentPlayerSkinIndex].Key);
        PlayerButtonClicked(PlayerSkins.getSkinIndex(currentPlayerSkinIndex));
        garagePanel.setApproproateButton();
    }

    public void UnlockAllPlayerSkins()
    {
        // Records ownership for each rider cell index and nothing more; no index, selection or UI
        // is touched here.
        for (int i = 0; i < allPlayerCells.Length; i++)
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.buyThisSkin(currentPlayerModel.playerModel.playerKey, PlayerSkins.SkinModels[i].Key);
        }
    }
}
