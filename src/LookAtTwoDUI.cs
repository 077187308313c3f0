using UnityEngine;

public class LookAtTwoDUI : MonoBehaviour {
	public Transform toLookAt;
	public Transform player;
	// Use this for initialization
	void Start () {
		
		
	}
	
	void FixedUpdate () {
		// The signed angle on the ground of the direction from the player to the target, with
		// world forward at 0 and a target on the left positive, as the z turn of the indicator.
		Vector3 direction = toLookAt.transform.position - player.transform.position;
		float angle = Mathf.Atan2 (-direction.x, direction.z) * Mathf.Rad2Deg;
		
		Quaternion rotation = transform.rotation;
		rotation.eulerAngles = new Vector3 (0, 0, angle);
		transform.rotation = rotation;
		
	}
}
