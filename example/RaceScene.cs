/*
 * Builds the race scene and the prefabs its scripts load, entirely in code. Register adds one
 * player prefab per bike key, plus an arena and a waypoint prefab for arenas "1" and "2", under
 * Resources paths. It builds the AI, flag and goal prefabs once and hands them to the scene
 * factory. Scene creates the managers, the spawn camera, the off-screen indicator and the
 * messaging canvas. Hud then fills the gameplay canvas and wires its texts, images, buttons and
 * panels into TelterelGamePlayUIManager and TelterelGameManager fields. The object names matter:
 * LanletraMessagingSystem finds children by name, and RaceRun taps buttons and looks up panels by
 * these names.
 */
using System.Linq;
using DG.Tweening;
using Greyman;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// The race scene "GamePlay_Telterel_New 2" and the prefabs its scripts load from Resources or hold in fields,
/// built with the objects, children, tags and references a scene or prefab file would hold.
/// </summary>
public static class RaceScene
{
    /// <summary>
    /// RaceRun.End compares the active scene's name with this to tell when the race has been left.
    /// </summary>
    public const string Name = "GamePlay_Telterel_New 2";

    // The message panels LanletraMessagingSystem looks up; the ones a player closes have an "OK" button.
    static readonly string[] Panels =
    {
        "EdgeMessageTutorial", "EdgeMessageBottom", "EdgeMessageTopRed", "OnScreenMessageCenter",
        "OnScreenMessageCenterGreen", "OnScreenMessageCenterRed"
    };
    /// <summary>
    /// Together with Panels these are the ten names LanletraMessagingSystem looks up; only these
    /// four get an OK button, which RaceRun.Ok invokes.
    /// </summary>
    static readonly string[] Dialogs = { "Panel_Ok_Cross", "EdgeMessageCenter", "EdgeMessageCenterFlag", "EdgeMessageCenterGoal" };

    public static void Register()
    {
        // key is declared inside the loop body, so each prefab factory captures its own key
        // ("Bike_0", "Bike_1", …), not the last one.
        for (int i = 0; i < MenuScenes.Bikes; i++)
        {
            string key = "Bike_" + i;
            Engine.AddResource("Players/" + key, Engine.Prefab(() => Player(key)));
        }
        // foreach gives each lambda its own id, so arena "1" loads from "TNW/1/arena_1" and arena
        // "2" from "TNW/2/arena_2".
        foreach (string id in new[] { "1", "2" })
        {
            Engine.AddResource("TNW/" + id + "/arena_" + id, Engine.Prefab(() => Arena(id)));
            Engine.AddResource("TNW/" + id + "/waypoints_" + id, Engine.Prefab(() => Waypoints(id)));
        }
        // These three are built once here and captured by the scene factory, so every load of the
        // scene gets the same prefab objects.
        GameObject ai = Engine.Prefab(Ai);
        GameObject flag = Engine.Prefab(() => Trigger<TelterelFlagScript>("Flag"));
        GameObject goal = Engine.Prefab(() => Trigger<TelterelGoalScript>("Goal"));
        Engine.AddScene(Name, () => Scene(ai, flag, goal));
    }

