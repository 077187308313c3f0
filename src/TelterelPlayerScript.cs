/*
 * Handles the player bike's deaths, lives, flag carrying and power-ups. A Death trigger, or a
 * collision with a live AI trail or a portal while not invulnerable, marks the player dead, gives
 * up any carried flag and runs a death routine. That routine pushes the bike, then either ends the
 * game or spends a life and respawns the player with six seconds of invulnerability. The flag and
 * goal trigger scripts reach triggeredFlag and triggeredGoal by SendMessage, and the flag, goal
 * and AI managers hold the shared match state.
 */
using UnityEngine;
using SWS;
using System.Collections;
using System.Collections.Generic;

public class TelterelPlayerScript : MonoBehaviour {

    public bool isDead;
    public bool isFlagCarrier;

    public GameObject jumpParticle;

    public GameObject deadParticle;

    public GameObject invulnerableParticle;

    public GameObject landParticle;

    public GameObject boostParticle;


    public GameObject flagObject;

    /// <summary>
    /// Awake overwrites this with the equipped car's lives.
    /// </summary>
    public int livesRemaining = 3;

    public float nitroRemaining = 100;

    public GameObject[] riders;
    public GameObject rider;


    public GameObject headFollow;
    public Animator animator;

    bool isInvulnerable;

    public float initialNitro;

    private TrailAndColliderScript trailAndCollider;

    private Rigidbody rb;
    public LookAtScript arrow;

    public List<Transform> currentTires;

    public BikeControl bikeControl;

    void Awake()
    {
        trailAndCollider = GetComponentInChildren<TrailAndColliderScript>();
        livesRemaining = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelControllerForKey(Singleton<GlobalGameManager>.Instance.gameStateController.getEquippedCarKey()).carModel.lives;

        initialNitro = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentNitro();
        // This is the stored nitro plus 100, so a stored value of 20 gives 120.
        initialNitro += 100;

        currentTires =  new List<Transform>();
        arrow = transform.GetComponentInChildren<LookAtScript>();
    }

	// Use this for initialization
	void Start ()
    {
        rb =  GetComponent<Rigidbody>();
        bikeControl = GetComponent<BikeControl>();
    }



    void OnEnable()
    {
        trailAndCollider.stopDrawingTrails();
    }
	

	
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Death"))
        {
            if (isDead)
            {
                return;
            }
            // This path counts a death in every level, tutorials included, unlike the collision
            // path.
            TelterelGameManager.instance.livesUsed++;

            Debug.Log("Here " + TelterelGameManager.instance.livesUsed);
            isDead = true;
            if (isFlagCarrier)
            {
                // Dying in a Death trigger respawns the flag through spawnFlag. The collision path
                // instead drops the flag where the player fell.
                TelterelGoalManager.instance.OnFlagDropped();
                TelterelAiManager.instance.resetAllAi();
                TelterelFlagManager.instance.spawnFlag(true);
                isFlagCarrier = false;
            }
            bikeControl.bikeAnimation.makeDie();
            StartCoroutine(doSomeDeathAnimation());

            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }

            
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only portal hits and objects carrying a SmallTrailBlock go any further.
        if (!collision.collider.CompareTag("PortalCollider") && collision.collider.GetComponent<SmallTrailBlock>() == null)
        {
            return;
        }
        if (isDead)
        {
            return;
        }

