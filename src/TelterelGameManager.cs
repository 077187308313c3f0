/*
 * Runs one level of a flag-capture bike match, from spawning to the final rewards. Awake resets
 * the scores and looks up the selected level. Start runs LevelStartSequence, which loads the
 * arena, spawns the player frozen, starts the UI and calls startLevel; a start panel then
 * unfreezes play and spawns the AI and flag. Other components report catches, drops and goals
 * through the public calls. goalCaught updates the scores and runs checkWinningCondition, which
 * ends the match and sets the rewards that UpdateScoresAndXP pays out. In the tutorial, the first
 * score leads to a timed walk through the HUD, and completeTutorial then runs startLevel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TelterelGameManager : MonoBehaviour
{
    /// <summary>
    /// Set only by checkWinningCondition. Once true, later checks return at once, and it is the
    /// gate that lets UpdateScoresAndXP pay out.
    /// </summary>
    public bool isGameOver = false;
    public bool isSuccess = false;

    /// <summary>
    /// Assigned in LevelStartSequence one frame after Start, so it is null before the player
    /// spawns.
    /// </summary>
    [HideInInspector] public GameObject player;
    public int playerScore = 0;
    public int aiScore = 0;
    /// <summary>
    /// The score either side must reach to win: 1 in the tutorial, otherwise the level model's max
    /// score. It is 0 from Awake until startLevel runs.
    /// </summary>
    [HideInInspector]
    public int maxScore = 0;
    /// <summary>
    /// Passed to spawnAiForLevel and shown in the objective text.
    /// </summary>
    [HideInInspector]
    public int minNumberOfEnemies = 0;

    /// <summary>
    /// Filled in by checkWinningCondition: the full level reward on a win, or a tenth of it on a
    /// loss.
    /// </summary>
    public int positionScore;
    public int XpScore;
    public int enemiesKilled;
    public int flagCaptured;
    public int stuntsDone;
    public int driftsDone;
    public int livesUsed;

    #region tutorialLevel
    /// <summary>
    /// Each of these HUD anchors must have a DOTweenAnimation child. The tutorial toggles that
    /// child to highlight the element, and the lookup also finds inactive children.
    /// </summary>
    public Transform livesTransform;
    public Transform ownGoalsTransform;
    public Transform aiGoalsTransform;
    public Transform nitroButtonTransform;
    public Transform jumpButtonTransform;
    public Transform cameraButtonTransform;
    #endregion
    public int levelNo;
    public bool testLvel;

    public LevelModelController levelModelController;

    public bl_MiniMap miniMap;

    /// <summary>
    /// Set in Awake, so other components can use it from their Start onward.
    /// </summary>
    public static TelterelGameManager instance;

    /// <summary>
    /// Runs before Start, so levelModelController is ready when loadLevelArena reads its arena id.
    /// </summary>
    private void Awake()
    {
        playerScore = 0;
        aiScore = 0;
        maxScore = 0;
        instance = this;

        ConsoliAds.Instance.HideBanner();

        Singleton<SoundManager>.Instance.playBgSound(Singleton<SoundManager>.Instance.gamePlayBg);

        Debug.Log("Level Index " + Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentlySelectedLevel());
        levelModelController = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentlySelectedLevel());
    }
    void Start()
    {
        ConsoliAds.Instance.LoadRewarded(Screen_Id.GAME_OVER);
        StartCoroutine(LevelStartSequence());
    }

    void Update()
    {

    }

    /// <summary>
    /// The one-frame yield splits arena loading from spawning. Player setup needs the arena that
    /// loadLevelArena placed on the previous frame.
    /// </summary>
    IEnumerator LevelStartSequence()
    {
        loadLevelArena();

        yield return null; // wait a frame for the new environment to load.

        PlayerSpawnManager.instance.setCameraInititalPosition();
        PlayerSpawnManager.instance.spawnThePlayer();

        player = PlayerSpawnManager.instance.player.gameObject;

        // The player stays kinematic and non-playing until the start panel's callback releases it
        // in levelStartMessage.
        player.GetComponent<BikeControl>().isGamePlaying = false;
        player.GetComponent<Rigidbody>().isKinematic = true;


        // The UI must start before startLevel, whose panels and tutorial steps use
        // TelterelGamePlayUIManager.instance.
        TelterelGamePlayUIManager.instance.startUI();

        startLevel();

    }

    #region utility methods
    /// <summary>
    /// Sets the win target and enemy count for the mode, reports a level-start analytics event and
    /// shows the start message. It runs once from LevelStartSequence and again from
    /// completeTutorial.
    /// </summary>
    void startLevel()
    {
        ConsoliAds.Instance.HideBanner();


        if (Singleton<GlobalGameManager>.Instance.isTutorialLevel)
        {
            maxScore = 1;
            minNumberOfEnemies = 1;
            var selectedLevel = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentlySelectedLevel());
            // Both numbers are shifted to start at one. For example, section "0" and level number
            // 2 give "T_LS_B_1_L_3".
            LanletraAnalyticsManager.reportGeneralEvent("T_LS_B_" + (int.Parse(selectedLevel.getSectionNumber()) + 1) + "_L_" + (selectedLevel.getLevelNumber() + 1));


            // The tutorial hides the guide arrow until showFlagMessageWithDelay spawns the first
            // flag and points the arrow at it.
            PlayerSpawnManager.instance.player.arrow.gameObject.SetActive(false);

        }
        else
        {
            maxScore = levelModelController.getMaxScore();
            // The level's own AI number; the tutorial had set it to 1.
            minNumberOfEnemies = levelModelController.getAiNumber();
            var selectedLevel = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentlySelectedLevel());
            LanletraAnalyticsManager.reportGeneralEvent("T_LS_B_" + (int.Parse(selectedLevel.getSectionNumber()) + 1) + "_L_" + (selectedLevel.getLevelNumber() + 1));

        }

        levelStartMessage();

        // The minimap follows the player set in LevelStartSequence.
        miniMap.m_Target = player;
    }

    void loadLevelArena()
    {
        TelterelArenaManager.instance.loadArena(levelModelController.getLevelArenaId());
    }

    /// <summary>
    /// Tutorial only, started after the welcome panel closes. WaitForSeconds uses scaled time, so
    /// the 5 seconds stretch out while time is near-frozen.
    /// </summary>
    IEnumerator showFlagMessageWithDelay()
    {
        yield return new WaitForSeconds(5f);

        // A near-zero time scale all but stops gameplay while the panel is up. The callback
        // restores it to 1 without checking pause, then spawns the flag and aims the arrow at it.
        Time.timeScale = 0.0001f;

        LanletraMessagingSystem.instance.showPanel("EdgeMessageCenterFlag", null, "TUTORIAL", "A Flag has spawned, go capture it.", -1, ShowAnimationType.none, delegate (bool response) {
            Time.timeScale = 1f;
            TelterelFlagManager.instance.spawnFlag();
            PlayerSpawnManager.instance.player.arrow.gameObject.SetActive(true);
            PlayerSpawnManager.instance.player.arrow.target = TelterelFlagManager.instance.currentFlag.transform;
        });

    }

    /// <summary>
    /// Shows the panel that releases the player. Each callback restores time only when the UI
    /// manager is missing or not paused, so an open pause menu keeps the game frozen.
    /// </summary>
    void levelStartMessage()
    {

        if (Singleton<GlobalGameManager>.Instance.isTutorialLevel)
        {

            Time.timeScale = 0.0001f;

            LanletraMessagingSystem.instance.showPanel("EdgeMessageCenter", null, "TUTORIAL", "Welcome To The Tutorial Level.\n Your objective is to capture flags and score them in the goal post.", -1, ShowAnimationType.none, delegate (bool response) {
                if (TelterelGamePlayUIManager.instance)
                {
                    if (!TelterelGamePlayUIManager.instance.isPaused())
                    {
                        Time.timeScale = 1f;
                    }
                }
                else
                {
                    Time.timeScale = 1f;
                }
                // Relocate first, then drop kinematic and enable control, so the bike starts from
                // its spawn point.
                player.GetComponent<TelterelPlayerScript>().relocatePlayer();
                player.GetComponent<Rigidbody>().isKinematic = false;
                player.GetComponent<BikeControl>().isGamePlaying = true;

                StartCoroutine(showFlagMessageWithDelay());
            });

        }
        else
        {
            // In a normal level the level-start gift step runs first. The near-freeze and the
            // objective panel come only in its callback.
            Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(GiftableEventType.LEVEL_START,false, delegate (bool res) {
                
                Time.timeScale = 0.0001f;

                // With maxScore 3 and 2 enemies, the panel reads "First Team To Capture and Score
                // 3 Flags Wins", a blank line, then "Enemy Count : 2".
                LanletraMessagingSystem.instance.showPanel("EdgeMessageCenter", null, "OBJECTIVE", "First Team To Capture and Score " + maxScore + " Flags Wins" + "\n\nEnemy Count : " + minNumberOfEnemies, -1, ShowAnimationType.none, delegate (bool response) {
                    if (TelterelGamePlayUIManager.instance)
                    {
                        if (!TelterelGamePlayUIManager.instance.isPaused())
                        {
                            Time.timeScale = 1f;
                        }
                    }
                    else
                    {
                        Time.timeScale = 1f;
                    }
                    player.GetComponent<TelterelPlayerScript>().relocatePlayer();
                    // The AI and flag spawn only once the objective is dismissed. spawnFlag must
                    // set currentFlag before the arrow reads it on the next line.
                    TelterelAiManager.instance.spawnAiForLevel(minNumberOfEnemies);
                    TelterelFlagManager.instance.spawnFlag(true);
                    PlayerSpawnManager.instance.player.arrow.target = TelterelFlagManager.instance.currentFlag.transform;
                    player.GetComponent<Rigidbody>().isKinematic = false;
                    player.GetComponent<BikeControl>().isGamePlaying = true;
                });
            });
        }
    }

    /// <summary>
    /// Started from the tutorial's flag-caught panel. After 2 seconds it freezes time, then the
    /// callback spawns the enemies and a goal. The arrow ends up on the goal, because that
    /// assignment comes last.
    /// </summary>
    IEnumerator spawnAiAndShowMessageForTutorial()
    {
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0.0001f;

        LanletraMessagingSystem.instance.showPanel("EdgeMessageCenterGoal", null, "TUTORIAL", "Score the flag in the goal.", -1, ShowAnimationType.none, delegate (bool response) {
            if (TelterelGamePlayUIManager.instance)
            {
                if (!TelterelGamePlayUIManager.instance.isPaused())
                {
                    Time.timeScale = 1f;
                }
            }
            else
            {
                Time.timeScale = 1f;
            }
            TelterelAiManager.instance.spawnAiForLevel(minNumberOfEnemies);
            PlayerSpawnManager.instance.player.arrow.target = TelterelAiManager.instance.getRandomAi().transform;
            TelterelGoalManager.instance.spawnRandomGoal();
            PlayerSpawnManager.instance.player.arrow.target = TelterelGoalManager.instance.currentGoal.transform;
        });

    }

    #endregion

    #region FlagCalls
    /// <summary>
    /// Called with isPlayer true when the player takes the flag, false when an AI does. Outside the
    /// tutorial, each catch by either side spawns a fresh random goal.
    /// </summary>
    public void flagCaught(bool isPlayer)
    {
        if (!Singleton<GlobalGameManager>.Instance.isTutorialLevel)
        {
            TelterelGoalManager.instance.spawnRandomGoal();
        }

        if (isPlayer)
        {
            if (Singleton<GlobalGameManager>.Instance.isTutorialLevel)
            {
                Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerCaughtFlag);


                // Unlike the other tutorial panels, this one does not change the time scale. Its
                // callback continues the tutorial with the goal step.
                LanletraMessagingSystem.instance.showPanel("EdgeMessageCenter", null, "TUTORIAL", "Good Job !\n You Caught The Flag!", -1, ShowAnimationType.none, delegate (bool response) {
                    StartCoroutine(spawnAiAndShowMessageForTutorial());
                });
            }
            else
            {
                Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerCaughtFlag);
                // Every AI switches to chasing once the player carries the flag. When an AI takes
                // it instead, the others return to waypoints below.
                TelterelAiManager.instance.setAllAiToState(AIState.ChasingPlayer);

                
                PlayerSpawnManager.instance.player.arrow.target = TelterelGoalManager.instance.currentGoal.transform;
            }

            // Counts only the player's catches, in both modes. completeTutorial resets it.
            flagCaptured++;
        }
        else
        {
            Singleton<SoundManager>.Instance.playSound(AudioClipName.AICaughtFlag);
            // The AI carrier is looked up after the state change. If none is found, the arrow
            // keeps its old target.
            TelterelAiManager.instance.setAllAiToState(AIState.Waypoints, false);

            TelterelAiVehicle aiVehicle = TelterelAiManager.instance.getVehicleWithFlag();
            if(aiVehicle != null)
                PlayerSpawnManager.instance.player.arrow.target = aiVehicle.transform;

        }

        
    }

    /// <summary>
    /// Runs after the player's tutorial goal. After 2 seconds it freezes time and shows a 3-second
    /// panel, whose callback starts the HUD walk-through.
    /// </summary>
    IEnumerator showTutorialLevelEndMechanics()
    {
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0.0001f;


        LanletraMessagingSystem.instance.showPanel("EdgeMessageCenter", null, "TUTORIAL", "Good Job !\n You Scored , Hurray!", 3, ShowAnimationType.none, delegate (bool response) {
            if (TelterelGamePlayUIManager.instance)
            {
                if (!TelterelGamePlayUIManager.instance.isPaused())
                {
                    Time.timeScale = 1f;
                }
            }
            else
            {
                Time.timeScale = 1f;
            }
            StartCoroutine(showUITutorial());
        });
    }

    /// <summary>
    /// Highlights the lives, own goals, enemy goals, nitro and jump, and camera elements in turn,
    /// each for about 5 seconds. After a wait, skipTutorialPressed is checked, and if set, the
    /// panels are hidden, the tutorial is completed and all highlights are cleared.
    /// </summary>
    IEnumerator showUITutorial()
    {
        // The skip button appears here and is hidden again in completeTutorial.
        TelterelGamePlayUIManager.instance.skipTutorialButton.SetActive(true);
        yield return new WaitForSeconds(1f);

        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }

        livesTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(true);
        LanletraMessagingSystem.instance.showPanel("EdgeMessageTutorial", null, "TUTORIAL", "This is the total lives you have.\nYou lose a life when you hit enemy trails.", 3, ShowAnimationType.none);
        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        yield return new WaitForSeconds(5f);
        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        livesTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);

        ownGoalsTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(true);
        LanletraMessagingSystem.instance.showPanel("EdgeMessageTutorial", null, "TUTORIAL", "This is the number of goals you have scored and the total to win.", 3, ShowAnimationType.none);
        yield return new WaitForSeconds(5f);
        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        ownGoalsTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);

        aiGoalsTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(true);
        LanletraMessagingSystem.instance.showPanel("EdgeMessageTutorial", null, "TUTORIAL", "This is the number of goals the enemy has scored", 3, ShowAnimationType.none);
        yield return new WaitForSeconds(5f);
        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        aiGoalsTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);

        nitroButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(true);
        jumpButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(true);
        LanletraMessagingSystem.instance.showPanel("EdgeMessageTutorial", null, "TUTORIAL", "These are your nitro and jump buttons. Beware you have limited nitro.", 3, ShowAnimationType.none);
        yield return new WaitForSeconds(5f);
        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        nitroButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
        jumpButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        LanletraMessagingSystem.instance.showPanel("EdgeMessageTutorial", null, "TUTORIAL", "You can change your camera angle form here.", 3, ShowAnimationType.none);
        cameraButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(true);
        yield return new WaitForSeconds(5f);
        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
            yield break;
        }
        cameraButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);

        if (TelterelGamePlayUIManager.instance.skipTutorialPressed)
        {
            LanletraMessagingSystem.instance.forceHideAllPanels();
            completeTutorial();
            TurnOffAllUI();
        }
        yield return new WaitForSeconds(1f);
        completeTutorial();
        TurnOffAllUI();
    }

    /// <summary>
    /// Turns off all six highlight children, whichever one was active, so an early skip leaves none
    /// lit.
    /// </summary>
    void TurnOffAllUI()
    {
        livesTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
        ownGoalsTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
        aiGoalsTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
        nitroButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
        jumpButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
        cameraButtonTransform.transform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the tutorial's single score and flag count, but not aiScore, before startLevel runs
    /// again. The branch startLevel takes depends on isTutorialLevel after tutorialCompleted().
    /// </summary>
    void completeTutorial()
    {
        TelterelGamePlayUIManager.instance.skipTutorialButton.SetActive(false);
        Singleton<GlobalGameManager>.Instance.tutorialCompleted();
        flagCaptured = 0;
        playerScore = 0;
        startLevel();
    }

    /// <summary>
    /// Called when a goal is scored, with isPlayer telling who scored. A tutorial goal by the
    /// player returns early, so it skips the AI reset, flag respawn and win check; with maxScore 1
    /// that check would otherwise end the match at once.
    /// </summary>
    public void goalCaught(bool isPlayer)
    {
        if (isPlayer)
        {
            if(Singleton<GlobalGameManager>.Instance.isTutorialLevel)
            {
                Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerScored);

                playerScore++;
                StartCoroutine(showTutorialLevelEndMechanics());
                return;
            }
            Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerScored);
            
            playerScore++;
        }
        else
        {
            Singleton<SoundManager>.Instance.playSound(AudioClipName.AIScored);
            
            aiScore++;
        }

        //reset ai to default state
        TelterelAiManager.instance.resetAllAi();


        TelterelFlagManager.instance.goalScoredDestroyFlag();
        TelterelFlagManager.instance.spawnFlag(true);
        PlayerSpawnManager.instance.player.arrow.target = TelterelFlagManager.instance.currentFlag.transform;
        //goal scored,
        //check winning condition

        checkWinningCondition();

    }

    /// <summary>
    /// isPlayer is ignored; either way the arrow goes back to the dropped flag.
    /// </summary>
    public void flagDropped(bool isPlayer)
    {
        PlayerSpawnManager.instance.player.arrow.target = TelterelFlagManager.instance.currentFlag.transform;
    }

    /// <summary>
    /// Shows the panel for getting more lives when the player has none left.
    /// </summary>
    public void playerDeadLostAllLives()
    {
        TelterelGamePlayUIManager.instance.showGetLivesPanel();
    }

    
    public void AnEnemyWasKilled()
    {
    }





    #endregion

    #region checking winning conditions
    /// <summary>
    /// Ends the match once either score reaches maxScore. The AI is checked first, so if both reach
    /// it, the AI wins. isSuccess is cleared first, so a check that finds no winner leaves it
    /// false.
    /// </summary>
    public void checkWinningCondition()
    {
        Debug.Log("Checking for winnning condition:" );
        //if game is already over , then dont check it anymore
        if (isGameOver)
            return;


        isSuccess = false;


        //checking condition for ai
        if (aiScore >= maxScore)
        {
            isGameOver = true;
            isSuccess = false;
            Singleton<SoundManager>.Instance.playSound(AudioClipName.EnemyWon);
            var selectedLevel = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentlySelectedLevel());
            // The "_S" suffix is reported for the AI win and "_F" in the player-win branch. The
            // section and level numbers are shifted by one, as in startLevel.
            LanletraAnalyticsManager.reportGeneralEvent("T_LC_B_" + (int.Parse(selectedLevel.getSectionNumber()) + 1) + "_L_" + (selectedLevel.getLevelNumber() + 1) + "_S");

            
            // Integer division pays a tenth of each reward on a loss. For example, a level reward
            // of 250 and XP of 45 give 25 and 4, and any reward under 10 gives 0.
            positionScore = levelModelController.getLevelReward()/10;
            XpScore = levelModelController.getXpReward()/10;
            
        }
        else if (playerScore >= maxScore)
        {

            // A win pays the full level and XP rewards. TelterelScoreManager uses them when
            // UpdateScoresAndXP runs.
            positionScore = levelModelController.getLevelReward();
            XpScore = levelModelController.getXpReward();
            isSuccess = true;
            Debug.Log("Checking for winnning condition:" + isGameOver + " is success " + isSuccess);
            var selectedLevel = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentlySelectedLevel());
            
            LanletraAnalyticsManager.reportGeneralEvent("T_LC_B_"  + (int.Parse(selectedLevel.getSectionNumber())+1 )  + "_L_" + (selectedLevel.getLevelNumber()+1) + "_F");

            isGameOver = true;
            Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerWon);
        }
         
        
        // Shared by both branches. The game-over panel opens once, on the check that ends the
        // match.
        if (isGameOver)
        {
            TelterelGamePlayUIManager.instance.showGameOverPanel(isSuccess);
        }
    }

    #endregion

    /// <summary>
    /// Does nothing until isGameOver is set. TelterelScoreManager computes the end totals, those
    /// totals are added to coins and XP, the bike is disabled and the music changes. A win also
    /// unlocks the next level and marks this one won.
    /// </summary>
    public void UpdateScoresAndXP()
    {
        if(isGameOver)
        {
            TelterelScoreManager.instance.calculateScores();
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(TelterelScoreManager.instance.endGameScore.totalScore);
            Singleton<GlobalGameManager>.Instance.gameStateController.addToCurrentXP(TelterelScoreManager.instance.endGameXP.totalScore);


            PlayerSpawnManager.instance.bikeCamera.bikeScript.DisableBikeControls();
            Singleton<SoundManager>.Instance.playBgSound(Singleton<SoundManager>.Instance.mainMenuBg);
            // Invoke finds the method by its name string, so renaming playGameOverSoundAfterDelay
            // would silently stop this sound.
            Invoke("playGameOverSoundAfterDelay", 4f);

            if (isSuccess)
            {
                Singleton<GlobalGameManager>.Instance.levelFactory.unlockThisLevel(this.levelModelController.getLevelToUnlock());
                Singleton<GlobalGameManager>.Instance.levelFactory.setLevelIsWon(this.levelModelController.model.levelKey, "true");
            }


        }
        
    }

    #region helper methods

    /// <summary>
    /// Works out the winner again from the scores, in the same order as checkWinningCondition. If
    /// neither score has reached maxScore, no sound plays.
    /// </summary>
    private void playGameOverSoundAfterDelay()
    {
        if (aiScore >= maxScore)
        {
            Singleton<SoundManager>.Instance.playSound(AudioClipName.EnemyWon);
        }
        else if (playerScore >= maxScore)
        {
            Singleton<SoundManager>.Instance.playSound(AudioClipName.PlayerWon);
        }
    }

    #endregion
}
