/*
 * Destroys its game object once timeForSelfDestructSeconds have passed, timed by the
 * MiniGameRealTime singleton's Wait coroutine, and then notifies onDestroyEvent subscribers.
 */
using System.Collections;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float timeForSelfDestructSeconds = 1.0f;

    public delegate void OndestroyEventHandler();
    public event OndestroyEventHandler onDestroyEvent;

    public IEnumerator Start()
    {
        yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(timeForSelfDestructSeconds));
        Destroy(gameObject);
    }

    /// <summary>
    /// Fires for any destruction of the object, not only the timed one.
    /// </summary>
    private void OnDestroy()
    {
        if (onDestroyEvent != null)
        {
            onDestroyEvent();
        }
    }
}
