using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main-menu scene: opens one panel at a time with a history for the back button, starts the race
/// (after the tutorial video while the tutorial isn't done) and drives the showroom bike and rider.
/// </summary>
public class MainMenuUIHandler : MonoBehaviour
{
	public static MainMenuUIHandler instance;

	public MainMenuPanelHandler mainMenuPanel;
	public SectionPanelHandler sectionPanel;
	public GaragePanelHandler garagePanel;
	public ArenaSelectionPanelHandler arenaSelectionPanel;
	public TutorialUIManager tutorialPanel;

	public PanelType currentPanel = PanelType.mainMenuPanel;
	public bool isGamePlay;
	public bool arenaSelectPressed;
	public AudioSource ButtonAS;

	// Showroom models, by bike index and rider index.
	public GameObject[] showroomBikes;
	public GameObject[] showroomRiders;

	public Pulsator arenaButtonPulsator;
	public Pulsator carButtonPulsator;

	private Stack<PanelType> history = new Stack<PanelType>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Back from a race the garage opens; otherwise the main menu.
	/// </summary>
	void Start()
	{
		// The tutorial video panel hides the HUD before the race; the menu needs it again.
		Singleton<PermenentUIPanelHandler>.Instance.hud.gameObject.SetActive(true);
		if (Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically)
		{
			Singleton<GlobalGameManager>.Instance.uiOpenGaragePanelAutoMatically = false;
			showPanel(PanelType.garagePanel);
		}
		else
		{
			showPanel(PanelType.mainMenuPanel);
		}
	}

	public void openPanel(PanelType panel)
	{
		if (panel != currentPanel)
		{
			history.Push(currentPanel);
		}
		showPanel(panel);
	}

	/// <summary>
	/// Back to the previous panel, or to the main menu when there is no history; at the main menu
	/// nothing happens.
	/// </summary>
	public void navigateBack()
	{
		if (currentPanel == PanelType.mainMenuPanel)
		{
			return;
		}
		showPanel(history.Count > 0 ? history.Pop() : PanelType.mainMenuPanel);
	}

	void showPanel(PanelType panel)
	{
		// The open panel isn't hidden and shown again, so its scripts' OnEnable runs once.
		if (panel != currentPanel)
		{
			panelObject(currentPanel).SetActive(false);
		}
		currentPanel = panel;
		GameObject shown = panelObject(panel);
		shown.SetActive(true);
		IUIPanelInterface panelInterface = shown.GetComponent<IUIPanelInterface>();
		if (panelInterface != null)
		{
			panelInterface.panelEnabled();
		}
	}

	GameObject panelObject(PanelType panel)
	{
		switch (panel)
		{
			case PanelType.sectionPanel:
				return sectionPanel.gameObject;
			case PanelType.garagePanel:
				return garagePanel.gameObject;
			case PanelType.arenaSelectionPanel:
				return arenaSelectionPanel.gameObject;
			case PanelType.tutorialPanel:
				return tutorialPanel.gameObject;
			default:
				return mainMenuPanel.gameObject;
		}
	}

	/// <summary>
	/// The race starts after the tutorial video while the tutorial isn't done; the video panel
	/// loads the race itself.
	/// </summary>
	public void loadGamePlay()
	{
		if (!Singleton<GlobalGameManager>.Instance.getIfTutorialDone())
		{
			openPanel(PanelType.tutorialPanel);
			return;
		}
		Singleton<PermenentUIPanelHandler>.Instance.enableLoadingScreen();
		Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(false);
		SceneManager.LoadScene("GamePlay_Telterel_New 2");
	}

	public void setBikeActive(int index)
	{
		for (int i = 0; i < showroomBikes.Length; i++)
		{
			showroomBikes[i].SetActive(i == index);
		}
	}

	/// <summary>
	/// Puts the skin texture on the showroom bike's material, as the race does on the spawned bike.
	/// </summary>
	public void SetBikeMat(int bikeIndex, int skinIndex)
	{
		Texture2D skin = Resources.Load("BikesTex/Textures/" + bikeIndex + "/" + skinIndex, typeof(Texture2D)) as Texture2D;
		showroomBikes[bikeIndex].transform.GetComponentInChildren<MatHandler>(true).MyMaterials.mainTexture = skin;
	}

	public void setAppropriateRiderEnabled(int index)
	{
		for (int i = 0; i < showroomRiders.Length; i++)
		{
			showroomRiders[i].SetActive(i == index);
		}
	}

	public void stopArenaButtonAnimation()
	{
		arenaButtonPulsator.stopPulsing();
	}

	public void stopCarButtonAnimation()
	{
		carButtonPulsator.stopPulsing();
	}
}
