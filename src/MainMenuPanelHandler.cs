using UnityEngine;

/// <summary>
/// The main menu's buttons: level selection, arena selection, garage, settings and shop.
/// </summary>
public class MainMenuPanelHandler : MonoBehaviour, IUIPanelInterface
{
	/// <summary>
	/// 0 level selection, 1 arena selection, 2 garage, 3 settings, 4 shop. A garage opened from here
	/// is for browsing; the level selection sets isGamePlay after this call when it opens the garage.
	/// </summary>
	public void buttonPressed(int index)
	{
		MainMenuUIHandler.instance.isGamePlay = false;
		switch (index)
		{
			case 0:
				MainMenuUIHandler.instance.openPanel(PanelType.sectionPanel);
				break;
			case 1:
				MainMenuUIHandler.instance.openPanel(PanelType.arenaSelectionPanel);
				break;
			case 2:
				MainMenuUIHandler.instance.openPanel(PanelType.garagePanel);
				break;
			case 3:
				Singleton<PermenentUIPanelHandler>.Instance.hud.SettingPanel.SetActive(true);
				break;
			case 4:
				Singleton<PermenentUIPanelHandler>.Instance.shopPanel.gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// The main menu shows remove-ads instead of the back button, and no bike stats.
	/// </summary>
	public void panelEnabled()
	{
		Singleton<PermenentUIPanelHandler>.Instance.hud.showHudPanel(false);
		Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(false);
	}
}
