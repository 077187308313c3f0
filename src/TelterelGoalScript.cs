using UnityEngine;

public class TelterelGoalScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   
    /// <summary>
    /// Tells whatever entered that it reached the goal; objects without a handler are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        other.gameObject.SendMessage("triggeredGoal", SendMessageOptions.DontRequireReceiver);
    }

}