    /// <summary>
    /// The player carries the "Player" tag and layer, a BikeControl with back and top camera views,
    /// its effect and carried-flag children, and one rider child per MenuScenes.Riders. Each rider
    /// has its own BikeAnimation and a material named after it.
    /// </summary>
    static GameObject Player(string key)
    {
        GameObject root = Build.Obj(key);
        root.tag = "Player";
        root.layer = LayerMask.NameToLayer("Player");
        root.AddComponent<Rigidbody>();
        root.AddComponent<BoxCollider>();
        // The material is named after the bike key, e.g. "Bike_0", so each bike prefab has a
        // distinct one.
        root.AddComponent<MatHandler>().MyMaterials = new Material { name = key };
        BikeControl bike = root.AddComponent<BikeControl>();
        bike.bikeSetting.cameraSwitchView.Add(Build.Obj("CameraViewBack", root.transform).transform);
        bike.bikeSetting.cameraSwitchView.Add(Build.Obj("CameraViewTop", root.transform).transform);
        TelterelPlayerScript player = root.AddComponent<TelterelPlayerScript>();
        player.bikeControl = bike;
        player.animator = root.AddComponent<Animator>();
        player.jumpParticle = Build.Obj("JumpParticle", root.transform, false);
        player.deadParticle = Build.Obj("DeadParticle", root.transform, false);
        player.invulnerableParticle = Build.Obj("InvulnerableParticle", root.transform, false);
        player.landParticle = Build.Obj("LandParticle", root.transform, false);
        player.boostParticle = Build.Obj("BoostParticle", root.transform, false);
        player.flagObject = Build.Obj("CarriedFlag", root.transform, false);
        player.headFollow = Build.Obj("HeadFollow", root.transform);
        // The array is sized from MenuScenes.Riders, so every rider index the menus offer has a
        // child to select.
        player.riders = new GameObject[MenuScenes.Riders];
        for (int i = 0; i < player.riders.Length; i++)
        {
            player.riders[i] = Build.Obj("Rider_" + i, root.transform, false);
            player.riders[i].AddComponent<MatHandler>().MyMaterials = new Material { name = "Rider_" + i };
            player.riders[i].AddComponent<BikeAnimation>();
        }
        Build.Add<LookAtScript>("Arrow", root.transform);
        // The trail gets the rider's own layer name, "Player" here and "Enemy" for AI riders.
        Trail(root, "Player");
        return root;
    }

    /// <summary>
    /// An AI rider is on the "Enemy" layer and moves with a NavMeshAgent and navMove. A canvas that
    /// turns toward the camera shows its thumbnail and name, and it carries its own trail.
    /// </summary>
    static GameObject Ai()
    {
        GameObject root = Build.Obj("AiRider");
        root.layer = LayerMask.NameToLayer("Enemy");
        root.AddComponent<Rigidbody>();
        root.AddComponent<BoxCollider>();
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<navMove>();
        TelterelAiVehicle ai = root.AddComponent<TelterelAiVehicle>();
        ai.flagObject = Build.Obj("CarriedFlag", root.transform, false);
        ai.deadParticles = Build.Obj("DeadParticles", root.transform, false);
        ai.canvas = Build.Add<Canvas>("NameCanvas", root.transform);
        ai.canvas.gameObject.AddComponent<CanvasLookAt>();
        ai.thumbImage = Build.Image("Thumb", ai.canvas.transform);
        ai.nameText = Build.Text("Name", ai.canvas.transform);
        Trail(root, "Enemy");
        return root;
    }

    static void Trail(GameObject rider, string layer)
    {
        // Each trail waits 0.1 before adding colliders and gives them a lifetime of 3.
        TrailAndColliderScript trail = Build.Add<TrailAndColliderScript>("Trail", rider.transform);
        trail.layerMask = layer;
        trail.colliderWaitTime = 0.1f;
        trail.colliderLifeTime = 3;
    }

    /// <summary>
    /// A flag or goal is only a BoxCollider plus the script of type T; RaceRun.Touch sends
    /// OnTriggerEnter to that script.
    /// </summary>
    static GameObject Trigger<T>(string name) where T : Component
    {
        GameObject root = Build.Obj(name);
        root.AddComponent<BoxCollider>();
        root.AddComponent<T>();
        return root;
    }

    /// <summary>
    /// An arena has trilight ambient colours and a sky material named "sky_" plus its id. It has a
    /// scrolling floor, a "Death"-tagged kill zone, a "PortalCollider"-tagged portal, and one life,
    /// one shield and one boost power-up.
    /// </summary>
    static GameObject Arena(string id)
    {
        GameObject root = Build.Obj("arena_" + id);
        ArenaSettings settings = root.AddComponent<ArenaSettings>();
        settings.ambientMode = AmbientMode.Trilight;
        settings.skyColour = Color.white;
        settings.equatorColour = new Color(0.5f, 0.5f, 0.5f);
        settings.floorColour = Color.black;
        settings.skyBox = new Material { name = "sky_" + id };
        GameObject floor = Build.Add<Renderer>("Floor", root.transform).gameObject;
        floor.AddComponent<TextureUVOffset>().scrollOfset = new Vector2(0.1f, 0);
        Build.Add<BoxCollider>("DeathZone", root.transform).tag = "Death";
        Build.Add<BoxCollider>("Portal", root.transform).tag = "PortalCollider";
        PowerUpType[] kinds = { PowerUpType.life, PowerUpType.shield, PowerUpType.boost };
        foreach (PowerUpType kind in kinds)
        {
            GenericPowerup powerup = Build.Add<GenericPowerup>("Powerup_" + kind, root.transform);
            powerup.gameObject.AddComponent<BoxCollider>();
            powerup.powerUpType = kind;
            // Shield gets a value of 6 and the other kinds 1.
            powerup.powerupValue = kind == PowerUpType.shield ? 6 : 1;
            // The position is stored both as localPosition and in powerupPosition. x is ten times
            // the kind's enum value, so kinds with different values sit apart along x.
            powerup.transform.localPosition = powerup.powerupPosition = new Vector3(10 * (int)kind, 0, -10);
        }
        return root;
    }

