/*
 * Holds the game-wide services and flags. On Awake it creates and initialises the state controller
 * and the four factories, starts analytics, and marks a tutorial level when PlayerPrefs has no
 * tutorial key. Other managers read gameStateController and isTutorialLevel through the Singleton
 * instance.
 */
using System.Collections;
using GameAnalyticsSDK;
using UnityEngine;
using Definitions;
using System.Collections.Generic;

public class GlobalGameManager : Singleton<GlobalGameManager>
{
	public DifficultyLevel difficultyLevel;
	public GameStateController gameStateController;
	public CarFactory carFactory;
	public LevelFactory levelFactory;
	public SectionFactory sectionFactory;
	public PlayerFactory playerFactory;

	public int maxScore;
	public int numberOfAi;
	public bool isTutorialLevel;
	public bool uiOpenGaragePanelAutoMatically = false;
	public Stack<string> analyticsScreenFlowReporting;

	private void Awake() {
		// Initialize important properties 
		gameStateController = new GameStateController();
		gameStateController.Init();

		carFactory = new CarFactory();
		carFactory.Init();

		levelFactory = new LevelFactory();
		levelFactory.Init();

		sectionFactory = new SectionFactory();
		sectionFactory.Init();

		playerFactory = new PlayerFactory();
		playerFactory.Init();

		analyticsScreenFlowReporting = new Stack<string>(4);
		LanletraAnalyticsManager.init();
        // isTutorialLevel is only set to true here. After tutorialCompleted stores the key, later
        // launches leave it at its default false.
        if (!getIfTutorialDone())
        {
			isTutorialLevel = true;
		}
	}
	public bool getIfTutorialDone()
    {
        // Only the key's presence counts, not its stored value.
        if (PlayerPrefs.HasKey("Tutorial"))
        {
			return true;

        }
        return false;
    }
	public void tutorialCompleted()
    {
		PlayerPrefs.SetInt("Tutorial",1);
		isTutorialLevel = false;
    }
	// Use this for initialization
	void Start()
	{
	}

	public IEnumerator loadAllGameData()
	{
		// A caller that yields on this coroutine resumes only after the data handler's own
		// coroutine has finished.
		yield return StartCoroutine(Singleton<GlobalDataHandler>.Instance.initGlobalDataHandler());
	}

	protected override void OnEnableCallback()
	{

	}

	protected override void OnApplicationQuitCallback()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
