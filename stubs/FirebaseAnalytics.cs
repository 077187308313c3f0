// Stand-in for Firebase: the dependency check (always available) and Analytics, which keeps one readable line
// per event in `events` and logs it.
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        // Already completed with Available.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> events = new List<string>();

        /// <summary>
        /// Nothing is sent to Firebase here, unlike the real LogEvent, which queues the event for
        /// upload to Google Analytics.
        /// </summary>
        public static void LogEvent(string name) => Record(name);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Record(name + " " + parameterName + "=" + parameterValue);

        public static void LogEvent(string name, string parameterName, double parameterValue) =>
            Record(name + " " + parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture));

        public static void LogEvent(string name, string parameterName, int parameterValue) =>
            Record(name + " " + parameterName + "=" + parameterValue);

        static void Record(string line)
        {
            events.Add(line);
            Debug.Log("Firebase: " + line);
        }
    }
}
