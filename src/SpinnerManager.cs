/*
 * Singleton that loads the spinner prefab from Resources on first access to controller. It parents
 * the instance under itself and forwards Show and Hide to it.
 */
using UnityEngine;

public class SpinnerManager : Singleton<SpinnerManager>
{
    private SpinnerController _controller;

    public SpinnerController controller
    {
        get
        {
            // Also reloads if the controller was destroyed, because Unity's null check reports
            // destroyed objects as null.
            if (_controller == null)
            {
                var asset = Resources.Load("UI/Spinner", typeof(GameObject)) as GameObject;

                var obj = Instantiate(asset);

                obj.transform.SetParent(transform);

                _controller = obj.GetComponent<SpinnerController >();
            }

            return _controller;
        }
    }

	public void Show()
    {
        controller.ShowSpinner();
    }

    public void Hide()
    {
        controller.HideSpinner();
    }
}
