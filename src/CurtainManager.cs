/*
 * Owns the single curtain instance. The controller property loads the UI/Curtain prefab from
 * Resources on first access, parents it under this manager and caches its CurtainController. Show
 * and Hide only forward to that controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurtainManager : Singleton<CurtainManager>
{
    public enum CurtainStatus
    {
        SHOWN,
        HIDDEN,
        TRANSITIONING_SHOW,
        TRANSITIONING_HIDE
    }

    CurtainController _controller;

    public CurtainController controller
    {
        get
        {
            if (_controller == null)
            {
                GameObject prefab = Resources.Load("UI/Curtain", typeof(GameObject)) as GameObject;
                GameObject curtain = GameObject.Instantiate(prefab);
                curtain.transform.SetParent(this.transform);
                _controller = curtain.GetComponent<CurtainController>();
            }
            return _controller;
        }
    }

    public CurtainStatus curtainStatus
    {
        get
        {
            // Reading controller creates the curtain if it is missing, so HIDDEN is returned only
            // when the prefab carries no CurtainController.
            if (controller != null)
                return controller.status;
            return CurtainStatus.HIDDEN;
        }
    }

    public void Show(bool showloadingMessage)
    {
        controller.ShowLoadingCurtain(showloadingMessage);
    }

    public void Hide()
    {
        controller.HideLoadingCurtain();
    }
}
