/*
 * Creates the EventSystem lazily from the Utilities/EventInputSystem prefab, under this singleton,
 * the first time eis is read, and caches it along with its StandAloneInputModuleV2.
 * DisableEventSystem and EnableEventSystem use the cached field directly, so eis must already have
 * been read through InitInputSystem or EventSystemIsEnabled. SetInputActionsPerSecond does nothing
 * until then.
 */
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventInputSystem : Singleton<EventInputSystem>
{
    StandAloneInputModuleV2 _stdInputModule;
    EventSystem _controller;

    public EventSystem eis{
        get
        {
            // Unity's == null is also true for a destroyed object, so a destroyed instance is
            // rebuilt on the next read.
            if (_controller == null)
            {
                GameObject prefab = Resources.Load("Utilities/EventInputSystem", typeof(GameObject)) as GameObject;
                GameObject parent = GameObject.Instantiate(prefab);
                parent.transform.SetParent(base.transform);
                _controller = parent.GetComponent<EventSystem>();
                _stdInputModule = parent.GetComponent<StandAloneInputModuleV2>();
            }
            return _controller;
        }
    }

    public void SetInputActionsPerSecond(int aps)
    {
        if (_stdInputModule != null)
        {
            _stdInputModule.inputActionsPerSecond = aps;
            _stdInputModule.reloadInputActionsPerSecondRate();
        }
    }

    /// <summary>
    /// creates the EventSystem if needed and logs an error when it is missing
    /// </summary>
    public void InitInputSystem()
    {
        if (eis == null)
        {
            Log.Error("Error on EventInputSystem:EnableInputSystem!");
        }
    }
    public void DisableEventSystem()
    {
        _controller.enabled = false;
        Log.Debug("DisableEventSystem called");
    }

    public void EnableEventSystem()
    {
        _controller.enabled = true;
        Log.Debug("EnableEventSystem called");
    }

    public bool EventSystemIsEnabled()
    {
        return eis.enabled;
    }
}
