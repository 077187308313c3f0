/*
 * Spawns the match's AI vehicles and tracks them in one list, which every method below walks. It
 * can spawn them, hide them, reset them, switch their state together, and find the flag carrier or
 * the first vehicle. A coroutine that restarts itself compares dead counts every three seconds. It
 * plays multi-kill sounds for each window and kill-streak sounds while the player keeps every
 * life. Other scripts reach it through the static instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using Greyman;
using SWS;
using UnityEngine;
using Random = UnityEngine.Random;
using WaypointManager = SWS.WaypointManager;

public class TelterelAiManager : MonoBehaviour
{
	public GameObject aiPrefab;
	public static TelterelAiManager instance;
	private int previousNumberOfPlayerLives;
	private int totalCleanKills;
	private TelterelPlayerScript playerScript;
	private List<TelterelAiVehicle> allSpawnedVehicles = new List<TelterelAiVehicle>();

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Returns the first spawned vehicle rather than a random one, or null before any spawn.
	/// </summary>
	public TelterelAiVehicle getRandomAi()
	{
		if (allSpawnedVehicles.Count > 0)
		{
			return allSpawnedVehicles[0];
		}

		return null;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void spawnAiForLevel(int enemyCount = 5)
	{
		StartCoroutine(WaitspawnAiForLevel(enemyCount));
	}

	public IEnumerator WaitspawnAiForLevel(int enemyCount = 5)
	{
		// Lives are recorded before the kill-sound loop starts, because its first pass compares
		// against this value.
		playerScript = TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>();
		previousNumberOfPlayerLives = playerScript.livesRemaining;
		StartCoroutine(killSoundLoop());

		for (int i = 0; i < enemyCount; i++)
		{
			spawnAi(true);
			// Vehicles spawn one per second. For example, enemyCount 5 fills the arena over five seconds.
			yield return new WaitForSeconds(1f);
		}
	}

	public void resetAllAi()
	{
		resetAllAiNow();
	}

	public void StopAllAI()
	{
         DebugUtility.DebugLog("StopAllAI Called");
		
        foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
			ai.gameObject.SetActive(false);
		}
	   // The coroutine runs on this manager, not on the hidden vehicles, so it still shows them
	   // again after two seconds.
	   StartCoroutine(showAndResetAllAiAfterDelay());
	}
	private IEnumerator showAndResetAllAiAfterDelay()
    {
		yield return new WaitForSeconds(2.0f);
		foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
			ai.gameObject.SetActive(true);
			StartCoroutine(ai.resetAi());
		}
	}
	private void resetAllAiNow()
	{
		// Once the game is over nothing is reset and no reset sound plays.
		if (!TelterelGameManager.instance.isGameOver)
		{
			foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
				// Unity's bool conversion skips entries whose objects have been destroyed.
				if (ai)
				{
					// Stops the rider's death sequence and state loop; resetAi starts the loop again.
					ai.StopAllCoroutines();
					// The reset coroutine runs on this manager, so the StopAllCoroutines call
					// above does not cancel it.
					StartCoroutine(ai.resetAi());
					ai.gameObject.SetActive(true);
				}
			}
			Singleton<SoundManager>.Instance.playSound(AudioClipName.LevelReset);
		}
	}


	public void destroyAllAi()
	{
		foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
			ai.gameObject.SetActive(false);
		}
	}

	public void setAllAiToState(AIState toState, bool evenIfCarryingFlag = true)
	{
		foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
			// Dead vehicles are never switched. Flag carriers are skipped only when
			// evenIfCarryingFlag is false.
			if ((!evenIfCarryingFlag && ai.isFlagCarrier) || ai.currentState == AIState.Dead)
			{
				continue;
			}
			ai.currentState = toState;
		}
	}

	public void spawnAi(bool onWaypoints = true)
	{
		// Tutorial levels use the last registered path, named by its index. Other levels use path
		// "0". Each vehicle then starts at a random waypoint of that path.
		PathManager aiPath = Singleton<GlobalGameManager>.Instance.isTutorialLevel ? WaypointManager.getPath((WaypointManager.Paths.Count - 1).ToString(), false) : WaypointManager.getPath("0",true);
		Transform spawnPoint = aiPath.waypoints[Random.Range(0, aiPath.waypoints.Length)];
		GameObject aiGO = Instantiate(aiPrefab, spawnPoint.position, Quaternion.identity);
		TelterelAiVehicle ai = aiGO.GetComponent<TelterelAiVehicle>();
		ai.canvas.worldCamera = PlayerSpawnManager.instance.bikeCamera.GetComponent<Camera>();
		allSpawnedVehicles.Add(ai);

		if (onWaypoints)
		{
			ai.currentState = AIState.Waypoints;
		}
		else
		{
			ai.currentState = AIState.ChasingPlayer;
		}
	}

	public void aiDied()
	{
		TelterelGameManager.instance.enemiesKilled++;
		TelterelGameManager.instance.AnEnemyWasKilled();
	}

	public void playerDied()
	{

	}
	private IEnumerator killSoundLoop()
	{
		// Dead count at the start of the window. If 2 are dead now and 5 after three seconds, the
		// window counts 3 kills and TripleKill plays.
		int initialDeadCounter = getTotalDeadAi();
		yield return new WaitForSeconds(3f);

		// The streak grows only while the player has lost no life since the last window. Losing
		// any life clears the streak and records the new lives count.
		if (playerScript.livesRemaining == previousNumberOfPlayerLives)
		{
			int previousKills = totalCleanKills;
			totalCleanKills += getTotalDeadAi() - initialDeadCounter;

			// The streak sound plays only when this window added kills. Two earlier kills plus one
			// now make a streak of 3, which plays Dominating.
			if (previousKills != totalCleanKills)
			{
				doAppropriateKillStreakSound(totalCleanKills);
			}
		}
		else
		{
			totalCleanKills = 0;
			previousNumberOfPlayerLives = playerScript.livesRemaining;
		}

		doAppropriateSound(getTotalDeadAi() - initialDeadCounter);
		// The coroutine starts a new copy of itself instead of looping, so each spawnAiForLevel
		// call adds another running chain.
		StartCoroutine(killSoundLoop());
	}

	private int getTotalDeadAi()
	{
		int totalDead = 0;

		foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
			if (ai.currentState == AIState.Dead)
			{
				totalDead++;
			}
		}

		return totalDead;
	}

	private void doAppropriateKillStreakSound(int kills)
	{
		// Streaks of 0 or 1 are silent, and a streak of 6 or more plays the same clip.
		switch (kills)
		{
			case 0:
				break;
			case 1:
				break;
			case 2:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.KillingSpree);
				break;
			case 3:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.Dominating);
				break;
			case 4:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.Unstoppable);
				break;
			case 5:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.WickedSick);
				break;
			case 6:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.HolyShit);
				break;
			default:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.HolyShit);
				break;
		}
	}

	public TelterelAiVehicle getVehicleWithFlag()
	{
		foreach (TelterelAiVehicle ai in allSpawnedVehicles) {
			if (ai.isFlagCarrier)
			{
				return ai;
			}
		}

		return null;
	}

	private void doAppropriateSound(int kills)
	{
		// A window with 0, 1 or more than 5 kills plays nothing.
		switch (kills)
		{
			case 0:
				break;
			case 1:
				break;
			case 2:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.DoubleKill);
				break;
			case 3:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.TripleKill);
				break;
			case 4:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.UltraKill);
				break;
			case 5:
				Singleton<SoundManager>.Instance.playSound(AudioClipName.Rampage);
				break;
			default:
				break;
		}
	}
}
