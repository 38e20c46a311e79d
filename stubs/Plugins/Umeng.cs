// Stand-in for the Umeng analytics SDK for Unity (namespace Umeng): it sends nothing, and writes each event it is
// given to the log.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Each call only writes a Unity log line, where Umeng's SDK would report to its service;
    /// SetLogEnabled ignores its value, so the lines appear either way.
    /// </summary>
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng start " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value) { }

        public static void Event(string eventId)
        {
            Debug.Log("Umeng event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Debug.Log("Umeng event " + eventId + " " + label);
        }
    }

    public class GA : Analytics
    {
        public static void SetUserLevel(int level)
        {
            Debug.Log("Umeng user level " + level);
        }

        public static void StartLevel(string level)
        {
            Debug.Log("Umeng start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng finish level " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("Umeng fail level " + level);
        }

        public static void Buy(string item, int amount, double price)
        {
            Debug.Log("Umeng buy " + item + " x" + amount + " at " + price);
        }

        public static void Use(string item, int amount, double price)
        {
            Debug.Log("Umeng use " + item + " x" + amount + " at " + price);
        }
    }
}
