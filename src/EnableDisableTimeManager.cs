using UnityEngine;

public class EnableDisableTimeManager : MonoBehaviour {

	/// <summary>
	/// While this object is active, the game runs at a tenth of normal speed.
	/// </summary>
	void OnEnable () {
		Time.timeScale = 0.1f;
	}

	void OnDisable () {
		Time.timeScale = 1.0f;
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
