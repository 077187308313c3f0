/*
 * Plays a loaded race scene as a first-time player would, with no input device. Play waits for the
 * spawned player and logs the setup, runs the tutorial only when the global manager marks a
 * tutorial level, then plays the level to its end and goes through the end screens back to the
 * menu. The game moves forward only inside Engine.Run and Engine.RunUntil. Until turns any wait
 * that times out into an exception. Ok closes message panels through their OK buttons. Touch
 * stands for a rider reaching a flag or goal.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The race as a first-time player plays it, once its scene has loaded: the in-race tutorial, the level to a
/// win, the end messages, the rewards and home. The physics' part is OnTriggerEnter sent with the player's
/// collider to the flag and the goal.
/// </summary>
public static class RaceRun
{
    public static void Play()
    {
        // Both the spawn manager and its player must exist within 3 s; the lines after this
        // dereference them with no further check.
        Until(() => PlayerSpawnManager.instance && PlayerSpawnManager.instance.player, 3, "the player spawns");
        TelterelPlayerScript player = PlayerSpawnManager.instance.player;
        GlobalGameManager global = Singleton<GlobalGameManager>.Instance;
        LevelModelController level = TelterelGameManager.instance.levelModelController;
        // GetComponent<BikeControl> relies on the player prefab carrying BikeControl, as
        // RaceScene.Player builds it.
        Say($"race: level {level.getKey()} '{level.getLevelName()}' on arena {level.getLevelArenaId()}, {global.gameStateController.getEquippedCarKey()} ridden by {player.rider.name}, lives {player.livesRemaining}, boost {player.GetComponent<BikeControl>().powerShift}");
        if (global.isTutorialLevel)
        {
            Tutorial(player);
        }
        Level(player);
        End(level);
    }

    static void Tutorial(TelterelPlayerScript player)
    {
        // The tutorial runs in a fixed order: each Ok waits up to its timeout for that panel
        // before closing it, and each Touch needs the flag or goal manager to hold a current
        // object by then.
        Ok("EdgeMessageCenter", 2);
        Ok("EdgeMessageCenterFlag", 8);
        Touch(TelterelFlagManager.instance.currentFlag, player);
        Ok("EdgeMessageCenter", 2);
        Ok("EdgeMessageCenterGoal", 4);
        Touch(TelterelGoalManager.instance.currentGoal, player);
        // "You scored" closes by itself after 3 s; then the HUD walkthrough offers its skip button.
        GameObject skip = TelterelGamePlayUIManager.instance.skipTutorialButton;
        Until(() => skip.activeSelf, 8, "the tutorial's skip button");
        Program.Tap("SkipTutorialButton");
        // The skip button must clear isTutorialLevel within 3 s; the logged HasKey shows whether
        // the tutorial was stored in PlayerPrefs.
        Until(() => !Singleton<GlobalGameManager>.Instance.isTutorialLevel, 3, "the end of the tutorial");
        Say("tutorial done, remembered: " + PlayerPrefs.HasKey("Tutorial"));
    }

    /// <summary>
    /// Plays rounds until game.isGameOver: wait for a free flag, capture it, score at the goal, log
    /// the HUD. The counter stops a race that never ends: with maxScore 3, rounds 1 to 3 run, and
    /// starting a fourth while the game is not over throws.
    /// </summary>
    public static void Level(TelterelPlayerScript player)
    {
        GameObject close = Singleton<GlobalGiftManager>.Instance.closeButton;
        // Every level, tutorial or not, opens with the gift panel; its close button is tapped by
        // its object name, then the start message is closed.
        Until(() => close.activeSelf, 3, "the level-start gift");
        Program.Tap(close.name);
        Ok("EdgeMessageCenter", 2);
        TelterelGameManager game = TelterelGameManager.instance;
        TelterelGamePlayUIManager ui = TelterelGamePlayUIManager.instance;
        TelterelFlagManager flags = TelterelFlagManager.instance;
        for (int round = 1; !game.isGameOver; round++)
        {
            if (round > game.maxScore)
            {
                throw new InvalidOperationException("the race did not end after " + game.maxScore + " goals");
            }
            // The flag must exist, be active and not already caught before the player takes it.
            Until(() => flags.currentFlag && flags.currentFlag.activeSelf && !flags.isFlagCaught, 3, "a flag to capture");
            Engine.Run(1);
            Touch(flags.currentFlag, player);
            // The goal is looked up only after the capture and must appear within 1 s of it.
            Until(() => TelterelGoalManager.instance.currentGoal, 1, "the goal");
            Engine.Run(1);
            Touch(TelterelGoalManager.instance.currentGoal, player);
            // Reads the HUD texts, so the log shows what the UI displays, plus the number of AI
            // vehicles found in the scene.
            Say($"score: you {ui.playerScore.text} - enemies {ui.aiScore.text}, flags still to score {ui.leftFlag.text}, lives {ui.livesRemaining.text}, enemies on the arena {UnityEngine.Object.FindObjectsOfType<TelterelAiVehicle>().Length}");
        }
        Say("result: " + (game.isSuccess ? "WON" : "LOST"));
    }

    /// <summary>
    /// Closes the result dialog, accepts the rate-us panel if it shows, waits for the rewards
    /// total, then taps through the popups to home and logs the saved progress and the next level's
    /// unlock.
    /// </summary>
    static void End(LevelModelController level)
    {
        TelterelGamePlayUIManager ui = TelterelGamePlayUIManager.instance;
        Ok("Panel_Ok_Cross", 2);
        if (ui.rateUsPanel.activeSelf)
        {
            Program.Tap("RateUsYesButton");
        }
        RewardsPanelUIManager rewards = ui.gameSuccessPanel.GetComponentInChildren<RewardsPanelUIManager>();
        // The total is compared as text with endGameScore.totalScore, so the wait ends only when
        // the panel shows exactly that number.
        Until(() => rewards.totalScore.text == TelterelScoreManager.instance.endGameScore.totalScore.ToString(), 10, "the rewards panel's total");
        Say($"rewards: XP level {rewards.xpLevelText.text}, XP {rewards.TotalXp.text} (flags {rewards.FlagText.text}), kills {rewards.enemiesKilledText.text}, goals {rewards.GoalText.text}, position {rewards.positionText.text}, coins {rewards.totalScore.text}");
        // Each pass taps one button, checking the XP level-up popup first, then the new-bike
        // popup, else home, and then waits for the scene to change. The check at 5 allows five
        // taps; a sixth pass throws.
        for (int taps = 0; SceneManager.GetActiveScene().name == RaceScene.Name; taps++)
        {
            if (taps == 5)
            {
                throw new InvalidOperationException("home did not lead back to the main menu");
            }
            if (ui.xplevelPopup.activeSelf)
            {
                Say("XP level up: " + ui.XpLevelText.text);
                Program.Tap("XpLevelPopupOkButton");
            }
            else if (ui.VehiclePopup.activeSelf)
            {
                Say("bike unlocked: " + VehicleUIUnlockingManager.instance.vehicleNameText.text);
                Program.Tap("VehiclePopupOkButton");
            }
            else
            {
                Program.Tap("SuccessHomeButton");
            }
            // A popup shown again fills its XP bar for 2 s first.
            Engine.RunUntil(() => SceneManager.GetActiveScene().name != RaceScene.Name, 2.5f);
        }
        GameStateController state = Singleton<GlobalGameManager>.Instance.gameStateController;
        // Looks up the level that the finished one unlocks, to log whether winning unlocked it.
        LevelModelController next = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(level.getLevelToUnlock());
        Say($"back in {SceneManager.GetActiveScene().name}: coins {state.getCurrentCoins()}, XP {state.getCurrentXP()} (level {state.getCurrentXPLevel()}), level {level.getKey()} won: {level.getIfWon()}, next level {next.getKey()} unlocked: {next.getIfUnlocked()}");
    }

    // Closes a message panel with its OK button once it shows and has been read.
    public static void Ok(string panel, float seconds)
    {
        // The panel must be a direct child of the messaging system's object; if it is missing,
        // this line throws instead of Until timing out.
        GameObject shown = LanletraMessagingSystem.instance.transform.Find(panel).gameObject;
        Until(() => shown.activeSelf, seconds, "message " + panel);
        Engine.Run(0.5f);
        Say($"{shown.transform.Find("Title").GetComponent<Text>().text}: {shown.transform.Find("Message").GetComponent<Text>().text.Replace("\n", " ")}");
        Console.WriteLine("> tap " + panel + "/OK");
        // Invokes the button directly, not through Program.Tap; LanletraMessagingSystem's listener
        // hides the panel and calls its callback with true.
        shown.transform.Find("OK").GetComponent<Button>().onClick.Invoke();
        // Runs one frame after the click before the caller goes on.
        Engine.Frame();
    }

    static void Touch(GameObject target, TelterelPlayerScript player)
    {
        // "(Clone)" is removed from instantiated names, so "Flag(Clone)" is logged as "rides into
        // the flag".
        Say("rides into the " + target.name.Replace("(Clone)", "").ToLower());
        // SendMessage calls OnTriggerEnter, with the player's collider, on each script of the
        // target that defines it, instead of waiting for a physics contact.
        target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Engine.Frame();
    }

    /// <summary>
    /// A timeout throws with what was awaited, e.g. "race: no the goal within 1 s".
    /// </summary>
    static void Until(Func<bool> condition, float seconds, string what)
    {
        if (!Engine.RunUntil(condition, seconds))
        {
            throw new InvalidOperationException("race: no " + what + " within " + seconds + " s");
        }
    }

    /// <summary>
    /// Every race log line carries the "RACE | " prefix; Ok writes its tap line without it.
    /// </summary>
    static void Say(string line)
    {
        Console.WriteLine("RACE | " + line);
    }
}
