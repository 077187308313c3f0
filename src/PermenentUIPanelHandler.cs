using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The UI kept across scenes: HUD, bike stats panel, shop panel and the loading screen, which is
/// hidden again once the next scene has loaded.
/// </summary>
public class PermenentUIPanelHandler : Singleton<PermenentUIPanelHandler>
{
	public static PermenentUIPanelHandler instance;

	public HudPanelHandler hud;
	public CarStatePanelHandler carStatsPanel;
	public ShopPanelHandler shopPanel;
	public GameObject loadingScreen;

	public void enableLoadingScreen()
	{
		loadingScreen.SetActive(true);
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		loadingScreen.SetActive(false);
	}

	// Runs for the live copy only, so a copy that removes itself never takes instance.
	protected override void OnEnableCallback()
	{
		instance = this;
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	protected override void OnApplicationQuitCallback()
	{
	}
}