        // Collision Enter 
        if ((collision.collider.CompareTag("TrailCollider") && !isDead && !isInvulnerable && collision.collider.GetComponent<SmallTrailBlock>().telterelAiVehicle.currentState != AIState.Dead)
            || (collision.collider.CompareTag("PortalCollider") && !isDead && !isInvulnerable))
        {

            // In tutorial levels these collisions never kill.
            if (!Singleton<GlobalGameManager>.Instance.isTutorialLevel)
            {
                DebugUtility.DebugLog("Here in the on Collision");

                TelterelGameManager.instance.livesUsed++;

                isDead = true;
                if (isFlagCarrier)
                {
                    TelterelAiManager.instance.resetAllAi();
                    TelterelFlagManager.instance.flagDropped(transform.position, true, "Player");
                    isFlagCarrier = false;
                }

                Singleton<SoundManager>.Instance.playEnemyTaunt();
                bikeControl.bikeAnimation.makeDie();

                StartCoroutine(doSomeDeathAnimation());
            }
            
        }
    }


    void giveArtificialPushOnDeath()
    {
        // Motion is cleared first so the impulse starts from rest: forward scaled to 200 with a
        // vertical part of 500. A torque of 2000 times that vector makes the bike tumble.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        deadParticle.SetActive(true);


        Vector3 direction = TelterelGameManager.instance.player.transform.forward;
        direction *= 200;
        direction.y = 500;
        rb.AddForce(direction, ForceMode.Impulse);
        rb.AddTorque(direction * 2000, ForceMode.Impulse);


    }


    /// <summary>
    /// Apply artificial push, then respawn the player or end the game when no lives are left.
    /// </summary>
    /// <returns></returns>
    IEnumerator doSomeDeathAnimation()
    {
        Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerDead);

        trailAndCollider.stopDrawingTrails(true);
        yield return null;
        giveArtificialPushOnDeath();
        yield return new WaitForSeconds(2);
        deadParticle.SetActive(false);

        // A life is spent after each death, and the game ends only when a death finds none left.
        // Starting with 3, deaths one to three leave 2, 1 and 0 and each respawns; the fourth ends
        // the game.
        if (livesRemaining <= 0)
        {
            TelterelGameManager.instance.playerDeadLostAllLives();
            yield break;
        }
        else
        {
            // Both the local count and the stored current lives drop by one. The message shows the
            // count after the decrement.
            livesRemaining--;
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCurrentLives(-1);
            LanletraMessagingSystem.instance.showPanel("EdgeMessageTopRed", null, null, "Player Died. " + livesRemaining + " Lives Remaining", 2, ShowAnimationType.none, null, 0, false);
            respawn();
        }
        
       


    }

    public void relocatePlayer()
    {
        // The body is kinematic while it moves and is released afterwards. The new position is a
        // random point of path "0", two units up.
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        Vector3[] pointsOfPath = WaypointManager.getPath("0").GetPathPoints();

        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.position = pointsOfPath[Random.Range(0, pointsOfPath.Length)] + Vector3.up * 2;

        Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerRespawned);
        rb.isKinematic = false;
    }

    public void respawn()
    {
        isDead = false;
        flagObject.SetActive(false);
        trailAndCollider.stopDrawingTrails();
        // Unlike relocatePlayer, this places the bike directly on a random point of path "0", with
        // no height offset and no kinematic toggle.
        Vector3[] pointsOfPath = WaypointManager.getPath("0").GetPathPoints();

        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.position = pointsOfPath[Random.Range(0, pointsOfPath.Length)];

        Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerRespawned);

        setPlayerInvulnerable(6);
    }

    void setPlayerInvulnerable(float time)
    {
        isInvulnerable = true;
        StartCoroutine(coolDownInvulnerable(time));
        // The shield particle toggles every half second, so it blinks until coolDownInvulnerable
        // cancels the toggling and hides it.
        InvokeRepeating("toggleInvulnerableParticle", 0.5f, 0.5f);
    }

    void toggleInvulnerableParticle()
    {
        invulnerableParticle.SetActive(!invulnerableParticle.activeSelf);
    }


    IEnumerator coolDownInvulnerable(float time)
    {

        yield return new WaitForSeconds(time);
        CancelInvoke("toggleInvulnerableParticle");
        isInvulnerable = false;

        invulnerableParticle.SetActive(isInvulnerable);
    }


    public void triggeredFlag()
    {
        if (isDead)
        {
            return;
        }

        if (!TelterelFlagManager.instance.isFlagCaught)
        {
            flagObject.SetActive(true);
            isFlagCarrier = true;
            TelterelFlagManager.instance.flagCaught(true, "Player");
        }
        // driftsDone rises on every touch of the flag while the player is alive, even when the
        // flag is already caught.
        TelterelGameManager.instance.driftsDone++;
    }

    public void triggeredGoal()
    {
        if (isDead)
        {
            return;
        }

        if (isFlagCarrier)
        {
            flagObject.SetActive(false);


            TelterelGoalManager.instance.goalScored(true, "Player");
            isFlagCarrier = false;
        }


    }



    public void activateEffect(GenericPowerup genericPowerup)
    {

        switch (genericPowerup.powerUpType)
        {
            // Boost, surprise and coins do nothing here.
            case PowerUpType.boost:
                {
                    break;
                }
            case PowerUpType.life:
                {
                    // Adds the power-up value, truncated to an int, to the player's lives, so 1.0
                    // adds one life.
                    TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>().livesRemaining += (int)genericPowerup.powerupValue;
                    break;
                }
            case PowerUpType.shield:
                {
                 
                    // The power-up value is the shield time in seconds.
                    setPlayerInvulnerable(genericPowerup.powerupValue);
                    break;
                }
            case PowerUpType.surprise:
                {
                    break;
                }

            case PowerUpType.coins:
                {
                    break;
                }



        }

    }
}
