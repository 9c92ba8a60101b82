using UnityEngine;

/// <summary>
/// One shared instance per type. Instance is found on first use, an active one first, else an
/// inactive one, so it is valid before the target's own Awake; subclasses keep their own Awake,
/// OnEnable and Start.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>() ?? FindObjectOfType<T>(true);
            return instance;
        }
    }

    private AudioSource myAudio;
    /// <summary>
    /// The AudioSource on the same object, used for one-shot effects.
    /// </summary>
    public AudioSource audio
    {
        get
        {
            if (myAudio == null)
                myAudio = GetComponent<AudioSource>();
            return myAudio;
        }
    }

    public virtual void OnApplicationQuit()
    {
    }
}
