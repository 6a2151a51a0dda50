/*
 * Keeps one hidden, persistent GameObject that hosts singleton components, and creates it along
 * with its own CALVAVEXWrappersCore component the first time any component is requested.
 */
using UnityEngine;

public class CALVAVEXWrappersCore : MonoBehaviour
{
    [HideInInspector]
    public static CALVAVEXWrappersCore Instance;
    [HideInInspector]
    public static GameObject container;

    public static LogLevel LogLevel = LogLevel.All;

    /// <summary>
    /// The container is built lazily on the first call, and later calls reuse it. Each component
    /// type T is added at most once, so repeated calls for the same T return the same instance.
    /// </summary>
    public static T CreateComponentInstance<T>() where T : MonoBehaviour
    {
        if (container == null)
        {
            container = new GameObject("CALVAVEXWrappersCore");
            DontDestroyOnLoad(container);
            // HideAndDontSave keeps the container out of the hierarchy and out of saved scenes,
            // while DontDestroyOnLoad keeps it alive across scene loads.
            container.hideFlags = HideFlags.HideAndDontSave;
            Instance = container.AddComponent<CALVAVEXWrappersCore>();
        }

        T ret = container.GetComponent<T>();
        if (ret == null)
        {
            ret = container.AddComponent<T>();
        }
        return ret;
    }
}
