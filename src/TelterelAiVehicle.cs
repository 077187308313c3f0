/*
 * Drives one AI rider on the NavMesh through a small state machine. currentState is public and is
 * also written by the flag, goal and collision handlers. The stateDependantAction coroutine polls
 * once a second, and when the state differs from previousState it sets agent speed and stopping
 * distance and starts the matching movement. FixedUpdate keeps re-aiming at the player during
 * ChasingPlayer. A trail hit kills the rider, drops any flag and deactivates the object after a
 * push, and resetAi restores it and restarts the polling.
 */
using UnityEngine;
using SWS;
using UnityEngine.UI;
using UnityEngine.AI;
using System.Collections;


public class TelterelAiVehicle : MonoBehaviour
{

    private NavMeshAgent navMeshAgent;
    private navMove navMove;

    /// <summary>
    /// This is the wanted state. It takes effect at the next one-second poll, not at once.
    /// </summary>
    public AIState currentState;

    /// <summary>
    /// This is the last state acted on. Comparing it with currentState makes the poll act only when
    /// the state changes.
    /// </summary>
    private AIState previousState;

    private PathManager currentPath;

    public GameObject flagObject;

    public GameObject deadParticles;

    private Rigidbody rb;


    private TrailAndColliderScript trailAndCollider;

    public Canvas canvas;

    public Image thumbImage;

    public Text nameText;

  

    public bool isFlagCarrier;

    /// <summary>
    /// False for two seconds after Start and after resetAi, and again after death. While it is
    /// false, triggeredFlag and triggeredGoal do nothing.
    /// </summary>
    private bool isAiReady;


    /// <summary>
    /// This name is reported to the flag and goal managers. The random entry from names is only
    /// shown in nameText.
    /// </summary>
    private string aiName = "AI";
    string[] names= { "Alex",
"James",
"Baby_Pink2",
"Violator76",
"epicInian",
"watermonkey",
"Aaron",
"Bhasha",
"xxx",
"uf",
"hippo",
"JasonX",
"Freddy",
"MJ",
"Kaya",
"Aang",
"Ryu",
"King",
"Paul",
"Python",
"Simba",
"Lee",
"Rao",
"rafay",
"shaaper",
"snaiper",
"x2x"};


    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();

        if (Singleton<GlobalGameManager>.Instance.isTutorialLevel)
        {
            // This halving lasts only until setNavAgentProperties runs, since that method assigns
            // speed outright and applies its own tutorial halving.
            navMeshAgent.speed *= 0.5f;
        }

        navMove = GetComponent<navMove>();
        rb = GetComponent<Rigidbody>();
        trailAndCollider = GetComponentInChildren<TrailAndColliderScript>();
        trailAndCollider.aiVehicle = this;

        if (Singleton<GlobalGameManager>.Instance.isTutorialLevel)
        {
            // Tutorial riders use the path named by the last index, so with 4 paths they use path
            // "3".
            currentPath = WaypointManager.getPath((WaypointManager.Paths.Count - 1).ToString(), false);
        }
        else
        {
            currentPath = WaypointManager.getPath();
        }
       
        navMove.pathContainer = currentPath;
        // Integer Random.Range excludes its upper bound, so the start is always a valid waypoint
        // index.
        navMove.startPoint = Random.Range(0, currentPath.waypoints.Length);

        StartCoroutine(stateDependantAction());

        StartCoroutine(makeAiReady());

        // Loads an avatar texture named 0 to 8 and keeps the placeholder sprite's rect and pivot.
        thumbImage.sprite = Sprite.Create(Resources.Load("Avatars/" + Random.Range(0, 9), typeof(Texture2D)) as Texture2D, thumbImage.sprite.rect, thumbImage.sprite.pivot);

