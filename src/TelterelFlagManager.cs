/*
 * Owns the match's single flag object. spawnFlag places it on a waypoint and points the off-screen
 * indicator and the player's arrow at it. flagCaught hides it and reports the capture, and the two
 * drop methods show it again at a given position. goalScoredDestroyFlag removes it. isFlagCaught
 * makes a capture count once until the flag is dropped or respawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class TelterelFlagManager : MonoBehaviour
{
	public GameObject flagPrefab;
	public GameObject currentFlag;
	public bool isFlagCaught = false;
	[HideInInspector] public Transform SpawningPoint;
	public static TelterelFlagManager instance;
	private void Awake()
	{ 
		instance = this;
	}

	// Use this for initialization
	void Start()
	{

	}

    // Update is called once per frame
    void Update()
	{

	}

	public void spawnFlag(bool randomPos = true)
	{
		// The path choice matches AI spawning: the last path in the tutorial and path "0"
		// otherwise.
		SWS.PathManager flagPath = Singleton<GlobalGameManager>.Instance.isTutorialLevel ? SWS.WaypointManager.getPath((SWS.WaypointManager.Paths.Count - 1).ToString(), false) : SWS.WaypointManager.getPath("0", true);
		// A random waypoint is drawn even when randomPos is false; the first waypoint then
		// replaces it.
		Transform spawnPoint = flagPath.waypoints[Random.Range(0, flagPath.waypoints.Length)];
		isFlagCaught = false;

		if (!randomPos)
		{
			spawnPoint = flagPath.waypoints[0];
		}

		// Only one flag exists at a time, so the old one is destroyed before the new one is made.
		if (currentFlag != null)
		{
			Destroy(currentFlag);
		}
		SpawningPoint = spawnPoint;
		currentFlag = Instantiate(flagPrefab, spawnPoint.position, Quaternion.identity);
		// The indicator type is the second-to-last entry of the array; with four entries that is
		// index 2.
		Greyman.OffScreenIndicator.instance.AddIndicator(currentFlag.transform, Greyman.OffScreenIndicator.instance.indicators.Length - 2);
		PlayerSpawnManager.instance.player.arrow.target = currentFlag.transform;
	}

	public void flagCaught(bool isPlayer = true, string playerName = null)
	{
		// Repeated touches during one pickup report the capture only once.
		if (!isFlagCaught)
		{

			isFlagCaught = true;
			currentFlag.SetActive(false);
			Greyman.OffScreenIndicator.instance.RemoveIndicator(currentFlag.transform);
			TelterelGameManager.instance.flagCaught(isPlayer);
			LanletraMessagingSystem.instance.showPanel("OnScreenMessageCenter", null, null, (isPlayer ? "Player" : "Enemy") + " Caught The Flag");
		}
	}

	/// <summary>
	/// This path notifies both the goal manager and the game manager of the drop.
	/// SpawnFlagAfterDelay notifies only the goal manager.
	/// </summary>
	public void flagDropped(Vector3 dropPosition, bool isPlayer = true, string playerName = null)
	{ 
		isFlagCaught = false;
		currentFlag.transform.position = dropPosition;
		currentFlag.SetActive(true);
        Debug.Log("Current Flag Enable");
		TelterelGoalManager.instance.OnFlagDropped();
		Greyman.OffScreenIndicator.instance.AddIndicator(currentFlag.transform, Greyman.OffScreenIndicator.instance.indicators.Length - 2);
		LanletraMessagingSystem.instance.showPanel("EdgeMessageBottom", null, null, (isPlayer ? "Player" : "Enemy") + " Dropped Flag");
		TelterelGameManager.instance.flagDropped(isPlayer);
	}
    public IEnumerator SpawnFlagAfterDelay(Vector3 dropPosition, bool isPlayer = true, string playerName = null)
    {
        DebugUtility.DebugLog("Here Settin False");
        isFlagCaught = false;
        currentFlag.SetActive(false);
        currentFlag.transform.position = dropPosition;
        // Even a zero-second wait yields for at least one frame, so the flag stays hidden for a
        // frame before reappearing at the drop position.
        yield return new WaitForSeconds(0.0f);
        DebugUtility.DebugLog("Here Settin true");

        currentFlag.SetActive(true);
        TelterelGoalManager.instance.OnFlagDropped();
        Greyman.OffScreenIndicator.instance.AddIndicator(currentFlag.transform, Greyman.OffScreenIndicator.instance.indicators.Length - 2);
        LanletraMessagingSystem.instance.showPanel("EdgeMessageBottom", null, null, (isPlayer ? "Player" : "Enemy") + " Dropped Flag");
    }

    public void goalScoredDestroyFlag()
	{
		if (currentFlag != null)
		{
			Destroy(currentFlag);
			// Clearing the reference means a later spawnFlag finds no old flag to destroy.
			currentFlag = null;
		}
	}
}
