using UnityEngine;

public class GenericPowerup : MonoBehaviour {

	public PowerUpType powerUpType;
	public bool isUsed;
	public Vector3 powerupPosition = Vector3.zero;
	public float powerupDuration = 5.0f;
	public float powerupValue = 5.0f;

	/// <summary>
	/// Destroying the object triggers OnDestroy, which reports that the power-up was used.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Player")) {
						isUsed = true;
						Destroy (gameObject);
				}
	}
	void OnDestroy(){
		GamePowerupsManager.instance.powerUpHasBeenUsed ( this );
		}
}
