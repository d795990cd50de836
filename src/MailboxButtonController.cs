/*
 * Per-button state for the mailbox bar: isActive records whether the bar has stacked it, container
 * is the parent for loaded icon prefabs, and iconImage caches the object's Image lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailboxButtonController : MonoBehaviour
{
    public Transform buttonTransform;
    public GameObject prefabContainer;

    private bool _isActive;
    public GameObject container
    {
        get
        {
            // Falls back to the button's own object when no separate container is assigned.
            if (prefabContainer != null)
            {
                return prefabContainer;
            }

            return this.gameObject;
        }
    }
    public bool isActive { get { return _isActive; } private set { _isActive = value; } }

    private Image _iconImage;
    public Image iconImage
    {
        get
        {
            if (_iconImage == null)
            {
                _iconImage = GetComponent<Image>();
            }

            return _iconImage;
        }
    }

    public void ShowMailbox()
    {
        if (isActive)
            return;

        isActive = true;
    }

    public void HideMailbox()
    {
        if (!isActive)
            return;
        isActive = false;
    }
}
