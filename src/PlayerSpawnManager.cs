/*
 * Spawns the equipped bike and rider for a race and drives the tachometer. spawnThePlayer loads
 * the bike prefab and skin textures from Resources using the equipped indexes. It places the bike
 * at the first point of waypoint path "0", activates the chosen rider, wires both into the
 * BikeCamera and moves stored nitro into the bike's powerShift. FixedUpdate reads speed from
 * bikeCamera.bikeScript, which stays unset until spawnThePlayer assigns it. The static instance
 * points at the last component to run Awake.
 */
using UnityEngine;
using DG.Tweening;
using SWS;
using UnityEngine.UI;

public class PlayerSpawnManager : MonoBehaviour {

	public BikeCamera bikeCamera;
	public TelterelPlayerScript player;
	public Text telemetryText;
	public static PlayerSpawnManager instance;
	void Awake() {
		instance = this;
	}
	
	public void setCameraInititalPosition()
	{
		// Uses the same point where spawnThePlayer places the bike.
		bikeCamera.transform.position = WaypointManager.getPath("0").GetPathPoints()[0];
	}

	void FixedUpdate()
	{
        // The needle is skipped until a bike has been spawned.
        if (bikeCamera.bikeScript != null)
        {
            float currentSpeed = bikeCamera.bikeScript.speed;
            // A speed of 50 gives 50 * 2π / 10 ≈ 31.4, so the needle sits at 180 − 31.4 = 148.6
            // degrees; higher speeds turn it further.
            float tachoRotation = (currentSpeed * 2 * Mathf.PI) / 10;
            TelterelGamePlayUIManager.instance.TachometerNeedle.transform.rotation = Quaternion.Euler(0, 0, 180 - tachoRotation);
        }

    }
	public void spawnThePlayer()
	{
        string carKey =  GlobalGameManager.Instance.gameStateController.getEquippedCarKey();

        // The prefab is loaded by name from Resources/Players, using the equipped car key.
        GameObject playerObject = Instantiate(Resources.Load("Players/" + carKey, typeof(GameObject))
                         as GameObject);
        Debug.Log("Player:"+carKey+"Is anything avaliable:"+playerObject);
        int bikeSelected = GlobalGameManager.Instance.gameStateController.getEquippedCarIndex();
        // The texture path is BikesTex/Textures/<bike index>/<skin index>, for example
        // BikesTex/Textures/2/1.
        playerObject.GetComponent<MatHandler>().MyMaterials.mainTexture = Resources.Load("BikesTex/Textures/"+bikeSelected+"/"+GlobalGameManager.Instance.gameStateController.getEquippedSkinIndex(carKey), typeof(Texture2D))
                         as Texture2D;
        // The emission map gets the same texture, but only when the material's emission keyword is
        // on.
        if (playerObject.GetComponent<MatHandler>().MyMaterials.IsKeywordEnabled("_EMISSION"))
        {
        playerObject.GetComponent<MatHandler>().MyMaterials.SetTexture("_EmissionMap", Resources.Load("BikesTex/Textures/" + bikeSelected + "/" + GlobalGameManager.Instance.gameStateController.getEquippedSkinIndex(carKey), typeof(Texture2D))
                         as Texture2D);
        }
        playerObject.transform.position = WaypointManager.getPath("0").GetPathPoints()[0];
        player = playerObject.GetComponent<TelterelPlayerScript>();


        int playerSelected = GlobalGameManager.Instance.gameStateController.getEquippedPlayerIndex();
        // The equipped player index picks the rider from the prefab's riders array. The rider's
        // skin comes from the equipped player key and follows the same emission rule as the bike.
        player.rider = player.riders[playerSelected];
        player.rider.SetActive(true);
        player.rider.GetComponent<MatHandler>().MyMaterials.mainTexture = Resources.Load("PlayersTex/Textures/" + playerSelected + "/" + GlobalGameManager.Instance.gameStateController.getEquippedSkinIndex(GlobalGameManager.Instance.gameStateController.getEquippedPlayerKey()), typeof(Texture2D))
                         as Texture2D;
        if (player.rider.GetComponent<MatHandler>().MyMaterials.IsKeywordEnabled("_EMISSION"))
        {
            player.rider.GetComponent<MatHandler>().MyMaterials.SetTexture("_EmissionMap", Resources.Load("PlayersTex/Textures/" + playerSelected + "/" + GlobalGameManager.Instance.gameStateController.getEquippedSkinIndex(GlobalGameManager.Instance.gameStateController.getEquippedPlayerKey()), typeof(Texture2D))
                             as Texture2D);
        }
        bikeCamera.slowMoToFollow = player.headFollow;
		bikeCamera.target = player.transform;
		bikeCamera.BikerMan = player.rider.transform;
        // bikeScript must be set here, because the next line and the boost bar both use it.
        bikeCamera.bikeScript = player.GetComponent<BikeControl>();
        bikeCamera.bikeScript.bikeAnimation= player.rider.GetComponent<BikeAnimation>();

        player.GetComponent<BikeControl>().slipText = telemetryText;
        // Moves at most 100 nitro into the bike. Stored 140 gives powerShift 100 and leaves 40;
        // stored 60 gives 60 and leaves 0.
        if (GlobalGameManager.Instance.gameStateController.getCurrentNitro()>=100)
        {
            player.GetComponent<BikeControl>().powerShift = 100;
            GlobalGameManager.Instance.gameStateController.addToNitro(-100);
        }
        else
        {
            player.GetComponent<BikeControl>().powerShift = GlobalGameManager.Instance.gameStateController.getCurrentNitro();
            GlobalGameManager.Instance.gameStateController.addToNitro(-GlobalGameManager.Instance.gameStateController.getCurrentNitro());
        }
        // The boost bar shows powerShift as a 0 to 1 fill, so 60 becomes 0.6, animated over 0.05
        // s.
        TelterelGamePlayUIManager.instance.boostBar.DOFillAmount(bikeCamera.bikeScript.powerShift/ 100f, 0.05f);
        bikeCamera.cameraSwitchView=bikeCamera.bikeScript.bikeSetting.cameraSwitchView;
	}
}
