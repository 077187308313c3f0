using UnityEngine;

public class LookAtScript : MonoBehaviour {
	
	public Transform target;

	/// <summary>
	/// Does nothing while no target is set.
	/// </summary>
	void Update () {

		if(target == null)
			return;
		
		gameObject.transform.LookAt (target);
	}
}
