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
            // The flag is shared per T and set by any instance's OnDestroy. After one instance is
            // destroyed, Instance returns null for the rest of the run.
            if(applicationIsQuitting)
            {
                return null;    
            }
            lock(_lock)
            {
                if(_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof(T));

                    // When duplicates exist, the first one found is returned and none is created.
                    if(FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if(_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name="(singleton) " + typeof(T).ToString();
                        // Only instances created here are kept across scene loads.
                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }
    }

    public void OnDestroy()
    {
        applicationIsQuitting=true;
    }
}
