using UnityEngine;


/// <summary>
/// This adds no behaviour of its own: Start and Update have empty bodies.
/// </summary>
public class DestroyAfterLifeTime : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
