/*
 * Base for two-state settings toggles. The isToggleOn setter keeps the on and off containers in
 * sync with the state. The shown subclasses override OnToggleTap and call the base first, so the
 * state is already flipped when they act on it.
 */
using UnityEngine;

public abstract class ToggleController : MonoBehaviour
{
    #region Inspector Settings

    [SerializeField]
    protected GameObject onElementsContainer;

    [SerializeField]
    protected GameObject offElementsContainer;

    #endregion

    #region Local variables

    protected bool isToggleOn
    {
        get
        {
            return _isToggleOn;
        }
        set
        {
            _isToggleOn = value;

            onElementsContainer.SetActive(_isToggleOn);
            offElementsContainer.SetActive(!_isToggleOn);
        }
    }

    private bool _isToggleOn = false;

    #endregion

    public virtual void OnToggleTap()
    {
        isToggleOn = !isToggleOn;
    }
}
