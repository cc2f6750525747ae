// Stand-in for Firebase Analytics (game server): events, user properties and settings are taken and dropped.
using System;

namespace Firebase.Analytics
{
    public class Parameter
    {

        /// <summary>
        /// Name and value are dropped, unlike Firebase, whose Parameter keeps them for the logged
        /// event.
        /// </summary>
        public Parameter(string parameterName, string parameterValue) { }
        public Parameter(string parameterName, long parameterValue) { }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        public static void LogEvent(string name) { }
        public static void LogEvent(string name, string parameterName, string parameterValue) { }
        public static void LogEvent(string name, string parameterName, long parameterValue) { }
        public static void LogEvent(string name, params Parameter[] parameters) { }
        public static void SetUserProperty(string name, string property) { }
        public static void SetUserId(string userId) { }
        public static void SetCurrentScreen(string screenName, string screenClass) { }
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void SetMinimumSessionDuration(TimeSpan timeSpan) { }
        public static void SetSessionTimeoutDuration(TimeSpan timeSpan) { }
    }
}
