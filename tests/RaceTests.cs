/*
 * Plays level 0_0 of the race. Race walks from the main menu to a spawned player, and Begin closes
 * the opening gift and the objective message. Touch and Hit send OnTriggerEnter and
 * OnCollisionEnter with SendMessage in place of real contacts. Scores, AI states, lives, payouts
 * and sounds are read from the Telterel singletons. The timed waits, such as 2.1, 6 and 6.1
 * seconds, sit just past the delays the race keeps: before an AI may take the flag, while a
 * respawned player is protected, and before a dead AI is hidden.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The race on the example's data (level 0_0: 2 AI riders, 2 goals to win, 100 coins and 60 XP), driven by
/// frames, taps and the triggers and collisions the physics would send.
/// </summary>
public class RaceTests
{
    /// <summary>
    /// Fetched again on each use, because a restart makes new singletons (the restart tests compare
    /// instances).
    /// </summary>
    static GlobalGameManager Global => Singleton<GlobalGameManager>.Instance;
    static GameStateController State => Global.gameStateController;
    static TelterelGameManager Game => TelterelGameManager.instance;
    static TelterelGamePlayUIManager Ui => TelterelGamePlayUIManager.instance;
    static TelterelFlagManager Flags => TelterelFlagManager.instance;

    // From the main menu to the race on level 0_0 (the tutorial first when asked), with some XP earned before.
    static TelterelPlayerScript Race(bool tutorial = false, int xp = 0)
    {
        // A fresh start each time, so every race begins on level 0_0 with Bike_0 and Rider_0 and
        // only the given XP added.
        Program.Start();
        State.addToCurrentXP(xp);
        // Unless the tutorial is wanted, it is marked done so Start mission loads the race instead
        // of the tutorial video.
        if (!tutorial)
        {
            Global.tutorialCompleted();
        }
        Program.Tap("MainMenuPlayButton");
        Engine.Run(1);
        Program.Tap("StartMissionButton");
        // With the tutorial, its video panel opens first and is skipped after a second.
        if (tutorial)
        {
            Engine.Run(1);
            Program.Tap("TutorialSkipButton");
        }
        // Both the spawn manager and its player must exist; Unity's bool test also treats
        // destroyed objects as false.
        Assert.True(Engine.RunUntil(() => PlayerSpawnManager.instance && PlayerSpawnManager.instance.player, 5));
        return PlayerSpawnManager.instance.player;
    }

    // Closes the level-start gift and the objective message; AI riders and the flag come.
    static void Begin()
    {
        // The gift's close button appears only after a delay, and is then tapped by its name.
        GameObject close = Singleton<GlobalGiftManager>.Instance.closeButton;
        Assert.True(Engine.RunUntil(() => close.activeSelf, 3));
        Program.Tap(close.name);
        RaceRun.Ok("EdgeMessageCenter", 2);
    }

    static TelterelAiVehicle[] Ais() => Object.FindObjectsOfType<TelterelAiVehicle>();

    /// <summary>
    /// Sends OnTriggerEnter to target with the rider's collider. Flags, goals and powerups receive
    /// it this way; for the death zone the roles swap, so the player receives the zone's collider.
    /// </summary>
    static void Touch(GameObject target, Component rider) => target.SendMessage("OnTriggerEnter", rider.GetComponent<Collider>());

    /// <summary>
    /// Sends OnCollisionEnter to the rider, as if it had struck block.
    /// </summary>
    static void Hit(Component rider, Collider block) => rider.SendMessage("OnCollisionEnter", new Collision(block));

    // The rider rides (1 unit a frame) until its trail has placed a block; that block's collider.
    static Collider TrailBlock(Component rider)
    {
        // The trail places its block colliders under trailColliderContaner; ?. covers the frames
        // before that container exists.
        TrailAndColliderScript trail = rider.GetComponentInChildren<TrailAndColliderScript>();
        Transform block = null;
        Assert.True(Engine.RunUntil(() =>
        {
            // Moving one unit forward each frame gives the trail distance to lay blocks; only an
            // active child counts as a placed block.
            rider.transform.position += Vector3.forward;
            block = trail.trailColliderContaner?.GetComponentsOnlyInChildren<Transform>().FirstOrDefault(b => b.gameObject.activeSelf);
            return block;
        }, 4));
        return block.GetComponent<Collider>();
    }

    /// <summary>
    /// The Message text inside the named message panel.
    /// </summary>
    static string Message(string panel) => Engine.Find(panel).transform.Find("Message").GetComponent<Text>().text;

    /// <summary>
    /// Name of the clip last played on the effects source.
    /// </summary>
    static string LastSound() => Singleton<SoundManager>.Instance.sfxSource.lastPlayedClip.name;

    [Fact]
    public void PlayerAndAiCaptureAndScoreTheFlagUntilTheFirstToTheLevelsScoreWins()
    {
        // Default loadout: Bike_0 with texture 0/0, rider texture 0/0 and powerShift 100, while
        // the saved nitro reads 0.
        TelterelPlayerScript player = Race();
        Assert.StartsWith("Bike_0", player.name);
        Assert.Equal("BikesTex/Textures/0/0", player.GetComponent<MatHandler>().MyMaterials.mainTexture.name);
        Assert.Equal("PlayersTex/Textures/0/0", player.rider.GetComponent<MatHandler>().MyMaterials.mainTexture.name);
        Assert.Equal(100, player.GetComponent<BikeControl>().powerShift);
        Assert.Equal(0, State.getCurrentNitro());

        Begin();
        Assert.True(player.GetComponent<BikeControl>().isGamePlaying);
        // The objective names 2 enemies, but only one AI exists at first; the second appears
        // within 1.5 s.
        Assert.Contains("Enemy Count : 2", Message("EdgeMessageCenter"));
        Assert.Single(Ais());
        Engine.Run(1.5f);
        Assert.Equal(2, Ais().Length);

        // Touching the flag makes the player its carrier and sets a goal. Touching that goal
        // scores 1 a frame later and puts the flag back free.
        Touch(Flags.currentFlag, player);
        Assert.True(player.isFlagCarrier && player.flagObject.activeSelf);
        Assert.NotNull(TelterelGoalManager.instance.currentGoal);
        Touch(TelterelGoalManager.instance.currentGoal, player);
        Engine.Frame();
        Assert.Equal(1, Game.playerScore);
        Assert.True(Flags.currentFlag.activeSelf && !Flags.isFlagCaught);

        // Each round waits 2.1 s so the AI may take the flag (see the flag-readiness test), then
        // carries it to the goal.
        for (int goal = 1; goal <= 2; goal++)
        {
            TelterelAiVehicle ai = Ais()[0];
            Engine.Run(2.1f);
            Touch(Flags.currentFlag, ai);
            Assert.True(ai.isFlagCarrier && ai.flagObject.activeSelf);
            Touch(TelterelGoalManager.instance.currentGoal, ai);
            Engine.Frame();
            Assert.Equal(goal, Game.aiScore);
        }
        // The AI reaches the level's 2 goals first, so the race is lost although the player scored
        // 1.
        Assert.True(Game.isGameOver && !Game.isSuccess);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WinPaysOnceUnlocksTheNextLevelAndHomeOpensTheGarage()
    {
        TelterelPlayerScript player = Race();
        LevelModelController level = Game.levelModelController;
        RaceRun.Level(player);
        RaceRun.Ok("Panel_Ok_Cross", 2);
        // Rate us Yes stores the Rated key.
        Program.Tap("RateUsYesButton");
        Assert.True(PlayerPrefs.HasKey("Rated"));
        RewardsPanelUIManager rewards = Ui.gameSuccessPanel.GetComponentInChildren<RewardsPanelUIManager>();
        // The rewards panel counts up to a score of 180 and 140 XP; the count is given up to 10 to
        // finish.
        Assert.True(Engine.RunUntil(() => rewards.totalScore.text == "180", 10));
        Assert.Equal("140", rewards.TotalXp.text);
        // A win marks 0_0 won and unlocks 0_1.
        Assert.True(level.getIfWon());
        Assert.True(Global.levelFactory.getLevelControllerByKey("0_1").getIfUnlocked());

        // 140 XP stays under 250, so the popup shows level 1 and no vehicle popup follows.
        Assert.True(Ui.xplevelPopup.activeSelf);
        Assert.Equal("1", Ui.XpLevelText.text);
        Program.Tap("XpLevelPopupOkButton");
        Assert.False(Ui.VehiclePopup.activeSelf);
        Program.Tap("SuccessHomeButton");
        Engine.Run(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Engine.Find("GaragePanel").activeSelf);
        // Home opens the garage in the main menu; coins 500 + 180 = 680 and XP 140, each paid
        // once.
        Assert.Equal(680, State.getCurrentCoins());
        Assert.Equal(140, State.getCurrentXP());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeathsCostLivesRespawnInvulnerableThenOfferLivesOrEndTheRace()
    {
        TelterelPlayerScript player = Race();
        Begin();
        // Block from an AI's own trail, kept for repeated hits.
        Collider enemyTrail = TrailBlock(Ais()[0]);
        Hit(player, enemyTrail);
        // First death: after 2.1 s the player respawns with 2 race lives left, and the saved lives
        // drop from 5 to 4.
        Assert.True(player.isDead);
        Engine.Run(2.1f);
        Assert.False(player.isDead);
        Assert.Equal(2, player.livesRemaining);
        Assert.Equal(4, State.getCurrentLives());
        // Right after the respawn the player is protected: the same trail does not kill.
        Hit(player, enemyTrail);
        Assert.False(player.isDead);
        // After 6 s the protection is gone and the arena portal kills, leaving 1 life.
        Engine.Run(6);
        GameObject arena = Engine.Find("arena_1(Clone)");
        Hit(player, arena.transform.Find("Portal").GetComponent<Collider>());
        Assert.True(player.isDead);
        Engine.Run(2.1f);
        Collider deathZone = arena.transform.Find("DeathZone").GetComponent<Collider>();
        // The death zone takes the last life; a second touch at 0 lives opens the lives offer
        // instead of counting lower.
        Touch(player.gameObject, deathZone);
        Engine.Run(2.1f);
        Assert.Equal(0, player.livesRemaining);
        Touch(player.gameObject, deathZone);
        Engine.Run(2.1f);
        Assert.Equal(0, player.livesRemaining);
        Assert.True(Ui.livesPanel.activeSelf);
        // Even offline, OK on the lives offer restores 3 lives.
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Tap("GetLivesOkButton");
        Assert.Equal(3, player.livesRemaining);

        // The life powerup adds one, 3 to 4; 6 s later the shield powerup stops the enemy trail
        // from killing.
        Touch(Engine.Find("Powerup_life"), player);
        Engine.Frame();
        Assert.Equal(4, player.livesRemaining);
        Engine.Run(6);
        Touch(Engine.Find("Powerup_shield"), player);
        Engine.Frame();
        Hit(player, enemyTrail);
        Assert.False(player.isDead);

        // Five deaths with 4 lives: the fifth ends the race with You Lost instead of a second
        // lives offer, and all AI riders are removed.
        for (int deaths = 0; deaths < 5; deaths++)
        {
            Touch(player.gameObject, deathZone);
            Engine.Run(2.1f);
        }
        Assert.False(Ui.livesPanel.activeSelf);
        Assert.Empty(Ais());
        Assert.Contains("You Lost", Message("Panel_Ok_Cross"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AiFollowsWaypointsChasesTheCarrierDiesOnTrailsAndIsResetAfterAGoal()
    {
        TelterelPlayerScript player = Race();
        Begin();
        Engine.Run(2.5f);
        // 2.5 s after Begin both AI riders exist and follow waypoints.
        TelterelAiVehicle ai = Ais()[0], other = Ais()[1];
        NavMeshAgent agent = ai.GetComponent<NavMeshAgent>();
        // Points of waypoint path 0; every AI destination is one of them.
        Vector3[] path = SWS.WaypointManager.getPath("0").GetPathPoints();
        Assert.Equal(AIState.Waypoints, ai.currentState);
        Vector3 first = agent.destination;
        Assert.Contains(first, path);
        // Placing the AI on its destination makes it pick a different path point in the next
        // frame.
        ai.transform.position = first;
        Engine.Frame();
        Assert.Contains(agent.destination, path);
        Assert.NotEqual(first, agent.destination);

        // When the player takes the flag every AI chases it. A frame later the destination is 30
        // units ahead of the player along its forward.
        Touch(Flags.currentFlag, player);
        Assert.All(Ais(), a => Assert.Equal(AIState.ChasingPlayer, a.currentState));
        Engine.Frame();
        Assert.Equal(player.transform.position + player.transform.forward * 30, agent.destination);
        // After the player scores and 2.1 s pass, an AI takes the flag. The carrier switches to
        // scoring, and the other AI goes back to waypoints.
        Touch(TelterelGoalManager.instance.currentGoal, player);
        Engine.Run(2.1f);
        Touch(Flags.currentFlag, ai);
        Assert.True(ai.isFlagCarrier);
        Assert.Equal(AIState.ScoringGoal, ai.currentState);
        Assert.Equal(AIState.Waypoints, other.currentState);

        // The player's trail kills the carrier at (5,0,5): its state becomes Dead, one enemy is
        // counted as killed, and the flag drops free at that spot.
        Collider trail = TrailBlock(player);
        ai.transform.position = new Vector3(5, 0, 5);
        Hit(ai, trail);
        Assert.Equal(AIState.Dead, ai.currentState);
        Assert.Equal(1, Game.enemiesKilled);
        Assert.True(Flags.currentFlag.activeSelf && !Flags.isFlagCaught);
        Assert.Equal(new Vector3(5, 0, 5), Flags.currentFlag.transform.position);
        // 6.1 s after its death the AI is hidden; the other AI's goal then scores 1 and brings it
        // back in the Waypoints state.
        Engine.Run(6.1f);
        Assert.False(ai.gameObject.activeSelf);
        Touch(Flags.currentFlag, other);
        Touch(TelterelGoalManager.instance.currentGoal, other);
        Engine.Frame();
        Assert.Equal(1, Game.aiScore);
        Assert.True(ai.gameObject.activeSelf);
        Assert.Equal(AIState.Waypoints, ai.currentState);

        // A reset within the six seconds of a death keeps the revived rider.
        Hit(ai, trail);
        // The AI is killed again; a second later the player takes the flag and dies in the death
        // zone.
        Engine.Run(1);
        Touch(Flags.currentFlag, player);
        Touch(player.gameObject, Engine.Find("arena_1(Clone)").transform.Find("DeathZone").GetComponent<Collider>());
        Engine.Run(6);
        Assert.True(ai.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FirstRaceRunsTheGuidedTutorialThenTheLevel()
    {
        TelterelPlayerScript player = Race(tutorial: true);
        // The tutorial race flags itself as a tutorial level, and each guided message is dismissed
        // in turn.
        Assert.True(Global.isTutorialLevel);
        RaceRun.Ok("EdgeMessageCenter", 2);
        RaceRun.Ok("EdgeMessageCenterFlag", 8);
        Touch(Flags.currentFlag, player);
        RaceRun.Ok("EdgeMessageCenter", 2);
        RaceRun.Ok("EdgeMessageCenterGoal", 4);
        // The tutorial has a single AI, whose agent speed is 5 two seconds later.
        Assert.Single(Ais());
        Engine.Run(2);
        Assert.Equal(5, Ais()[0].GetComponent<NavMeshAgent>().speed);
        // Scoring in the tutorial shows the lives animation within 8 s, but the Tutorial key is
        // not saved yet.
        Touch(TelterelGoalManager.instance.currentGoal, player);
        GameObject lives = Game.livesTransform.GetComponentInChildren<DG.Tweening.DOTweenAnimation>(true).gameObject;
        Assert.True(Engine.RunUntil(() => lives.activeSelf, 8));
        Assert.False(PlayerPrefs.HasKey("Tutorial"));

        // Skipping saves the Tutorial key and switches to the real level: 2 goals to win, at least
        // 2 enemies, the lives animation hidden, and the level-start gift shown.
        Program.Tap("SkipTutorialButton");
        Assert.True(Engine.RunUntil(() => PlayerPrefs.HasKey("Tutorial"), 6));
        Assert.False(Global.isTutorialLevel);
        Assert.False(lives.activeSelf);
        Assert.Equal(2, Game.maxScore);
        Assert.Equal(2, Game.minNumberOfEnemies);
        Assert.True(Engine.RunUntil(() => Singleton<GlobalGiftManager>.Instance.closeButton.activeSelf, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseFreezesTimeAndResumeRestartHomeDoWhatTheySay()
    {
        Race();
        Begin();
        // Pause drops timeScale to 0.001, not to 0; resume restores 1.
        Program.Tap("PauseButton");
        Assert.True(Ui.pausePanel.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
        Program.Tap("PauseResumeButton");
        Assert.False(Ui.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        TelterelGameManager first = Game;
        Program.Tap("PauseButton");
        // Restart builds a new game manager and player. Time is back at 1, and only one NavMesh
        // data set is loaded.
        Program.Tap("PauseRestartButton");
        Assert.True(Engine.RunUntil(() => !ReferenceEquals(first, Game) && PlayerSpawnManager.instance.player, 3));
        Assert.Equal(1f, Time.timeScale);
        Assert.Single(NavMesh.data);
        Begin();
        Assert.True(PlayerSpawnManager.instance.player.GetComponent<BikeControl>().isGamePlaying);
        Program.Tap("PauseButton");
        // Home from the pause panel returns to the main menu with time at 1.
        Program.Tap("PauseHomeButton");
        Engine.Run(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RateUsNoAndTheXpAndVehiclePopupsLeadToAnEndPanelThatPaysOnce()
    {
        // 150 XP before the race plus 140 from the win makes 290, past 250. The popup therefore
        // shows level 2, and the vehicle popup announces Vortex, bike 1, now available.
        TelterelPlayerScript player = Race(xp: 150);
        RaceRun.Level(player);
        RaceRun.Ok("Panel_Ok_Cross", 2);
        // No leaves the Rated key unset and moves on to the success panel.
        Program.Tap("RateUsNoButton");
        Assert.True(Ui.gameSuccessPanel.activeSelf);
        Assert.False(PlayerPrefs.HasKey("Rated"));
        Assert.True(Engine.RunUntil(() => Ui.xplevelPopup.activeSelf, 3));
        Assert.Equal("2", Ui.XpLevelText.text);
        Program.Tap("XpLevelPopupOkButton");
        Assert.True(Ui.VehiclePopup.activeSelf);
        Assert.Equal("Vortex", VehicleUIUnlockingManager.instance.vehicleNameText.text);
        Assert.True(Global.carFactory.getCarModelByIndex(1).getIfAvailable());
        Program.Tap("VehiclePopupOkButton");
        Program.Tap("SuccessHomeButton");
        Engine.Run(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Coins 680 and XP 290 show that the win paid once through both popups.
        Assert.Equal(680, State.getCurrentCoins());
        Assert.Equal(290, State.getCurrentXP());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WinningConditionChecksTheAiFirstOnceAndALossPaysATenth()
    {
        Race();
        Begin();
        // With both scores at 2 the AI is checked first, so the race is lost. A loss pays 10 coins
        // and 6 XP, a tenth of the level's 100 and 60.
        Game.playerScore = Game.aiScore = 2;
        Game.checkWinningCondition();
        Assert.True(Game.isGameOver && !Game.isSuccess);
        Assert.Equal(10, Game.positionScore);
        Assert.Equal(6, Game.XpScore);
        // A second check after clearing the AI score does not turn the loss into a win.
        Game.aiScore = 0;
        Game.checkWinningCondition();
        Assert.False(Game.isSuccess);

        // A loss shows no rate-us panel, leaves 0_0 unwon and keeps 0_1 locked; the saved totals
        // become 570 coins and 66 XP.
        RaceRun.Ok("Panel_Ok_Cross", 2);
        Assert.False(Ui.rateUsPanel.activeSelf);
        Assert.Equal(500 + 10 + 60, State.getCurrentCoins());
        Assert.Equal(6 + 60, State.getCurrentXP());
        Assert.False(Game.levelModelController.getIfWon());
        Assert.False(Global.levelFactory.getLevelControllerByKey("0_1").getIfUnlocked());
        TelterelGameManager first = Game;
        // Restart from the end panel creates a new game manager.
        Program.Tap("SuccessRestartButton");
        Assert.True(Engine.RunUntil(() => !ReferenceEquals(first, Game) && PlayerSpawnManager.instance.player, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AiIgnoresTheFlagWhileNotReadyOrWhileTimeRunsAt06OrSlower()
    {
        Race();
        Begin();
        TelterelAiVehicle ai = Ais()[0];
        // Right after Begin the AI cannot take the flag. After 2.1 s it still cannot while
        // timeScale is 0.6, but can at 0.61.
        Touch(Flags.currentFlag, ai);
        Assert.False(ai.isFlagCarrier);
        Engine.Run(2.1f);
        Time.timeScale = 0.6f;
        Touch(Flags.currentFlag, ai);
        Assert.False(ai.isFlagCarrier);
        Time.timeScale = 0.61f;
        Touch(Flags.currentFlag, ai);
        Assert.True(ai.isFlagCarrier);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KillCountsPickTheStreakAndMultiKillSounds()
    {
        TelterelPlayerScript player = Race();
        // The player's trail block is laid before Begin, so it is there when the AI riders are
        // hit.
        Collider trail = TrailBlock(player);
        Begin();
        Engine.Run(0.5f);
        // Two kills 3 s apart end on the KillingSpree sound.
        Hit(Ais()[0], trail);
        Engine.Run(3);
        Hit(Ais().Single(a => a.currentState != AIState.Dead), trail);
        Engine.Run(3);
        Assert.Equal("Sounds/KillingSpree", LastSound());

        // A second race: two kills in the same frame, after 1.2 s when both AI riders exist, play
        // DoubleKill.
        player = Race();
        trail = TrailBlock(player);
        Begin();
        Engine.Run(1.2f);
        Hit(Ais()[0], trail);
        Hit(Ais()[1], trail);
        Engine.Run(2.3f);
        Assert.Equal("Sounds/DoubleKill", LastSound());
        Assert.Empty(Engine.Errors);
    }
}