    // Paths "0" and "1" (the tutorial rides the last one), six waypoints each on a circle.
    static GameObject Waypoints(string id)
    {
        // Each path's six waypoints sit 60° apart on a circle of radius 30 × id + 15 × path. Arena
        // "1" gives radii 30 and 45, arena "2" gives 60 and 75. With radius 30, waypoint 1 is at
        // (15, 0, about 25.98).
        GameObject root = Build.Obj("waypoints_" + id);
        for (int p = 0; p < 2; p++)
        {
            PathManager path = Build.Add<PathManager>(p.ToString(), root.transform);
            path.waypoints = new Transform[6];
            for (int i = 0; i < path.waypoints.Length; i++)
            {
                double angle = i * System.Math.PI / 3;
                // int.Parse needs the id to be numeric, as "1" and "2" are.
                float radius = 30 * int.Parse(id) + 15 * p;
                path.waypoints[i] = Build.Obj("Waypoint " + i, path.transform).transform;
                path.waypoints[i].localPosition = new Vector3(radius * (float)System.Math.Cos(angle), 0, radius * (float)System.Math.Sin(angle));
            }
        }
        return root;
    }

    /// <summary>
    /// Creates one instance of each manager and hands the flag, goal and AI managers the prefabs
    /// they spawn. It builds the spawn manager's camera, the indicator set and the messaging
    /// canvas, then the HUD.
    /// </summary>
    static void Scene(GameObject aiPrefab, GameObject flagPrefab, GameObject goalPrefab)
    {
        TelterelGameManager game = Build.Add<TelterelGameManager>("GameManager");
        Build.Add<TelterelScoreManager>("ScoreManager");
        Build.Add<GamePowerupsManager>("PowerupsManager");
        Build.Add<TelterelArenaManager>("ArenaManager");
        Build.Add<TelterelFlagManager>("FlagManager").flagPrefab = flagPrefab;
        Build.Add<TelterelGoalManager>("GoalManager").goalPrefab = goalPrefab;
        Build.Add<TelterelAiManager>("AiManager").aiPrefab = aiPrefab;
        game.miniMap = Build.Add<bl_MiniMap>("MiniMap");

        PlayerSpawnManager spawn = Build.Add<PlayerSpawnManager>("PlayerSpawnManager");
        // The spawn manager gets a camera object that carries both a Camera and an ActionCamera.
        spawn.bikeCamera = Build.Add<BikeCamera>("BikeCamera");
        spawn.bikeCamera.gameObject.AddComponent<Camera>();
        spawn.bikeCamera.gameObject.AddComponent<ActionCamera>();

        OffScreenIndicator indicator = Build.Add<OffScreenIndicator>("OffScreenIndicator");
        indicator.canvas = Build.Obj("IndicatorCanvas", indicator.transform);
        // Enemy styles first, then goal, flag and flag carrier: the scripts pick them from the end.
        indicator.indicators = new[] { "Enemy", "EnemyAlt", "Goal", "Flag", "FlagCarrier" }.Select(n => new Indicator { name = n }).ToArray();

        Transform messages = Build.Add<Canvas>("MessagingCanvas").transform;
        messages.gameObject.AddComponent<LanletraMessagingSystem>();
        // Every panel gets "Title" and "Message" texts, the child names LanletraMessagingSystem
        // looks up.
        foreach (string name in Dialogs.Concat(Panels))
        {
            Transform panel = Build.Obj(name, messages, false).transform;
            Build.Text("Title", panel);
            Build.Text("Message", panel);
            if (Dialogs.Contains(name))
            {
                Build.Button("OK", panel);
            }
        }
        // Only Panel_Ok_Cross gets a Cross button, whose listener closes the panel with false.
        Build.Button("Cross", messages.Find("Panel_Ok_Cross"));

        Hud(game, spawn);
    }

