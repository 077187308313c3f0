using UnityEngine;

public class LookAtTwoDUI : MonoBehaviour {
	public Transform toLookAt;
	public Transform player;
	// Use this for initialization
	void Start () {
		
		
	}
	
	void FixedUpdate () {
		// This measures the angle between two position vectors taken from the world origin, not
		// the direction from the player to the target.
		float angle = Vector3.Angle (player.transform.position, toLookAt.transform.position);
		
		Quaternion temp = transform.rotation;
		temp.eulerAngles = new Vector3 (0, 0, angle);
		transform.rotation = temp;
		
	}
}
