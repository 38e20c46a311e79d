using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Location service. On Android the Java side is asked through AndroidInterface and answers in
/// onLocationReceive; elsewhere there is no location, so StartLocation calls back at once with
/// Error set.
/// </summary>
public static class LBS
{
    public static bool Error;
    public static string Province = string.Empty;
    public static string City = string.Empty;

    private static Action onDone;

    public static void StartLocation(Action onDone)
    {
        LBS.onDone = onDone;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInterface.Instance.StartLocation();
            return;
        }
        Error = true;
        onDone();
    }

    /// <summary>
    /// The Java side's answer: {"province":…,"city":…}. Anything else is a failed location.
    /// </summary>
    public static void onLocationReceive(string json)
    {
        Hashtable data = MiniJSON.jsonDecode(json) as Hashtable;
        Error = data == null || data["province"] == null || data["city"] == null;
        if (!Error)
        {
            Province = data["province"].ToString();
            City = data["city"].ToString();
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