        nameText.text =  names[Random.Range(0, names.Length)];

    }

    IEnumerator makeAiReady()
    {
        yield return new WaitForSeconds(2);
        isAiReady = true;
    }

    public IEnumerator resetAi()
    {
        if (TelterelGameManager.instance.isGameOver)
        {
            yield break;
        }

        isAiReady = false;
        deadParticles.SetActive(false);
        flagObject.SetActive(false);
        navMeshAgent.enabled = true;
        navMove.enabled = true;
        // previousState becomes Idle and currentState becomes Waypoints, so the next poll sees a
        // change and restarts path following.
        previousState = AIState.Idle;
        isFlagCarrier = false;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        navMeshAgent.velocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
        currentState = AIState.Waypoints;
        // Waits one frame, then checks for game over again before restarting the coroutines. Unity
        // will not start a coroutine on an inactive object.
        yield return null;
        if (TelterelGameManager.instance.isGameOver)
        {
            yield break;
        }
        if (gameObject && gameObject.activeSelf)
        {
            StartCoroutine(stateDependantAction());
            StartCoroutine(makeAiReady());
        }
        yield return new WaitForSeconds(0.5f);
    }



    void OnEnable()
    {
        // Integer Random.Range picks an index from 0 to Length-4. The last index is reserved for
        // the flag-carrier marker set in triggeredFlag.
        Greyman.OffScreenIndicator.instance.AddIndicator(transform, Random.Range(0, Greyman.OffScreenIndicator.instance.indicators.Length - 3));
    }



    void OnDisable()
    {
        Greyman.OffScreenIndicator.instance.RemoveIndicator(transform);
    }

    void stopAiAgent()
    {

        // The agent is enabled first because isStopped can only be set on an enabled agent that is
        // on the NavMesh.
        navMeshAgent.enabled = true;
        navMove.Stop();
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.isStopped = true;
        }


    }

    void FixedUpdate()
    {
        if (currentState == AIState.ChasingPlayer)
        {
            // Aims 30 units ahead of the player along its facing: a player at the origin facing +z
            // gives (0,0,30). This target is refreshed every physics step, while the other chase
            // states set theirs only once.
            Vector3 directionToGo = TelterelGameManager.instance.player.transform.forward.normalized * 30;
            if (navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.destination = TelterelGameManager.instance.player.transform.position + directionToGo;
            }
        }
    }


    void giveArtificialPushOnDeath()
    {
        // The push follows the player's forward, not the rider's, scaled to 1500, with the
        // vertical part replaced by 500.
        Vector3 direction = TelterelGameManager.instance.player.transform.forward;
        direction *= 1500;
        direction.y = Vector3.up.y * 500;
        navMove.enabled = false;
        rb.AddForce(direction, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("TrailCollider"))
        {
            // Setting Dead first makes later trail hits return here, so the death runs once.
            if (currentState == AIState.Dead)
            {
                return;
            }

            currentState = AIState.Dead;
            trailAndCollider.stopDrawingTrails(true);
            stopAiAgent();

            navMeshAgent.enabled = false;
            if (isFlagCarrier)
            {
                TelterelFlagManager.instance.flagDropped(transform.position, false, aiName);
                isFlagCarrier = false;
            }

            Singleton<SoundManager>.Instance.playPlayerTaunt();

            StartCoroutine(doSomeDeathAnimation());
            LanletraMessagingSystem.instance.showPanel("OnScreenMessageCenterGreen", null, null, "Enemy Destroyed", 2, ShowAnimationType.none, null, 0, false);

            TelterelAiManager.instance.aiDied();
        }
    }

    IEnumerator doSomeDeathAnimation()
    {
        Singleton<SoundManager>.Instance.playSound(AudioClipName.AIDead);

        // Waits one frame before stopping and pushing. After six seconds the object is
        // deactivated, which ends its coroutines and removes its indicator in OnDisable.
        yield return null;

        isAiReady = false;

        flagObject.SetActive(false);
        deadParticles.SetActive(true);

        stopAiAgent();

        navMeshAgent.enabled = false;
        giveArtificialPushOnDeath();
        yield return new WaitForSeconds(6);
        deadParticles.SetActive(false);

        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        gameObject.SetActive(false);


    }

    void setNavAgentProperties()
    {
        // Speed and stopping distance per state: Waypoints 10 and 5, ChasingPlayer 20 and 5,
        // ChasingFlag and ScoringGoal 15 and 0, and any other state 10 and 10.
        switch (currentState)
        {
            case AIState.Waypoints:
                navMeshAgent.speed = 10;
                navMeshAgent.stoppingDistance = 5;
                break;
            case AIState.ChasingPlayer:
                navMeshAgent.speed = 20;
                navMeshAgent.stoppingDistance = 5;
                break;
            case AIState.ChasingFlag:
                navMeshAgent.speed = 15;
                navMeshAgent.stoppingDistance = 0;
                break;
            case AIState.ScoringGoal:
                navMeshAgent.speed = 15;
                navMeshAgent.stoppingDistance = 0;
                break;
            default:
                navMeshAgent.speed = 10;
                navMeshAgent.stoppingDistance = 10;
                break;

        }
        // Tutorial riders keep half speed in every state.
        if (Singleton<GlobalGameManager>.Instance.isTutorialLevel)
        {
            // ChasingPlayer, for example, ends at 10.
            navMeshAgent.speed *= 0.5f;
        }
    }

    IEnumerator stateDependantAction()
    {
        yield return new WaitForSeconds(1);

        // When nothing has changed, the coroutine starts a fresh copy of itself and exits. Polling
        // therefore continues once a second until the object is deactivated.
        if (previousState == currentState)
        {
            // Calling it Again 
            StartCoroutine(stateDependantAction());
            yield break;
        }

        setNavAgentProperties();
        previousState = currentState;
        switch (currentState)
        {

            case AIState.Waypoints:
                {
                    stopAiAgent();

                    navMove.moveToPath = true;
                    navMove.startPoint = Random.Range(0, currentPath.waypoints.Length);
                    navMove.SetPath(currentPath);
                    trailAndCollider.stopDrawingTrails();
                    break;
                }
            case AIState.ChasingPlayer:
                {
                    stopAiAgent();
                    if (navMeshAgent.isOnNavMesh)
                    {
                        navMeshAgent.destination = TelterelGameManager.instance.player.transform.position;
                        navMeshAgent.isStopped = false;
                    }
                    trailAndCollider.stopDrawingTrails();
                    break;
                }
            case AIState.ChasingFlag:
                {
                    stopAiAgent();
                    if (navMeshAgent.isOnNavMesh)
                    {
                        // The flag position is read only once, on entering this state. ScoringGoal
                        // reads the goal the same way.
                        navMeshAgent.destination = TelterelFlagManager.instance.currentFlag.transform.position;
                        navMeshAgent.isStopped = false;
                    }

                    trailAndCollider.stopDrawingTrails();
                    break;
                }

            case AIState.ScoringGoal:
                {
                    stopAiAgent();
                    if (navMeshAgent.isOnNavMesh)
                    {
                        navMeshAgent.destination = TelterelGoalManager.instance.currentGoal.transform.position;
                        navMeshAgent.isStopped = false;
                    }
                    trailAndCollider.stopDrawingTrails();
                    break;
                }

            case AIState.Dead:
                {
                    // Dead only stops the trail, passing true as the collision death does. The
                    // agent is left to the death routine.
                    trailAndCollider.stopDrawingTrails(true);
                    break;
                }
            case AIState.Idle:
                {
                    stopAiAgent();
                    trailAndCollider.stopDrawingTrails();
                    break;
                }
        }

        StartCoroutine(stateDependantAction());
       
    }


    public void triggeredFlag()
    {

        // A touch is also ignored while Time.timeScale is 0.6 or lower.
        if (currentState == AIState.Dead || !isAiReady || Time.timeScale <= 0.6f)
        {
            return;
        }

        if (!TelterelFlagManager.instance.isFlagCaught)
        {
            // The indicator switches to the last style to mark this rider as the carrier. The
            // state changes to ScoringGoal, so the next poll heads for the goal.
            Greyman.OffScreenIndicator.instance.RemoveIndicator(transform);
            Greyman.OffScreenIndicator.instance.AddIndicator(transform, Greyman.OffScreenIndicator.instance.indicators.Length - 1);
            flagObject.SetActive(true);
            isFlagCarrier = true;
            currentState = AIState.ScoringGoal;
            TelterelFlagManager.instance.flagCaught(false, aiName);
        }
    }

    public void triggeredGoal()
    {
        if (currentState == AIState.Dead || !isAiReady)
        {
            return;
        }

        // Only the carrier can score. It then goes Idle, and the next poll stops it.
        if (isFlagCarrier)
        {
            flagObject.SetActive(false);
            currentState = AIState.Idle;
            isFlagCarrier = false;
            TelterelGoalManager.instance.goalScored(false, aiName);
        }
    }
}
