// Stand-ins for the Adjust SDK (com.adjust.sdk) and Firebase Analytics (Firebase.Analytics):
// each records the events it is given, in order, and logs them.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
        public readonly string eventToken;
    }

    public static class Adjust
    {
        public static readonly List<string> tracked = new List<string>();
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            tracked.Add(adjustEvent.eventToken);
            Debug.Log("Adjust event: " + adjustEvent.eventToken);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<(string name, string parameter, object value)> logged = new List<(string, string, object)>();
        public static void LogEvent(string name, string parameter, int value)
        {
            logged.Add((name, parameter, value));
            Debug.Log("Firebase event: " + name + " " + parameter + "=" + value);
        }
    }
}
