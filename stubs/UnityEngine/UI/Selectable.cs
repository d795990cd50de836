// Stand-in for UnityEngine.UI.Selectable (Unity engine): the base of the UI controls, with the interactable
// switch and the image that shows the control's state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>The target graphic as an Image. On a placeholder object without one, the object's own
        /// (blank) Image, as the missing scene would have wired.</summary>
        public Image image
        {
            get
            {
                if (m_TargetGraphic == null && gameObject != null && gameObject.isPlaceholder)
                {
                    m_TargetGraphic = GetComponent<Image>();
                }
                return m_TargetGraphic as Image;
            }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }
}
