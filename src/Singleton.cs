/*
 * Gives each MonoBehaviour type T one shared instance. Instance returns an existing scene object
 * of T, or, when none exists, creates a named GameObject carrying T that survives scene loads.
 */
using UnityEngine;
using DG.Tweening;

public class Singleton<T> : MonoBehaviour where T: MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get{
            // The flag is shared per T and set when the application quits. From then on,
            // Instance returns null.
            if(applicationIsQuitting)
            {
                return null;    
            }
            lock(_lock)
            {
                if(_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof(T));

                    // When the scene holds several objects of T, the first one found is returned
                    // and nothing is created.
                    if(FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if(_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name="(singleton) " + typeof(T).ToString();
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }
    }

    public void OnDestroy()
    {
        // Only the current instance clears the reference, so destroying a duplicate leaves it
        // intact.
        if(_instance == this)
        {
            _instance = null;
        }
    }

    private void OnApplicationQuit()
    {
        applicationIsQuitting=true;
    }
}
