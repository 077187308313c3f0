using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour {

	public GameObject[] childPanels;
	public Image okButtonImage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Both parameters are ignored; every child panel is hidden.
	/// </summary>
	public void showPanel(int panelNumber = -1, float okButtonDelay = 0.1f){

		for (int i = 0; i < childPanels.Length; i++) {
			childPanels[i].gameObject.SetActive(false);
		}

	}
}
