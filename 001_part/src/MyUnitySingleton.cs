/*
 * Keeps one GameObject across scene loads: the first Awake claims the static slot, and any later
 * copy removes itself.
 */
using UnityEngine;

[System.Serializable]
public class MyUnitySingleton : MonoBehaviour
{
    [System.NonSerialized]
    private static MyUnitySingleton instance;

    public static MyUnitySingleton GetInstance()
    {
        return instance;
    }

    public virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            // Destroys the whole duplicate GameObject, not just this component.
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
