/*
 * Handles the shop panel's buttons. Each time the panel opens, it reports a store analytics event.
 * Purchase buttons report a per-product event and start a store purchase. Closing hides the shop
 * and AllUnlockButton, and restores the garage's bike toggles when the garage is the current
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopPanelHandler : MonoBehaviour {
    public GameObject AllUnlockButton;

    private void OnEnable()
    {
        LanletraAnalyticsManager.reportGeneralEvent("T_UI_Store_Pressed");
    }
    public void iapButtonPressed(int iapButton)
    {
        // Only ids 6, 5, 4 and -1 send an event; any other id buys without one.
        if (iapButton == 6)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_In_App_Unlock_All_ST");
        }
        else if (iapButton == 5)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_In_App_Unlock_All_Bikes_ST");
        }
        else if (iapButton == 4)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_In_App_Unlock_All_Levels_ST");
        }
        else if (iapButton == -1)
        {
            LanletraAnalyticsManager.reportGeneralEvent("T_In_App_Remove_Ads_ST");
        }
        // The SKU index is the button id plus one, so -1 buys entry 0 and 6 buys entry 7.
        IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[iapButton + 1]);
    }
	/// <summary>
	/// Does the same as doneButtonPressed.
	/// </summary>
	public void noThanksButtonPressed()
	{
        Singleton<PermenentUIPanelHandler>.Instance.shopPanel.gameObject.SetActive(false);
        AllUnlockButton.SetActive(false);
        if (MainMenuUIHandler.instance.currentPanel == PanelType.garagePanel)
        {
            MainMenuUIHandler.instance.garagePanel.BikeToggleButtons.SetActive(true);
        }
    }
	public void doneButtonPressed()
	{
        Singleton<PermenentUIPanelHandler>.Instance.shopPanel.gameObject.SetActive(false);
        AllUnlockButton.SetActive(false);
        if (MainMenuUIHandler.instance.currentPanel == PanelType.garagePanel)
        {
            MainMenuUIHandler.instance.garagePanel.BikeToggleButtons.SetActive(true);
        }
    }
	public void doubleOrNothingButtonPressed()
	{
		// The shop closes before the ad check, whichever way the check goes.
		Singleton<PermenentUIPanelHandler>.Instance.shopPanel.gameObject.SetActive(false);
        // Checks rewarded video availability for ConsoliAds placement 5. When none is ready, an
        // error message panel is shown instead of the gift.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(0, true, null);
        }
        else
        {
            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross", null, "NETWORK ERROR", "No Ads Available \nCheck your network.", -1, ShowAnimationType.none, null, 0, false);
        }
    }
}
