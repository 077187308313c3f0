/*
 * Keeps the persistent HUD's coin, lives, nitro and XP readouts in step with game state, and shows
 * or hides the HUD by scene. It also runs rewarded-video offers: each ShowAdFor* method stores a
 * code in currentShowing before showing video slot 5. AddReward, subscribed to the shown event,
 * reads that code to grant the matching reward and then resets it to 0, so a shown event with no
 * pending offer, such as the garage's unlock video, grants nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HudPanelHandler : MonoBehaviour
{

    public Text coinText;
    public Text livesText;
    public Text fuelText;
    public Text xpLevelText;
    public Image XpLoading;
    public GameObject hudPanel;
    public Text windowTitle;
    public GameObject backButton;
    public GameObject removeAds;
    public GameObject NoAdsButton;
    public GameObject AdNotAvailableDialog;
    public GameObject AnnoyingAdsDialog;
    public GameObject SettingPanel;
    /// <summary>
    /// Pending reward code: 0 means none, 1 coins, 2 nitro, 3 a life, 4 a power shift.
    /// </summary>
    int currentShowing;

    private void OnEnable()
    {
        // Preloads the rewarded slot so an offer can play later.
        ConsoliAds.Instance.LoadRewarded(5);
        coinText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentCoins().ToString();
        livesText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentLives().ToString();
        fuelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentNitro().ToString();
        xpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel().ToString();
        float current = Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress();
        float max = Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax();
        print("FillAmount" + current / max);
        // Fill is progress over the level maximum; for example, 30 of 120 gives 0.25.
        XpLoading.fillAmount = current / max;
    }

    void Start ()
    {
        // Subscribed in Start and removed in OnDestroy.
        ConsoliAds.onRewardedVideoAdShownEvent += AddReward;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += SceneManager_ActiveSceneChanged;
    }

    void OnDestroy()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= AddReward;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= SceneManager_ActiveSceneChanged;
    }

    /// <summary>
    /// Same readout refresh as OnEnable, without the ad preload; call it after any change to coins,
    /// lives, nitro or XP, since the texts do not update on their own.
    /// </summary>
    public void refreshView()
    {
        coinText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentCoins().ToString();
        livesText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentLives().ToString();
        fuelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentNitro().ToString();
        xpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel().ToString();
        float current = Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress();
        float max = Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax();
        print("FillAmount" + current / max);
        XpLoading.fillAmount = current / max;
    }

    public void removeAdsPressed()
    {
        // The purchase starts whatever the panel is; only the main menu, section and garage panels
        // report an event.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[0]);
        if (MainMenuUIHandler.instance.currentPanel == PanelType.mainMenuPanel)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_No_Ads_MM");
        }
        else if (MainMenuUIHandler.instance.currentPanel == PanelType.sectionPanel)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_No_Ads_LS");
        }
        else if (MainMenuUIHandler.instance.currentPanel == PanelType.garagePanel)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_No_Ads_BS");
        }
    }

    public void backButtonPressed()
    {
        MainMenuUIHandler.instance.navigateBack();
    }

    /// <summary>
    /// Back and remove-ads are mutually exclusive; for example, false shows remove-ads and hides
    /// back.
    /// </summary>
    public void showHudPanel(bool shouldShowBackButton = true)
    {
        hudPanel.SetActive(true);
        backButton.SetActive(shouldShowBackButton);
        removeAds.SetActive(!shouldShowBackButton);
    }

    public void hideHudPanel()
    {
        hudPanel.SetActive(false);
    }
    
    public void SceneManager_ActiveSceneChanged(UnityEngine.SceneManagement.Scene previousScene, UnityEngine.SceneManagement.Scene newScene)
    {
        // Lower-casing the scene name lets "MainMenu" and "mainmenu" both match.
        if (newScene.name.ToLower() == "mainmenu")
        {
            // Unity's null check also catches destroyed objects, so scene changes after teardown
            // skip them.
            if (hudPanel)
            {
                hudPanel.SetActive(true);
            }
            if (backButton)
            {
                backButton.SetActive(true);
                removeAds.SetActive(false);
            }
        }
        else
        {
            if (backButton)
            {
                backButton.SetActive(false);
                removeAds.SetActive(false);
            }
            if (hudPanel)
            {

                hudPanel.SetActive(false);
            } 
        }
    }

    public bool CheckInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void ShowAdForAddLives()
    {
        // Plays only with network access and a ready video. Either way the next video is
        // requested, and on failure the not-available dialog shows.
        if (CheckInternetConnection() && ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
            ConsoliAds.Instance.LoadRewarded(5);
            currentShowing = 3;
        }
        else
        {
            AdNotAvailableDialog.SetActive(true);
            ConsoliAds.Instance.LoadRewarded(5);
        }
    }

    public void ShowAdForAddCoins()
    {
        if (CheckInternetConnection() && ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
            ConsoliAds.Instance.LoadRewarded(5);
            currentShowing = 1;
        }
        else
        {
            AdNotAvailableDialog.SetActive(true);
            ConsoliAds.Instance.LoadRewarded(5);
        }
    }

    public void ShowAdForAddNitro()
    {
        if (CheckInternetConnection() && ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
            ConsoliAds.Instance.LoadRewarded(5);
            currentShowing = 2;
        }
        else
        {
            AdNotAvailableDialog.SetActive(true);
            ConsoliAds.Instance.LoadRewarded(5);
        }
    }

    public void ShowAdForAddAdsNitro()
    {
        if (CheckInternetConnection() && ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            // Only this offer reports analytics before playing.
            LanletraAnalyticsManager.reportGeneralEvent("T_RW_Nitro");
            ConsoliAds.Instance.ShowRewardedVideo(5);
            ConsoliAds.Instance.LoadRewarded(5);
            currentShowing = 4;
        }
        else
        {
            AdNotAvailableDialog.SetActive(true);
            ConsoliAds.Instance.LoadRewarded(5);
        }
    }

    /// <summary>
    /// Runs on every rewarded-video shown event. For example, code 1 adds 200 coins, 2 adds 50
    /// nitro and 3 adds one life.
    /// </summary>
    void AddReward()
    {
        if (currentShowing == 1)
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(200);
        }
        else if (currentShowing == 2)
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.addToNitro(50);
        }
        else if (currentShowing == 3)
        {
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCurrentLives(1);
        }
        else if (currentShowing == 4)
        {
            // Code 4 sets the current bike's power shift to 100 and resumes time at normal speed.
            PlayerSpawnManager.instance.bikeCamera.bikeScript.powerShift = 100.0f;
            Time.timeScale = 1;
        }

        // Reset so a later shown event from another source grants nothing.
        currentShowing = 0;
    }

    public void HandleTimeScale()
    {
        // Resets the time scale to normal speed, 1.
        Time.timeScale = 1;
    }
}
