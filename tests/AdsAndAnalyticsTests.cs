/*
 * Drives the game through Program and Engine (start, tap named buttons, step frames or seconds)
 * and checks what the ad and analytics services recorded. Counters such as nativeAdShown and
 * nativeAdGuiFrames keep counting across steps, so each check reads them before an action and
 * expects an exact increase after it. One test follows an ad from the main menu through the arena
 * panel, the RemoveAds preference and a race back to the menu; the others compare the exact
 * strings reaching GameAnalytics and Firebase, the rounding RoundOff applies, and what is dropped
 * before init.
 */
using System;
using System.IO;
using Firebase.Analytics;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Native ads and analytics, then the rules they rest on.</summary>
public class AdsAndAnalyticsTests
{
    [Fact]
    public void NativeAdsShowAfterTheSdkEventsInTheMainMenuAndTheArenaPanel()
    {
        Program.Start();
        ConsoliAds ads = ConsoliAds.Instance;
        Assert.Equal(AdNetworkName.AdmobNative, ads.configuredNativeAds[0]);
        int frames = ads.nativeAdGuiFrames;
        Engine.Frame();
        Assert.Equal(frames + 1, ads.nativeAdGuiFrames);

        // The arena panel's Facebook ad is configured and shown on enable; its labels and dimmed background wait for
        // the load event on the next frame.
        int shown = ads.nativeAdShown;
        Engine.Find("MainMenuArenaButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(AdNetworkName.FacebookNative, ads.configuredNativeAds[0]);
        Assert.Equal(shown + 1, ads.nativeAdShown);
        Assert.False(Engine.Find("AdSponsored").activeSelf);
        Engine.Frame();
        Assert.True(Engine.Find("AdSponsored").activeSelf);
        Assert.True(Engine.Find("AdCallToActionButton").activeSelf);
        Assert.Equal(new Color(1, 1, 1, 0.5f), Engine.Find("AdBackground").GetComponent<Image>().color);
        // The configured Facebook ad is forwarded its GUI events each frame.
        frames = ads.nativeAdGuiFrames;
        Engine.Frame();
        Assert.Equal(frames + 1, ads.nativeAdGuiFrames);

        // Closing the panel destroys the ad; with ads removed, reopening shows none.
        Program.Tap("HudBackButton");
        Assert.Empty(ads.configuredNativeAds);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Program.Tap("MainMenuArenaButton");
        Assert.Empty(ads.configuredNativeAds);
        // Still the first opening's count plus one: the second opening, with ads removed, showed
        // nothing.
        Assert.Equal(shown + 1, ads.nativeAdShown);

        // After a race and back, only the new main menu's ad handles the SDK's start.
        PlayerPrefs.SetInt("RemoveAds", 0);
        Program.Tap("HudBackButton");
        Singleton<GlobalGameManager>.Instance.tutorialCompleted();
        Program.Tap("MainMenuPlayButton");
        Program.Tap("StartMissionButton");
        Assert.True(Engine.RunUntil(() => PlayerSpawnManager.instance && PlayerSpawnManager.instance.player, 5));
        Program.Tap("PauseButton");
        shown = ads.nativeAdShown;
        Program.Tap("PauseHomeButton");
        Engine.Run(1);
        Assert.Equal(AdNetworkName.AdmobNative, ads.configuredNativeAds[0]);
        // Exactly one more show after the return; a leftover handler from the earlier menu
        // answering the same start would make it two.
        Assert.Equal(shown + 1, ads.nativeAdShown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnalyticsEventsReachTheServicesWithTheNamesAndValuesTheCodeBuilds()
    {
        Program.Start();
        Assert.True(GameAnalytics.initialized);
        Program.Tap("MainMenuShopButton");
        Assert.Contains("T_UI_Store_Pressed", FirebaseAnalytics.events);

        // Cleared first, so the list below must match these six calls exactly and in order.
        GameAnalytics.events.Clear();
        LanletraAnalyticsManager.reportLevelStart(3);
        LanletraAnalyticsManager.reportLevelComplete(3, 47);
        LanletraAnalyticsManager.reportLevelFail(3, 25);
        LanletraAnalyticsManager.reportTimeAsRobot(53.9f);
        LanletraAnalyticsManager.reportTimeAsPlane(29.5f);
        LanletraAnalyticsManager.hudButtonPressed("Pause");
        // Completion at 47 reports 50 and failure at 25 reports 20, as RoundOff gives below; the
        // pause button arrives as a design event carrying only its name.
        Assert.Equal(new[] { "progression Start 3", "progression Complete 3 50", "progression Fail 3 20", "design Time As Robot 60", "design Time As Car 20", "design Pause" }, GameAnalytics.events);

        FirebaseAnalytics.events.Clear();
        LanletraAnalyticsManager.reportGeneralEvent("T_Shop", "item", "coins");
        LanletraAnalyticsManager.reportGeneralEvent("T_Shop", "price", 1.5f);
        LanletraAnalyticsManager.reportGeneralEvent("T_Shop", "count", 2);
        // Each value follows its key and an equals sign, the float written as 1.5 and the int as
        // 2.
        Assert.Equal(new[] { "T_Shop item=coins", "T_Shop price=1.5", "T_Shop count=2" }, FirebaseAnalytics.events);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RoundOffRoundsToTheNearestMultipleWithHalvesToEven()
    {
        // The expectations match dividing by the multiple (10 unless a second argument is given),
        // rounding halves to even and multiplying back: 25 gives 2.5, so 2 and 20, while 35 gives
        // 3.5, so 4 and 40; -14 gives -1.4, so -10.
        Assert.Equal(50, LanletraAnalyticsManager.RoundOff(47));
        Assert.Equal(40, LanletraAnalyticsManager.RoundOff(44));
        Assert.Equal(20, LanletraAnalyticsManager.RoundOff(25));
        Assert.Equal(40, LanletraAnalyticsManager.RoundOff(35));
        Assert.Equal(-10, LanletraAnalyticsManager.RoundOff(-14));
        // With a multiple of 20: 10 / 20 = 0.5 goes to the even 0, and 30 / 20 = 1.5 goes to 2,
        // giving 40.
        Assert.Equal(0, LanletraAnalyticsManager.RoundOff(10, 20));
        Assert.Equal(40, LanletraAnalyticsManager.RoundOff(30, 20));
    }

    [Fact]
    public void GeneralEventsBeforeTheServiceIsReadyAreDropped()
    {
        // A fresh world in a folder made unique by a new GUID, set up without Program.Start.
        Engine.Reset(Path.Combine(Path.GetTempPath(), "bike-arena-" + Guid.NewGuid().ToString("N")));
        LanletraAnalyticsManager.isFirebaseReady = false;
        LanletraAnalyticsManager.reportGeneralEvent("T_Early");
        LanletraAnalyticsManager.reportGeneralEvent("T_Early", "count", 1);
        Assert.Empty(FirebaseAnalytics.events);

        // init is what lets the later event through; the two early ones are not sent afterwards
        // either, since the list then holds only T_Late.
        LanletraAnalyticsManager.init();
        LanletraAnalyticsManager.reportGeneralEvent("T_Late");
        Assert.Equal(new[] { "T_Late" }, FirebaseAnalytics.events);
    }
}
