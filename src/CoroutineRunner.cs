using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for the classes that are no MonoBehaviour, on one object of its own that is
/// kept across scene loads.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    private static CoroutineRunner instance;

    // The one run-generation coroutine (ClassicGenerator, PassGenerator).
    private static Coroutine gameRunner;

    private static CoroutineRunner Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("CoroutineRunner");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<CoroutineRunner>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Runs the action after delay seconds of scaled time.
    /// </summary>
    public static void DelayRun(Action action, float delay)
    {
        Instance.StartCoroutine(Delay(action, new WaitForSeconds(delay)));
    }

    /// <summary>
    /// Runs the action after delay seconds of unscaled time.
    /// </summary>
    public static void DelayRunUnreal(Action action, float delay)
    {
        Instance.StartCoroutine(Delay(action, new WaitForSecondsRealtime(delay)));
    }

    static IEnumerator Delay(Action action, object wait)
    {
        yield return wait;
        action();
    }

    public static Coroutine StartCoroutineRunner(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    public static void StopRunner(Coroutine coroutine)
    {
        if (coroutine != null)
        {
            Instance.StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Starting a run's generator stops the one before it.
    /// </summary>
    public static void StartGameRunner(IEnumerator routine)
    {
        StopGameRunner();
        gameRunner = Instance.StartCoroutine(routine);
    }

    public static void StopGameRunner()
    {
        if (gameRunner != null)
        {
            Instance.StopCoroutine(gameRunner);
            gameRunner = null;
        }
    }
}
