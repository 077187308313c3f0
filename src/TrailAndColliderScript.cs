/*
 * Lays a trail of pooled box colliders behind a moving object. Each frame LateUpdate measures this
 * transform's speed and sets drawTrail when it is above 4 units per second. The coroutine started
 * in OnEnable waits two seconds, builds a pool of 100 blocks under a container, then places blocks
 * while drawTrail holds, until the game is over. Each block is stretched by its distance from the
 * previous placement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrailAndColliderScript : MonoBehaviour {
	public bool drawTrail;
	public float colliderWaitTime;
	public float colliderLifeTime;
	Vector3 lastPlacedPosition;
	public TelterelAiVehicle aiVehicle;
	List<Transform> colliderPool = new List<Transform>();
	public string layerMask = "Player";
	Rigidbody rb;
	public GameObject trailColliderContaner;
	Vector3 frameVelocity;

	public bool shoulDraw = true;

	void OnEnable(){
		// The coroutine's first step is a two-second wait, so rb and lastFramePosition are set
		// before it does any work.
		StartCoroutine (TrailAndColliderCoroutine ());
		rb = GetComponentInParent<Rigidbody>();
		lastFramePosition = transform.position;
		drawTrail = true;
	}

	Vector3 lastFramePosition,currentPosition;
	Vector3 frameDisplacement;
	void LateUpdate(){
		currentPosition = transform.position;
		frameDisplacement = (currentPosition - lastFramePosition);
		// Moving 0.1 units in a 0.02 s frame gives 5 units per second, which is above the 4
		// threshold.
		frameVelocity = (frameDisplacement)/Time.deltaTime;

		if(frameVelocity.magnitude > 4.0f)
			{
			drawTrail = true;
		}else{
			drawTrail = false;
		}
		
		lastFramePosition = currentPosition;// updating the value next frame
		currentPosition = transform.position ;
	}



	public void stopDrawingTrails(bool hide = false){
		print ("null container found");

		// hide true hides the container and stops drawing. hide false shows the container again
		// and deactivates the children it finds, freeing them for reuse.
		drawTrail =  !hide;

		if(trailColliderContaner != null){
            trailColliderContaner.SetActive(!hide);

		foreach (Transform child in trailColliderContaner.GetComponentsOnlyInChildren<Transform>()) {
				if(!hide){
					child.gameObject.SetActive(false);
				}
		}
		}
	}


	public IEnumerator TrailAndColliderCoroutine(){

		yield return new  WaitForSeconds(2);
		if(trailColliderContaner == null)
			trailColliderContaner = new GameObject("TrailColliderContainer");
		
		CreateColliderPool(trailColliderContaner.transform);
		
		while(!TelterelGameManager.instance.isGameOver){

			// The pose is taken before the colliderWaitTime wait, so each block marks where the
			// object was when the wait began. drawTrail is checked again only after placing.
			while(drawTrail){
				
				Vector3 pos = transform.position + transform.up/3;
				Vector3 rotAngles = transform.eulerAngles;
				
				
				yield return new WaitForSeconds(colliderWaitTime);
			
				
				PlaceCollider(pos , rotAngles);

			}

			yield return null;
		}

	}
	
	
	void CreateColliderPool(Transform parent){
		for (int i = 0; i < 100; i++) {
			GameObject block = new GameObject("TrailColliderBlock");
			block.AddComponent<BoxCollider>();
			block.tag = "TrailCollider";
			
			SmallTrailBlock smallTrailBlock = block.AddComponent<SmallTrailBlock>();
			smallTrailBlock.telterelAiVehicle = aiVehicle;
			block.transform.parent = parent;
			block.SetActive(false);


			block.AddComponent<TrailCollider>();
			block.layer =  LayerMask.NameToLayer(layerMask);
			colliderPool.Add(block.transform);
		}
	}

	
	/// <summary>
	/// Uses the first inactive block; when all 100 are active, nothing is placed but
	/// lastPlacedPosition still moves.
	/// </summary>
	public void PlaceCollider(Vector3 pos, Vector3 rotationAngles){
		
		for (int i = 0; i < colliderPool.Count; i++) {
			if(colliderPool[i].gameObject.activeSelf)
				continue;
			
			
			
			colliderPool[i].position = pos;
			

			colliderPool[i].gameObject.SetActive(true);
			
			colliderPool[i].rotation = Quaternion.Euler(rotationAngles);
			// Length along z is the gap to the previous placement clamped to 0 to 4, so a 6-unit
			// gap gives 4.
			colliderPool[i].transform.localScale = new Vector3(.1f ,  1.4f  , Mathf.Clamp(Vector3.Distance(pos ,lastPlacedPosition)  , 0  , 4) );
			// Shifts the block down by half the BoxCollider's size.y, which is 1 by default, so
			// 0.5 units.
			colliderPool[i].position = pos - colliderPool[i].GetComponent<BoxCollider>().size.y / 2* Vector3.up;
			break;
		}
		
		lastPlacedPosition = pos;
		
		
	}



}
