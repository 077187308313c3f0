/*
 * Drives the in-race HUD and the end-of-race popups, and other scripts reach it through the static
 * instance set in Awake. After startUI caches the player script, a coroutine that restarts itself
 * refreshes scores, lives and the boost bar every frame. The pause, lives and result panels work
 * by switching panels on and off and setting Time.timeScale, and several handlers read the pause
 * panel's active state to decide whether to restore time. At race end showGameOverPanel leads to
 * the rate-us panel, the XP level popup or the banter panel. successPopupStage then steps
 * successHomeButtonPressed through the level popup and the vehicle popup, and finally back to the
 * main menu.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class TelterelGamePlayUIManager :MonoBehaviour {
	
	public Text playerScore;
	public Text aiScore;
	public Text leftFlag;
	public Image boostBar;
	public Text livesRemaining;
	public Text speedNumber;
	public Transform TachometerNeedle;
	public GameObject skipTutorialButton;
	public GameObject AdsNosButton;
	public GameObject BoostButton;
	public Image BikeImage;


	public Text XpLevelText;

	public GameObject pausePanel;
	public GameObject gameSuccessPanel;
	public GameObject gameFailPanel;
	public GameObject livesPanel;
	public GameObject rateUsPanel;
	/// <summary>
	/// Null until startUI runs; CustomUpdate reads it every frame, so the refresh must not start
	/// before this is set.
	/// </summary>
	TelterelPlayerScript playerScript;
	/// <summary>
	/// Assigned in Awake, so if a scene holds a second copy of this component, the one that wakes
	/// last wins.
	/// </summary>
	public static TelterelGamePlayUIManager instance;

	[Header("Fail Banter Panel")]
	public Image bossThumb;
	public Image levelThumb;

	public Text bossText;
	public Text levelText;

	public Image enemyThumb;

	public string[] bossBanter = new string[]{"You cant beat us !" , "Better Luck Next Time Loser!" , "Bwuahha haha haa" , "Go play with the Kids" , "What an idiot you are !"};
	public string[] characterBanter = new string[]{"Get a better bike you imbecile !" , "With those wheels , no chance !" , "My granny drives better." , "one word,  - Pathetic -" , "Get some water !" , "I smell burning" , "Eat my dust." , "Drink nitro and die." , "Go watch some Tv" , "This aint for you buddy" , "Your better off selling hot dogs","I love picasso","Have you been to Italy ?" ,"There is something really wrong with you."};
	
	public string[] bossBanterSuccess = new string[]{"You cant beat us !" , "We Will Get You Soon!" , "You think you won ?" , "Your tougher than i expected" , "You will Die !"};
	public string[] characterBanterSuccess = new string[]{"It wont happens next time." , "You were just lucky." , "You cheated !" , "one word,  - Epic Driving -" , "I need some water." , "I hate to say it, good work.","Hmm" , "Drink nitro and die." , "Im going home." , "This aint for me." , "I quit !","I love picasso", "Have you been to Italy ?","There is something really wrong with you."};

	/// <summary>
	/// 0 before any popup, 1 while the XP level popup is open, 2 while the vehicle popup is open.
	/// Any other value, 0 included, makes the next success home press leave for the main menu.
	/// </summary>
	int successPopupStage = 0;
	/// <summary>
	/// Grows by one frame's deltaTime on each pass of CustomUpdate.
	/// </summary>
	float timeCounter;
    
	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
        // Loads the henchman avatar from Resources/Avatars by the id the level model gives; if no
        // sprite is found there, the cast yields null. It also preloads the rewarded ad that the
        // lives panel later checks for.
        enemyThumb.sprite = Resources.Load("Avatars/" + TelterelGameManager.instance.levelModelController.getHenchManThumbId(), typeof(Sprite)) as Sprite;
		ConsoliAds.Instance.LoadRewarded((int)AdsType.MUAD_LIVES);
	}
	
	public void startUI(){
		// Needs the game manager's player to exist already. Each call starts another refresh loop,
		// so it is meant to be called once per race.
		playerScript = TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>();
		StartCoroutine(CustomUpdate());
	}
	public bool skipTutorialPressed = false;

	public GameObject banterPop;
	public GameObject xplevelPopup;
	public GameObject VehiclePopup;
	public GameObject Sparkles;
    public void SettingPanelOn()
    {
        PermenentUIPanelHandler.instance.hud.SettingPanel.SetActive(true);
    }
	/// <summary>
	/// Refreshes the HUD, waits one frame, then starts a fresh copy of itself. This gives a
	/// per-frame loop that ends only when this behaviour's coroutines stop. yield null still
	/// resumes while timeScale is 0, so the text keeps updating during pause.
	/// </summary>
	IEnumerator CustomUpdate()
	{
		
		
		playerScore.text = ""+TelterelGameManager.instance.playerScore;
		aiScore.text = ""+TelterelGameManager.instance.aiScore;
		// Goals still needed to win: maxScore 5 and playerScore 2 shows 3.
		leftFlag.text = ""+(TelterelGameManager.instance.maxScore - TelterelGameManager.instance.playerScore) ;
		livesRemaining.text = ""+playerScript.livesRemaining;
        timeCounter += Time.deltaTime;
        // The boost bar is left unchanged while the bike camera has no target.
        if (PlayerSpawnManager.instance.bikeCamera.target != null)
        {
            // A tween duration of 0 sets the fill at once; powerShift 30 with a maximum of 120
            // gives a fill of 0.25.
            boostBar.DOFillAmount(PlayerSpawnManager.instance.bikeCamera.bikeScript.powerShift / PlayerSpawnManager.instance.bikeCamera.bikeScript.maxPowerShiftValue, 0);
        }
        yield return null;
		StartCoroutine(CustomUpdate());
	}

	public void skipPressedTutorial(){
		skipTutorialPressed = true;
	}

	

	public void relocatePressed(){
		TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>().relocatePlayer();

		LanletraAnalyticsManager.reportGeneralEvent("T_Re_Spawn_Pressed");
	}

	/// <summary>
	/// Toggles pause. The analytics event is sent only when a network is reachable, but the
	/// interstitial is requested either way. Every bike's sound is turned off before the toggle,
	/// and background music is then stopped or restarted to match the new panel state.
	/// </summary>
	public void pauseButtonPressed(){

		if(Application.internetReachability != NetworkReachability.NotReachable )
		{
			LanletraAnalyticsManager.reportGeneralEvent("T_Pause_Ad_Show");
		}
		ConsoliAds.Instance.ShowInterstitial((int)AdsType.PAUSE);


        BikeControl[] bikes = UnityEngine.Object.FindObjectsOfType< BikeControl >();
        foreach (var item in bikes)
        {
            item.TurnOffSound();
        }
		pausePanel.SetActive(!pausePanel.activeSelf);
		if (pausePanel.activeSelf) {
          
            Singleton<SoundManager>.Instance.StopbgSound();
        } else {
            Singleton<SoundManager>.Instance.StartbgSound();
        }
         
		// Pausing uses 0.001 rather than 0, so game time still creeps forward while the panel is
		// open.
		if (pausePanel.activeSelf)
			Time.timeScale = .001f;
		else 
			Time.timeScale = 1;
			
	}

	/// <summary>
	/// True until PlayerPrefs holds the Rated key, which rateUsYesPressed writes; the stored value
	/// itself is never checked.
	/// </summary>
	bool shouldShowRatePanel(){
		
		if(!PlayerPrefs.HasKey("Rated")){
			
			return true;	
		}
		
		return false;
	}


	/// <summary>
	/// Opens the success panel whatever isSuccess is.
	/// </summary>
	public void showLevelEndBanterPanel(bool isSuccess){

        // A race pays once: called again with the panel already shown, this does nothing.
        if (gameSuccessPanel.activeSelf)
            return;
        gameSuccessPanel.SetActive(true);
        RewardsPanelUIManager rewardsPanel = gameSuccessPanel.GetComponentInChildren<RewardsPanelUIManager>();
         // The XP level is read on both sides of UpdateScoresAndXP. A before value of 4 and an
         // after value of 5 lets the rewards panel show the level gained.
         int xpLevelBefore = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel();
         TelterelGameManager.instance.UpdateScoresAndXP();
         int xpLevelAfter = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel();
         rewardsPanel.UpodateUI(xpLevelBefore, xpLevelAfter);

            // When the current section is already won, the next section's boss thumb is chosen
            // instead, so section "3" becomes "4". The section number must parse as an integer or
            // int.Parse throws.
            string currentBossThumb = Singleton<GlobalGameManager>.Instance.sectionFactory.getBossThumbForSection(TelterelGameManager.instance.levelModelController.getSectionNumber());
		if(Singleton<GlobalGameManager>.Instance.sectionFactory.isWon(TelterelGameManager.instance.levelModelController.getSectionNumber())){
                int nextSectionNumber = int.Parse(TelterelGameManager.instance.levelModelController.getSectionNumber()) + 1;
                currentBossThumb = Singleton<GlobalGameManager>.Instance.sectionFactory.getBossThumbForSection(nextSectionNumber.ToString());
		}
	}

	/// <summary>
	/// Ends the race. The bike's powerShift is banked as nitro; the cast truncates, so 12.7 adds
	/// 12. All AI is removed, normal time is restored, and the lives panel and off-screen
	/// indicators are hidden.
	/// </summary>
	public void showGameOverPanel(bool isSuccess){
       
        Singleton<GlobalGameManager>.Instance.gameStateController.addToNitro((int)PlayerSpawnManager.instance.player.GetComponent<BikeControl>().powerShift);
       
        TelterelAiManager.instance.destroyAllAi();
        Time.timeScale = 1;

        livesPanel.SetActive(false);
        // Outside the tutorial this text goes into a message panel, and that panel's callback
        // picks the next screen. In the tutorial the next screen is chosen at once.
        string resultMessage = ( isSuccess ? "Congratulations ! \n You Won The Game. " : "You Lost \n Better Luck Next Time !" );
        Greyman.OffScreenIndicator.instance.canvas.SetActive( false );

        if ( !Singleton< GlobalGameManager >.Instance.isTutorialLevel )
        {
            // A win leads to the rate-us panel until the player has rated, and to the banter panel
            // after that; both XP branches call the same method. A loss goes straight to the
            // banter panel.
            LanletraMessagingSystem.instance.showPanelWithFallBack( "Panel_Ok_Cross", null, "GAME FINISHED", resultMessage, - 1, ShowAnimationType.none, (bool result) => {
				if (isSuccess) {
					if (shouldShowRatePanel ()) {
						rateUsPanel.SetActive (true);
					} else {
						if (!Singleton<GlobalGameManager>.Instance.gameStateController.isXpLevelUpgraded ()) {
							showLevelEndBanterPanel (isSuccess);
						}
						else 
						{
							showLevelEndBanterPanel (isSuccess);
						}
					}
				} else {
					showLevelEndBanterPanel (false);
				}
			} );
        }
        else
        {
            // In the tutorial a level-up opens the level popup at stage 1, so
            // successHomeButtonPressed walks the popup chain. Without a level-up the banter panel
            // opens directly.
            if (!Singleton<GlobalGameManager>.Instance.gameStateController.isXpLevelUpgraded())
            {
                showLevelEndBanterPanel(isSuccess);
                print("worked1");
            }
            else
            {
                print("worked2");
                XpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel() + "";
                xplevelPopup.SetActive(true);
                Sparkles.SetActive(true);
                successPopupStage = 1;
            }
            // This runs in the tutorial path whichever branch was taken above.
            Singleton<GlobalGameManager>.Instance.tutorialCompleted();
        }

		// Both paths end here: the event is sent only with network access, and the interstitial
		// request is made regardless.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			LanletraAnalyticsManager.reportGeneralEvent ("T_GPE_Ad_Show");
		}
		ConsoliAds.Instance.ShowInterstitial((int)AdsType.DEFAULT);

	}
	/// <summary>
	/// Opens the same level-up popup as the tutorial path of showGameOverPanel, with stage 1 and
	/// sparkles.
	/// </summary>
	public void SetUpdateTheLevel()
	{
		XpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel() + "";
		xplevelPopup.SetActive(true);
        successPopupStage = 1;
        Sparkles.SetActive(true);
	}
	//Method called when health runs out.
	public void showGetLivesPanel(){
		// Lives are offered only when a rewarded video is ready, and time is frozen fully while
		// that panel shows. With no video ready the race ends as a loss.
		if (ConsoliAds.Instance.IsRewardedVideoAvailable ((int)AdsType.MUAD_LIVES)) {
			Time.timeScale = 0;
			livesPanel.SetActive(true);
			}else{
            

                showGameOverPanel(false);
			}
		}
	

	public void getLivesOkPressed(){
		// Time is restored only when the pause panel is closed, so an open pause is not undone;
		// with no instance it is always restored.
		if(instance){ 
			if(!instance.isPaused()) Time.timeScale = 1;
		}else Time.timeScale = 1;

		livesPanel.SetActive(false);
		LanletraAnalyticsManager.reportGeneralEvent("T_RW_Get_Lives");
		// Three lives are added both to the saved game state and to the live player script, then
		// the player respawns.
		Singleton<GlobalGameManager>.Instance.gameStateController.addToCurrentLives(3);                                             
		TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>().livesRemaining += 3;
		TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>().respawn();
        // The rewarded video plays after the lives are already granted, and another one is loaded
        // right away. With none ready an interstitial is requested instead.
        if(ConsoliAds.Instance.IsRewardedVideoAvailable ((int)AdsType.MUAD_LIVES))
        {
            ConsoliAds.Instance.ShowRewardedVideo ((int)AdsType.MUAD_LIVES);
            ConsoliAds.Instance.LoadRewarded((int)AdsType.MUAD_LIVES);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial((int)AdsType.J_MAIN);
        }
     }

	/// <summary>
	/// Same time handling and ad step as getLivesOkPressed, but the player respawns without any
	/// added lives.
	/// </summary>
	public void getLivesNoPressedPressed(){
		if(instance){ 
			if(!instance.isPaused()) Time.timeScale = 1;
			}else Time.timeScale = 1;
			livesPanel.SetActive(false);
			TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>().respawn();
           if(ConsoliAds.Instance.IsRewardedVideoAvailable ((int)AdsType.MUAD_LIVES))
            {
                ConsoliAds.Instance.ShowRewardedVideo ((int)AdsType.MUAD_LIVES);
                ConsoliAds.Instance.LoadRewarded((int)AdsType.MUAD_LIVES);
            }
            else
            {
                ConsoliAds.Instance.ShowInterstitial((int)AdsType.J_MAIN);
            }
            
		}

	///Pause panel reated methods	
	public void pauseHomeButtonPressed(){
		// timeScale is global and carries into the next scene, so it is reset to 1 before loading.
		ConsoliAds.Instance.ShowInterstitial((int)AdsType.DEFAULT);
		Time.timeScale = 1;
		pausePanel.SetActive(false);
		SceneManager.LoadScene("MainMenu");
	}
	/// <summary>
	/// Pause state is simply whether the pause panel is active; nothing else tracks it.
	/// </summary>
	public bool isPaused(){
		if(pausePanel.activeSelf)
			return true;

		return false;
	}

	public void pauseRestartButtonPressed(){
        Time.timeScale = 1;
		pausePanel.SetActive(false);
		// Restarts by reloading the active scene by name.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void pauseResumePressed(){
		// Closes the panel directly instead of toggling it, and restarts background music.
		Time.timeScale = 1;
		pausePanel.SetActive(false);
		Singleton<SoundManager>.Instance.StartbgSound ();
	}
	///
	///GameFail panel reated methods
	public void failedHomeButtonPressed(){
		Time.timeScale = 1;
		gameFailPanel.SetActive(false);
         // The garage flag is set on the global manager before leaving, on both the home and
         // restart paths.
         Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically = true;
		SceneManager.LoadScene("MainMenu");
	}
	
	public void failedRestartButtonPressed(){
      Time.timeScale = 1;
		gameFailPanel.SetActive(false);
         Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically = true;
         SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

	///GameSuccess panel reated methods

	public void successHomeButtonPressed(){
        // Stage 1, level popup open: closes it. If a vehicle unlocks, the vehicle popup opens at
        // stage 2; otherwise the banter panel opens and the stage jumps to 3.
        if(successPopupStage==1)
        {
            Debug.Log("Here if vehicle is 1");
            successPopupStage = 2;
            xplevelPopup.SetActive(false);
            if (VehicleUIUnlockingManager.instance.UnlockThisVehicle())
            {
                Debug.Log("Here if vehicle is unlocked");
                VehiclePopup.SetActive(true);
                Sparkles.SetActive(true);
            }
            else
            {
                Debug.Log("Here if vehicle locked ");
                showLevelEndBanterPanel(true);
                successPopupStage = 3;
                Sparkles.SetActive(false);
            }


        }
      else  if (successPopupStage == 2)
        {
            successPopupStage = successPopupStage + 1;
            Sparkles.SetActive(true);


            VehiclePopup.SetActive(false);
        }
        else
        {
            Debug.Log("Here else vehicle locked ");
            Sparkles.SetActive(false);
            Time.timeScale = 1;
            Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically = true;
            Singleton<PermenentUIPanelHandler>.Instance.enableLoadingScreen();
            SceneManager.LoadScene("MainMenu");
        }
	}




    /// <summary>
    /// Leaves for the main menu the same way as the last success stage, whatever successPopupStage
    /// holds.
    /// </summary>
    public void OnNextButtonSuccessScreen()
    {
        Sparkles.SetActive(false);
        Time.timeScale = 1;
        Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically = true;
        Singleton<PermenentUIPanelHandler>.Instance.enableLoadingScreen();
        SceneManager.LoadScene("MainMenu");
    }
	public void successRestartButtonPressed(){
        Time.timeScale = 1;
		gameSuccessPanel.SetActive(false);
         Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically = true;
         SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void successGiftPressed()
    {
       
        Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(0 , true , null);
    }

	/// <summary>
	/// The XP branch only moves the popup state forward; the banter panel is shown (and pays) once in both cases.
	/// </summary>
	public void rateUsYesPressed(){
        // Opens the store page, logs the press and stores the Rated key. showLevelEndBanterPanel
        // returns early once the success panel is active, so in the non-XP branch the second call
        // changes nothing.
        Application.OpenURL("market://details?id=com.example.racinggame");
		LanletraAnalyticsManager.reportGeneralEvent("T_UI_Rate-US_Pressed");
		rateUsPanel.SetActive(false);
		if (!Singleton<GlobalGameManager>.Instance.gameStateController.isXpLevelUpgraded()) {
			Debug.Log("Rate US If:" + TelterelGameManager.instance.isSuccess);
			showLevelEndBanterPanel(TelterelGameManager.instance.isSuccess);
		}
		else 
		{
			Debug.Log("Rate US else:" + TelterelGameManager.instance.isSuccess);
            successPopupStage =successPopupStage+ 1;
		}
		// Setting this key makes shouldShowRatePanel return false from then on.
		PlayerPrefs.SetInt("Rated",1);
		showLevelEndBanterPanel(TelterelGameManager.instance.isSuccess);
	}
	

	/// <summary>
	/// Same flow as rateUsYesPressed, but without the store page or the Rated key, so the panel is
	/// offered again after the next win.
	/// </summary>
	public void rateUsNoPressed(){
		rateUsPanel.SetActive(false);
		if (!Singleton<GlobalGameManager>.Instance.gameStateController.isXpLevelUpgraded()) {
			showLevelEndBanterPanel(TelterelGameManager.instance.isSuccess);
			Debug.Log("Rate US no if:" + TelterelGameManager.instance.isSuccess);
		}
		else 
		{
			Debug.Log("Rate US no else:" + TelterelGameManager.instance.isSuccess);
            successPopupStage =successPopupStage+ 1;
		}
		showLevelEndBanterPanel(TelterelGameManager.instance.isSuccess);
	}
	

	public void YesNosAdsPressed()
	{
		// Hands off to the HUD's nitro ad; time frozen by OnNosAdsButtonPressed is not restored
		// here.
		PermenentUIPanelHandler.instance.hud.ShowAdForAddAdsNitro();
	}
	public void NoNosAdsPressed()
	{
        // Declining the nitro ad restores the time that OnNosAdsButtonPressed set to 0.
        Time.timeScale = 1;
	}
	public void OnNosAdsButtonPressed()
	{
		Time.timeScale = 0;
	}

	public void removeAds(){

		// The event records whether the purchase started during play or after game over; the
		// purchase itself uses the first Android SKU.
		if(!TelterelGameManager.instance.isGameOver){
			LanletraAnalyticsManager.reportGeneralEvent("T_No_Ads_PS");
		}else{
			LanletraAnalyticsManager.reportGeneralEvent("T_No_Ads_LC");
		}

		 IAPPlugin.BuyProduct(   IAPPlugin.instance.skuListAndroid[0]);
	}
}
