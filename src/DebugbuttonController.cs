/*
 * Keeps its game object hidden unless AppConfig.LCDSandbox is set, checking on Awake and again on
 * every enable.
 */
using UnityEngine;


public class DebugbuttonController : MonoBehaviour {

    void Awake()
    {
        if (!AppConfig.LCDSandbox)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    void OnEnable()
    {
        if (!AppConfig.LCDSandbox)
        {
            gameObject.SetActive(false);
            return;
        }
    }
}
