using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Loading screen: game data loads first, then a tap opens levelName.
/// </summary>
public class Splash : MonoBehaviour {
	public string levelName;

	public Text timepassStrings;

	public GameObject logopanel;



	public GameObject cutscenePanel;
	public GameObject LogoObject;

	public Button TapToStart;
	void Awake()
	{
		// The button stays disabled until loading finishes, so the game cannot be entered early.
		Application.targetFrameRate = 60;
		TapToStart.interactable = false;
	}

	
	void Start () {
		StartCoroutine (LoadGame ());
	}

	public void StartCutSceneButton()
	{
		TapToStart.gameObject.SetActive (true);
	}

	IEnumerator LoadGame(){
		Time.timeScale = 1;

		timepassStrings.text = "LOADING..";

        yield return StartCoroutine(Singleton<GlobalGameManager>.Instance.loadAllGameData());
        // A one-second pause after loading, before the prompt becomes active.
        yield return new  WaitForSeconds(1f);
        TapToStart.interactable = true;
		timepassStrings.text = "TAP TO START";
	}

	public void OnTapToStartClick()
	{
		timepassStrings.text = "LAUNCHING..";
		// Disabling the button stops a second tap from starting another scene load.
		TapToStart.interactable = false;
		TapToStart.image.enabled = false;
		SceneManager.LoadSceneAsync (levelName);
	}
}
