/*
 * Keeps at most one goal in the level at a time. spawnRandomGoal places it at a random waypoint of
 * path "0", steering away from the flag's spawning point, and gives it an off-screen indicator.
 * goalScored destroys it, shows a green or red message, and tells the game manager who scored.
 */
using UnityEngine;
using SWS;


public class TelterelGoalManager : MonoBehaviour {

	public static TelterelGoalManager instance;
	public GameObject goalPrefab;

	public GameObject currentGoal;
	// Use this for initialization
	void Awake (){
		instance = this;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void spawnRandomGoal(){

		// No new goal is made while the current one still exists.
		if(currentGoal == null){
			PathManager path = WaypointManager.getPath("0" , true);
			Transform positionOfPoint = path.waypoints[ Random.Range(0 , path.waypoints.Length) ];
			// Rerolls at most twice when the pick equals the flag's spawning point; whatever the
			// second reroll picks is used as it is.
			if(TelterelFlagManager.instance.SpawningPoint == positionOfPoint){
				path = WaypointManager.getPath("0" , true);
				positionOfPoint = path.waypoints[ Random.Range(0 , path.waypoints.Length) ];
				if(TelterelFlagManager.instance.SpawningPoint == positionOfPoint){
					path = WaypointManager.getPath("0" , true);
					positionOfPoint = path.waypoints[ Random.Range(0 , path.waypoints.Length) ];
				}
			}
		
			currentGoal = Instantiate(goalPrefab , positionOfPoint.position ,  Quaternion.identity );
			// Uses the indicator slot third from the end of the indicators array.
			Greyman.OffScreenIndicator.instance.AddIndicator(currentGoal.transform,Greyman.OffScreenIndicator.instance.indicators.Length-3);

		}
	}

	public void goalScored(bool isPlayer = false , string playerName = null){

		// Destroy takes effect at the end of the frame, so currentGoal.transform can still be read
		// by RemoveIndicator.
		Destroy(currentGoal);
		Greyman.OffScreenIndicator.instance.RemoveIndicator(currentGoal.transform);
		currentGoal = null;

		LanletraMessagingSystem.instance.showPanel("OnScreenMessageCenter"+(isPlayer ? "Green" : "Red") , 
		                        null , null , (isPlayer ? "Player" : "Enemy")+" Scored Goal" , 2, ShowAnimationType.none);

		
		TelterelGameManager.instance.goalCaught( isPlayer);

		
	}
	//Called when flag has been dropped
	public void OnFlagDropped(){
		// currentGoal keeps its reference here; once the object is destroyed, Unity's null check
		// makes spawnRandomGoal treat it as gone.
		if(currentGoal != null){
			Destroy(currentGoal );
			Greyman.OffScreenIndicator.instance.RemoveIndicator(currentGoal.transform);
		}
	}
}
