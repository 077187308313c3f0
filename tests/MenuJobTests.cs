/*
 * Exercises the main menu end to end: HUD counters, rewarded ads, level and arena selection, the
 * shop, gifts, settings and the tutorial video, each started by taps on named objects after
 * Program.Start. State is read through the shared GameStateController. Store requests, analytics
 * events and shown ads are read from IAPPlugin.requests, FirebaseAnalytics.events and
 * ConsoliAds.Instance.shownRewarded. Program.Start returns the folder it saves to, and passing
 * that folder back restarts on the saved data, which is how persistence is checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main-menu jobs driven from "MainMenu", and the rules they rest on.</summary>
public class MenuJobTests
{
    /// <summary>
    /// Fetched again on each use, so it follows the manager of the latest Program.Start.
    /// </summary>
    static GameStateController State => Singleton<GlobalGameManager>.Instance.gameStateController;

    static string Text(string name) => Engine.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// activeInHierarchy is false when any parent is hidden, so a panel counts as closed once its
    /// parent is.
    /// </summary>
    static bool Active(string name) => Engine.Find(name).activeInHierarchy;

    /// <summary>
    /// Reads the own active flag of a level cell's named marker child, such as Selected or Lock.
    /// </summary>
    static bool Cell(int index, string mark) => Engine.Find("LevelCell" + index).transform.Find(mark).gameObject.activeSelf;

    /// <summary>
    /// Sorted by levelKey, so index 0 is the first arena level whatever order FindObjectsOfType
    /// returns.
    /// </summary>
    static ArenaSelectionUICell[] ArenaCells() => Object.FindObjectsOfType<ArenaSelectionUICell>().OrderBy(c => c.levelKey).ToArray();

    /// <summary>
    /// Invokes the button's handlers directly, then runs one frame so effects that take a frame
    /// show before the asserts.
    /// </summary>
    static void Press(GameObject button)
    {
        button.GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    [Fact]
    public void HudShowsTheSavedStateAndItsButtonsWork()
    {
        string folder = Program.Start();
        // 150 XP is saved, then the program restarts on the same folder so the HUD must read saved
        // values.
        State.addToCurrentXP(150);
        Program.Start(folder);

        // Coins 500, lives 5, nitro 100 and level 1; the bar fills 150 of the 250 that the next
        // level needs.
        Assert.Equal(new[] { "500", "5", "100", "1" }, new[] { "HudCoins", "HudLives", "HudNitro", "HudXpLevel" }.Select(Text));
        Assert.Equal(150f / 250f, Engine.Find("HudXpBar").GetComponent<Image>().fillAmount, 4);
        // The coin label follows a state change without a reload.
        State.addToCoins(20);
        Assert.Equal("520", Text("HudCoins"));
        // Remove-ads requests the first Android product; the button stays shown because a request
        // alone completes no purchase.
        Program.Tap("RemoveAdsButton");
        Assert.Equal(new[] { IAPPlugin.instance.skuListAndroid[0] }, IAPPlugin.requests);
        Assert.True(Active("RemoveAdsButton"));
        Program.Tap("MainMenuPlayButton");
        Assert.True(Active("SectionPanel") && Active("HudBackButton") && !Active("MainMenuPanel"));
        Program.Tap("HudBackButton");
        Assert.True(Active("MainMenuPanel") && !Active("SectionPanel") && !Active("HudBackButton"));
        // Settings opens, and none of the navigation has changed the 520 coins.
        Program.Tap("HudSettingsButton");
        Assert.True(Active("SettingPanel"));
        Assert.Equal(520, State.getCurrentCoins());
        // Past the last threshold (the top level) the bar keeps the last one as its max.
        State.addToCurrentXP(1000000);
        // A million XP lands on level 12 without errors.
        Assert.Equal("12", Text("HudXpLevel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RewardedAdsPayAfterTheyAreShownInTheMenuAndInTheRace()
    {
        Program.Start();
        // The coin ad pays 200, from 500 to 700, within a second of frames.
        Program.Tap("AddCoinsButton");
        Engine.Run(1);
        Assert.Equal("700", Text("HudCoins"));

        // With the tutorial marked done, Start mission goes straight to the race.
        Singleton<GlobalGameManager>.Instance.tutorialCompleted();
        Program.Tap("MainMenuPlayButton");
        Program.Tap("StartMissionButton");
        Assert.True(Engine.RunUntil(() => PlayerSpawnManager.instance && PlayerSpawnManager.instance.player, 3));
        BikeControl bike = PlayerSpawnManager.instance.bikeCamera.bikeScript;
        // powerShift is lowered to 10 so the nitro ad's refill to 100 can be seen.
        bike.powerShift = 10;
        Program.Tap("AdsNosButton");
        // Opening the nitro ad offer stops time until it is answered.
        Assert.Equal(0, Time.timeScale);
        Program.Tap("NosAdsYesButton");
        Assert.Equal(100, bike.powerShift);
        Assert.Equal(1, Time.timeScale);
        // Two rewarded ads in all, the menu's coin ad and the race's nitro ad; the race ad adds no
        // coins, which stay 700.
        Assert.Equal(2, ConsoliAds.Instance.shownRewarded);
        Assert.Equal(700, State.getCurrentCoins());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RewardedAdsPayOncePerShownAdAndNotOffline()
    {
        Program.Start();
        // The nitro ad pays 50 and the lives ad 1: 100 to 150 and 5 to 6.
        Program.Tap("AddNitroButton");
        Program.Tap("AddLivesButton");
        Engine.Run(1);
        // A claimed gift shows an ad too: it pays the gift's 500 coins, the HUD adds nothing.
        Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(2);
        Engine.Run(1.1f);
        Program.Tap("GiftClaimButton");
        Engine.Run(4);
        // Three rewarded ads, for nitro, lives and the gift; coins are 500 + 500 = 1000.
        Assert.Equal(new[] { 3, 150, 6, 1000 }, new[] { ConsoliAds.Instance.shownRewarded, State.getCurrentNitro(), State.getCurrentLives(), State.getCurrentCoins() });

        // Offline the coin ad is not shown: a dialog appears, the count stays 3 and no coins are
        // paid.
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.Tap("AddCoinsButton");
        Engine.Run(1);
        Assert.True(Active("AdNotAvailableDialog"));
        Assert.Equal(3, ConsoliAds.Instance.shownRewarded);
        Assert.Equal(1000, State.getCurrentCoins());
        Program.Tap("AdNotAvailableOkButton");
        Assert.False(Active("AdNotAvailableDialog"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StartMissionSavesTheSelectedLevelAndOpensTheTutorialVideo()
    {
        Program.Start();
        Program.Tap("MainMenuPlayButton");
        Program.Tap("SectionsButton");
        // Two seconds let the section icons be created, one per level model controller.
        Engine.Run(2);
        Assert.Equal(Singleton<GlobalGameManager>.Instance.sectionFactory.allLevelModelControllers.Count, Object.FindObjectsOfType<SectionIcon>().Length);
        // The first section opens with cell 0 selected; tapping cell 1 and then cell 0 returns the
        // selection to 0.
        Program.Tap("SectionIconButton(Clone)");
        Assert.True(Cell(0, "Selected"));
        Program.Tap("LevelCell1Button");
        Program.Tap("LevelCell0Button");
        Program.Tap("StartMissionButton");

        // Start saves 0_0 as the selected level and logs the selection event. Because the tutorial
        // is not done, it opens the tutorial panel instead of the race.
        Assert.Equal("0_0", State.getCurrentlySelectedLevel());
        Assert.Contains("Tron_P_LevelSelected_1", Firebase.Analytics.FirebaseAnalytics.events);
        Assert.True(Active("TutorialPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LevelCellsLockedCantStartWonReplaysUnlockedPlays()
    {
        Program.Start();
        // With 0_0 won and 0_1 unlocked, the panel opens on cell 1, and cell 2 is locked.
        Singleton<GlobalGameManager>.Instance.levelFactory.setLevelIsWon("0_0", "true");
        Singleton<GlobalGameManager>.Instance.levelFactory.unlockThisLevel("0_1");
        Singleton<GlobalGameManager>.Instance.tutorialCompleted();
        Program.Tap("MainMenuPlayButton");
        Assert.True(Cell(1, "Selected") && !Cell(0, "Selected"));
        Assert.True(Cell(2, "Lock") && !Cell(1, "Lock") && !Cell(0, "Lock"));

        // A locked cell shows the unlock button and greys the start button. Start then does
        // nothing: the selection stays 0_0 and the scene stays MainMenu.
        Program.Tap("LevelCell2Button");
        Assert.True(Active("UnlockLevelButton"));
        Assert.Equal("Gray", Engine.Find("StartMissionButton").GetComponent<Image>().sprite.name);
        Program.Tap("StartMissionButton");
        // The unlock-level tap does not unlock 0_2 on its own.
        Program.Tap("UnlockLevelButton");
        Assert.Equal("0_0", State.getCurrentlySelectedLevel());
        Assert.False(Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey("0_2").getIfUnlocked());
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The unlock-all button unlocks nothing either. Calling UnlockAllLevels on the panel does,
        // and cell 4's lock hides at once.
        Program.Tap("UnlockAllLevelsButton");
        Assert.True(Cell(4, "Lock"));
        Engine.Find("SectionPanel").GetComponent<SectionPanelHandler>().UnlockAllLevels();
        Assert.True(!Cell(4, "Lock") && Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey("0_4").getIfUnlocked());

        // A won level reads REPLAY MISSION and, with the tutorial done, loads the race scene
        // directly and logs T_AS_1.
        Program.Tap("LevelCell0Button");
        Assert.Equal("REPLAY MISSION", Text("StartMissionText"));
        Program.Tap("StartMissionButton");
        Assert.Equal("0_0", State.getCurrentlySelectedLevel());
        Assert.Equal("GamePlay_Telterel_New 2", SceneManager.GetActiveScene().name);
        Assert.Contains("T_AS_1", Firebase.Analytics.FirebaseAnalytics.events);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ArenaCellsPlayUnlockedLevelsAndUnlockLockedOnesByAd()
    {
        Program.Start();
        Program.Tap("MainMenuArenaButton");
        Engine.Run(1);
        ArenaSelectionUICell[] cells = ArenaCells();
        // Five arena cells: the first level can be played, the second needs a video.
        Assert.Equal(5, cells.Length);
        Assert.True(cells[0].playNowBtn.activeSelf && !cells[0].videoUnlockBtn.activeSelf);
        Assert.True(cells[1].videoUnlockBtn.activeSelf && !cells[1].playNowBtn.activeSelf);

        // Closing the offer with Cross unlocks nothing.
        Press(cells[1].videoUnlockBtn);
        Program.Tap("Cross");
        Assert.False(Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey("0_1").getIfUnlocked());
        Press(cells[1].videoUnlockBtn);
        // A second press shows the Lucky Chance offer.
        Assert.Equal("Lucky Chance", Text("Title"));
        // The level unlocks when the video has been shown (the ad's event, a frame later).
        Object.FindObjectsOfType<Button>().First(b => b.name == "OK").onClick.Invoke();
        Assert.False(Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey("0_1").getIfUnlocked());
        Engine.Frame();
        Assert.True(Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey("0_1").getIfUnlocked());
        Assert.True(cells[1].playNowBtn.activeSelf && !cells[1].videoUnlockBtn.activeSelf);
        // The video is used up: with only an interstitial ready there is no offer.
        Press(cells[2].videoUnlockBtn);
        Assert.Equal("NETWORK ERROR", Text("Title"));
        // OK dismisses the error, and level 0_2 stays locked.
        Program.Tap("OK");
        Assert.False(Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey("0_2").getIfUnlocked());
        // Playing the newly unlocked 0_1 selects it; with the tutorial not done, it opens the
        // tutorial panel.
        Press(cells[1].playNowBtn);
        Assert.Equal("0_1", State.getCurrentlySelectedLevel());
        Assert.True(Active("TutorialPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopProductsGoToTheStoreAndDoubleOrNothingStartsAGift()
    {
        Program.Start();
        Program.Tap("MainMenuShopButton");
        // Each shop product only sends its store request, sku1 and sku5, and coins stay 500.
        Program.Tap("ShopCoins0Button");
        Program.Tap("ShopUnlockAllLevelsButton");
        Assert.Equal(new[] { "com.example.sku1", "com.example.sku5" }, IAPPlugin.requests);
        Assert.Equal(500, State.getCurrentCoins());
        // No thanks hides the shop panel.
        Program.Tap("ShopNoThanksButton");
        Assert.False(Active("ShopPanel"));

        Program.Tap("MainMenuShopButton");
        // Double or nothing swaps the shop for the gift canvas.
        Program.Tap("ShopDoubleOrNothingButton");
        Assert.True(Active("GiftCanvas") && !Active("ShopPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClaimedGiftGivesItsRewardByIndexAndCallsBackOnce()
    {
        Program.Start();
        List<bool> results = new List<bool>();
        // Lives, nitro and coins before the gifts, in the order that gift indexes 0, 1 and 2 pay
        // them.
        int[] before = { State.getCurrentLives(), State.getCurrentNitro(), State.getCurrentCoins() };
        for (int i = 0; i < 3; i++)
        {
            // Each gift gets results.Add as its callback. After 1.1 s the claim button can be
            // tapped, and 3.5 s more let the reward and the close finish before the next gift.
            Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(i, false, results.Add);
            Engine.Run(1.1f);
            Program.Tap("GiftClaimButton");
            Engine.Run(3.5f);
        }
        // Index 0 pays 2 lives, 1 pays 200 nitro and 2 pays 500 coins; each claim calls back true
        // exactly once.
        Assert.Equal(new[] { before[0] + 2, before[1] + 200, before[2] + 500 }, new[] { State.getCurrentLives(), State.getCurrentNitro(), State.getCurrentCoins() });
        Assert.Equal(new[] { true, true, true }, results);
        Assert.False(Active("GiftCanvas"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClosedGiftGivesNothingAndCallsBackOnceWithFalse()
    {
        Program.Start();
        List<bool> results = new List<bool>();
        // Closing gift 2 instead of claiming it pays nothing: coins stay 500 and the callback runs
        // once, with false.
        Singleton<GlobalGiftManager>.Instance.initGiftSystemAndGiveGift(2, false, results.Add);
        Engine.Run(1.1f);
        Program.Tap("GiftCloseButton");
        Engine.Run(4);
        Assert.Equal(new[] { false }, results);
        Assert.Equal(500, State.getCurrentCoins());
        Assert.False(Active("GiftCanvas"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsAreKeptAndTheSourcesFollow()
    {
        string folder = Program.Start();
        Program.Tap("MainMenuSettingsButton");
        // The slider and toggle are set on the controls directly, then the panel is closed before
        // the restart on the same folder.
        Engine.Find("MusicSlider").GetComponent<Slider>().value = 0.3f;
        Engine.Find("SfxToggle").GetComponent<Toggle>().isOn = false;
        Program.Tap("SettingsCloseButton");

        Program.Start(folder);
        Program.Tap("MainMenuSettingsButton");
        // After the restart the controls show 0.3 and off, and music stays on. The sources follow:
        // background volume 0.3, effects muted, music not muted.
        Assert.Equal(0.3f, Engine.Find("MusicSlider").GetComponent<Slider>().value);
        Assert.False(Engine.Find("SfxToggle").GetComponent<Toggle>().isOn);
        Assert.True(Engine.Find("MusicToggle").GetComponent<Toggle>().isOn);
        Assert.Equal(0.3f, Singleton<SoundManager>.Instance.bgSource.volume);
        Assert.True(Singleton<SoundManager>.Instance.sfxSource.mute && !Singleton<SoundManager>.Instance.bgSource.mute);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialVideoPlaysBothClipsAndSkipLoadsTheRace()
    {
        Program.Start();
        Program.Tap("MainMenuPlayButton");
        Program.Tap("StartMissionButton");
        // Clip 1 is playing at 1.6 s; 12 s later clip 2 is playing.
        VideoPlayerState(1.6f, "TutorialClip1");
        VideoPlayerState(12, "TutorialClip2");
        // Tips show during clip 2. Skip loads the race scene with the HUD panel hidden.
        Assert.True(Active("TipsPanel"));
        Program.Tap("TutorialSkipButton");
        Engine.Run(0.5f);
        Assert.Equal("GamePlay_Telterel_New 2", SceneManager.GetActiveScene().name);
        Assert.False(Engine.Find("HudPanel").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Runs the given seconds more, then requires TutorialVideo to be playing the named clip. Calls
    /// add up, since each starts where the previous one ended.
    /// </summary>
    static void VideoPlayerState(float seconds, string clip)
    {
        Engine.Run(seconds);
        UnityEngine.Video.VideoPlayer player = Engine.Find("TutorialVideo").GetComponent<UnityEngine.Video.VideoPlayer>();
        Assert.True(player.isPlaying);
        Assert.Equal(clip, player.clip.name);
    }
}
