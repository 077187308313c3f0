/*
 * Sends game events to two analytics services. Level progression, play-mode times, button presses
 * and rate and revive pop-up events go to GameAnalytics. Named general events go to Firebase
 * Analytics. init must run first: it starts GameAnalytics and checks Firebase's dependencies in
 * the background. Times are rounded into coarse buckets by RoundOff before they are sent.
 */
using System.Threading.Tasks;
using UnityEngine;
using GameAnalyticsSDK;
using Firebase.Analytics;


public static class LanletraAnalyticsManager
{
    public static void reportLevelComplete(int levelNo, int timeTaken)
    {
        // The rounded time is sent as a second progression string, not a number; for example 47 s
        // is sent as "50".
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelNo.ToString(), RoundOff(timeTaken).ToString());
    }


    public static void reportLevelFail(int levelNo, int timeTaken)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, levelNo.ToString(), RoundOff(timeTaken).ToString());
    }
    #region LevelConnection
    public static void reportLevelStart(int levelNo)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, levelNo.ToString());
    }
    #endregion

    /// <summary>
    /// Set by init once Firebase's dependencies are available. While false, every reportGeneralEvent
    /// call is dropped, not queued.
    /// </summary>
    public static bool isFirebaseReady = false;

    public static void init()
    {
        GameAnalytics.Initialize();
        // isFirebaseReady is set only when the check returns Available; any other status keeps
        // Firebase events dropped.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => isFirebaseReady = task.Result == Firebase.DependencyStatus.Available, TaskContinuationOptions.ExecuteSynchronously);
    }

#region TimeSpentOnDifferentGameModes
    public static void reportTimeAsRobot(float time)
    {
        // The cast drops the fraction first, then the value is rounded to the nearest 20. For
        // example 47.9 becomes 47, 47 / 20 = 2.35 rounds to 2, and 40 is sent.
        time = RoundOff((int)time, 20);
        GameAnalytics.NewDesignEvent("Time As Robot",time);
    }

    public static void reportTimeAsPlane(float time)
    {
        time = RoundOff((int)time, 20);
        GameAnalytics.NewDesignEvent("Time As Car", time);
    }
    #endregion

#region ButtonPressed
    public static void hudButtonPressed(string buttonName)
    {
        // This logs in every build, unlike DebugUtility.DebugLog.
        Debug.Log(buttonName + "Press Reported");
        GameAnalytics.NewDesignEvent(buttonName);
    }

    public static void ratePopUpShown()
    {
        GameAnalytics.NewDesignEvent("Rate Pop Shown");
    }

    public static void ratePopLaterClicked()
    {
        GameAnalytics.NewDesignEvent("Rate Later Clicked");
    }
    public static void ratePopRateUsClicked()
    {
        GameAnalytics.NewDesignEvent("Rate Now Clicked");
    }
#endregion


#region ReviveUsage
    public static void healthFinishedReviveShown()
    {
        GameAnalytics.NewDesignEvent("Revive Pop Shown");
    }

    public static void reviveUsedFromPop()
    {
        GameAnalytics.NewDesignEvent("Revive Pop Revive Clicked");
    }

    public static void reviveUsedFromFail()
    {
        GameAnalytics.NewDesignEvent("Level Fail Revive Clicked");
    }

    #endregion

#region GeneralEventReport
    /// <summary>
    /// Each overload checks the same flag, so events sent before the dependency check finishes are
    /// lost.
    /// </summary>
    public static void reportGeneralEvent(string generalEventString)
    {
        if (isFirebaseReady)
            FirebaseAnalytics.LogEvent(generalEventString);
    }


    public static void reportGeneralEvent(string generalEventString,string ParameterName,string Parameter)
    {
        if (isFirebaseReady)
            FirebaseAnalytics.LogEvent(generalEventString, ParameterName, Parameter);
    }

    public static void reportGeneralEvent(string generalEventString, string ParameterName, float Parameter)
    {
        if (isFirebaseReady)
            FirebaseAnalytics.LogEvent(generalEventString, ParameterName, Parameter);
    }

    public static void reportGeneralEvent(string generalEventString, string ParameterName, int Parameter)
    {
        if (isFirebaseReady)
            FirebaseAnalytics.LogEvent(generalEventString, ParameterName, Parameter);
    }
    #endregion

    /// <summary>
    /// Mathf.Round sends halves to the even integer. With roundTo 10, 25 gives 2.5, which becomes
    /// 2, so the result is 20. 35 gives 3.5, which becomes 4, so the result is 40.
    /// </summary>
    public static int RoundOff(int value, int roundTo = 10) { return ((int)Mathf.Round(value/(float)roundTo)) * roundTo; }

}