    /// <summary>
    /// Builds the gameplay canvas and points UI manager and game manager fields at its objects.
    /// </summary>
    static void Hud(TelterelGameManager game, PlayerSpawnManager spawn)
    {
        Transform canvas = Build.Add<Canvas>("GamePlayCanvas").transform;
        TelterelGamePlayUIManager ui = canvas.gameObject.AddComponent<TelterelGamePlayUIManager>();
        // Lives, OwnGoals and AiGoals are game-manager fields and also parents of the score texts
        // that RaceRun.Level logs.
        game.livesTransform = Build.Obj("Lives", canvas).transform;
        ui.livesRemaining = Build.Text("LivesRemaining", game.livesTransform);
        game.ownGoalsTransform = Build.Obj("OwnGoals", canvas).transform;
        ui.playerScore = Build.Text("PlayerScore", game.ownGoalsTransform);
        ui.leftFlag = Build.Text("LeftFlag", game.ownGoalsTransform);
        game.aiGoalsTransform = Build.Obj("AiGoals", canvas).transform;
        ui.aiScore = Build.Text("AiScore", game.aiGoalsTransform);
        ui.boostBar = Build.Image("BoostBar", canvas);
        ui.speedNumber = Build.Text("SpeedNumber", canvas);
        ui.TachometerNeedle = Build.Image("TachometerNeedle", canvas).transform;
        ui.BikeImage = Build.Image("BikeImage", canvas);
        spawn.telemetryText = Build.Text("Telemetry", canvas);
        // Nitro, jump and camera drive the bike asset, whose stand-in has no input handlers.
        ui.BoostButton = Build.Button("NitroButton", canvas).gameObject;
        game.nitroButtonTransform = ui.BoostButton.transform;
        game.jumpButtonTransform = Build.Button("JumpButton", canvas).transform;
        game.cameraButtonTransform = Build.Button("CameraButton", canvas).transform;
        // The tutorial walkthrough highlights each of these through its hidden animation child.
        Transform[] highlighted = { game.livesTransform, game.ownGoalsTransform, game.aiGoalsTransform, game.nitroButtonTransform, game.jumpButtonTransform, game.cameraButtonTransform };
        foreach (Transform part in highlighted)
        {
            Build.Add<DOTweenAnimation>("TutorialHighlight", part, false);
        }
        // The skip button is wired to skipPressedTutorial and starts inactive; RaceRun waits for
        // it to become active.
        ui.skipTutorialButton = Build.Button("SkipTutorialButton", canvas, ui.skipPressedTutorial, false).gameObject;
        Build.Button("PauseButton", canvas, ui.pauseButtonPressed);
        Build.Button("RelocateButton", canvas, ui.relocatePressed);
        Build.Button("SettingsButton", canvas, ui.SettingPanelOn);

        // Full boost for an ad: the button freezes time and opens the offer.
        GameObject nosOffer = Build.Obj("NosAdsPanel", canvas, false);
        // The offer panel opens after OnNosAdsButtonPressed; both answers hide the panel before
        // calling the UI manager.
        ui.AdsNosButton = Build.Button("AdsNosButton", canvas, () => { ui.OnNosAdsButtonPressed(); nosOffer.SetActive(true); }).gameObject;
        Build.Button("NosAdsYesButton", nosOffer.transform, () => { nosOffer.SetActive(false); ui.YesNosAdsPressed(); });
        Build.Button("NosAdsNoButton", nosOffer.transform, () => { nosOffer.SetActive(false); ui.NoNosAdsPressed(); });

        // The pause, lives and rate-us panels are UI fields, each with its buttons wired straight
        // to UI manager methods.
        ui.pausePanel = Build.Obj("PausePanel", canvas, false);
        Build.Button("PauseResumeButton", ui.pausePanel.transform, ui.pauseResumePressed);
        Build.Button("PauseRestartButton", ui.pausePanel.transform, ui.pauseRestartButtonPressed);
        Build.Button("PauseHomeButton", ui.pausePanel.transform, ui.pauseHomeButtonPressed);
        Build.Button("PauseRemoveAdsButton", ui.pausePanel.transform, ui.removeAds);

        ui.livesPanel = Build.Obj("LivesPanel", canvas, false);
        Build.Button("GetLivesOkButton", ui.livesPanel.transform, ui.getLivesOkPressed);
        Build.Button("GetLivesNoButton", ui.livesPanel.transform, ui.getLivesNoPressedPressed);

        ui.rateUsPanel = Build.Obj("RateUsPanel", canvas, false);
        Build.Button("RateUsYesButton", ui.rateUsPanel.transform, ui.rateUsYesPressed);
        Build.Button("RateUsNoButton", ui.rateUsPanel.transform, ui.rateUsNoPressed);

        ui.gameSuccessPanel = Build.Obj("GameSuccessPanel", canvas, false);
        Transform success = ui.gameSuccessPanel.transform;
        // The rewards panel must stay under the success panel, because RaceRun.End finds it with
        // GetComponentInChildren there.
        RewardsPanelUIManager rewards = Build.Add<RewardsPanelUIManager>("RewardsPanel", success);
        rewards.xpLevelText = Build.Text("RewardXpLevel", rewards.transform);
        rewards.XpGainedText = Build.Text("RewardXpGained", rewards.transform);
        rewards.TotalXp = Build.Text("RewardTotalXp", rewards.transform);
        rewards.FlagText = Build.Text("RewardFlags", rewards.transform);
        rewards.enemiesKilledText = Build.Text("RewardKills", rewards.transform);
        rewards.GoalText = Build.Text("RewardGoals", rewards.transform);
        rewards.positionText = Build.Text("RewardPosition", rewards.transform);
        rewards.totalScore = Build.Text("RewardTotalScore", rewards.transform);
        // The XP bar and its glow form the two-image XpLoading array.
        rewards.XpLoading = new[] { Build.Image("RewardXpBar", rewards.transform), Build.Image("RewardXpBarGlow", rewards.transform) };
        // RaceRun.End taps this button by its name, SuccessHomeButton.
        Build.Button("SuccessHomeButton", success, ui.successHomeButtonPressed);
        Build.Button("SuccessNextButton", success, ui.OnNextButtonSuccessScreen);
        Build.Button("SuccessRestartButton", success, ui.successRestartButtonPressed);
        Build.Button("SuccessGiftButton", success, ui.successGiftPressed);
        Build.Button("SuccessRemoveAdsButton", success, ui.removeAds);

        ui.gameFailPanel = Build.Obj("GameFailPanel", canvas, false);
        Build.Button("FailedHomeButton", ui.gameFailPanel.transform, ui.failedHomeButtonPressed);
        Build.Button("FailedRestartButton", ui.gameFailPanel.transform, ui.failedRestartButtonPressed);
        // The banter popup with boss, level and enemy thumbnails and texts sits inside the fail
        // panel.
        ui.banterPop = Build.Obj("BanterPop", ui.gameFailPanel.transform, false);
        ui.bossThumb = Build.Image("BossThumb", ui.banterPop.transform);
        ui.levelThumb = Build.Image("LevelThumb", ui.banterPop.transform);
        ui.enemyThumb = Build.Image("EnemyThumb", ui.banterPop.transform);
        ui.bossText = Build.Text("BossText", ui.banterPop.transform);
        ui.levelText = Build.Text("LevelText", ui.banterPop.transform);

        // The popups' buttons go on through the success-home steps (XP level-up, then a new bike).
        ui.xplevelPopup = Build.Obj("XpLevelPopup", canvas, false);
        ui.XpLevelText = Build.Text("XpLevelText", ui.xplevelPopup.transform);
        Build.Button("XpLevelPopupOkButton", ui.xplevelPopup.transform, ui.successHomeButtonPressed);
        ui.VehiclePopup = Build.Obj("VehiclePopup", canvas, false);
        // VehicleUIUnlockingManager goes on the canvas object; RaceRun.End reads its
        // vehicleNameText through VehicleUIUnlockingManager.instance.
        canvas.gameObject.AddComponent<VehicleUIUnlockingManager>().vehicleNameText = Build.Text("VehicleName", ui.VehiclePopup.transform);
        Build.Button("VehiclePopupOkButton", ui.VehiclePopup.transform, ui.successHomeButtonPressed);
        ui.Sparkles = Build.Obj("Sparkles", canvas, false);
    }
}
