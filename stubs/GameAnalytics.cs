// Stand-in for the GameAnalytics SDK: it keeps one readable line per event in `events` and logs it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static readonly List<string> events = new List<string>();
        public static bool initialized;

        /// <summary>
        /// Only sets the flag here; the GameAnalytics SDK's Initialize also starts a session from
        /// the game's settings.
        /// </summary>
        public static void Initialize() => initialized = true;

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Record("progression " + progressionStatus + " " + progression01);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02) =>
            Record("progression " + progressionStatus + " " + progression01 + " " + progression02);

        public static void NewDesignEvent(string eventName) => Record("design " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) =>
            Record("design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));

        static void Record(string line)
        {
            events.Add(line);
            Debug.Log("GameAnalytics: " + line);
        }
    }
}
