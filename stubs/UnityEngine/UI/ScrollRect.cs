// Stand-in for UnityEngine.UI.ScrollRect (Unity engine): a scroll view. It keeps its settings and normalized
// positions (0..1, not clamped, as Unity's setters), and a drag moves the content by the pointer's travel
// along the allowed axes. No layout or inertia is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private RectTransform m_Content;
        private bool m_Horizontal = true;
        private bool m_Vertical = true;
        private float m_Elasticity = 0.1f;
        private float m_HorizontalNormalizedPosition;
        private float m_VerticalNormalizedPosition;

        private bool m_Dragging;
        private Vector2 m_PointerStartPosition;
        private Vector3 m_ContentStartPosition;

        /// <summary>The scrolled content. On a placeholder object without one, a blank child ("Content"), as
        /// the missing scene would have wired.</summary>
        public RectTransform content
        {
            get
            {
                if (m_Content == null)
                {
                    m_Content = PlaceholderReferences.BlankChild<RectTransform>(this, "Content");
                }
                return m_Content;
            }
            set { m_Content = value; }
        }

        /// <summary>The visible area: this object's own rect (the missing scenes set no separate viewport).</summary>
        protected RectTransform viewRect
        {
            get { return transform as RectTransform; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public float elasticity
        {
            get { return m_Elasticity; }
            set { m_Elasticity = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; }
        }

        /// <summary>Stops the scrolling's inertia; there is none here, so nothing moves on after a drag.</summary>
        public void StopMovement()
        {
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || eventData == null)
            {
                return;
            }
            m_PointerStartPosition = eventData.position;
            RectTransform c = content;
            m_ContentStartPosition = c != null ? c.localPosition : Vector3.zero;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || eventData == null)
            {
                return;
            }
            RectTransform c = content;
            if (c == null)
            {
                return;
            }
            Vector2 travel = eventData.position - m_PointerStartPosition;
            Vector3 position = m_ContentStartPosition;
            if (m_Horizontal)
            {
                position.x += travel.x;
            }
            if (m_Vertical)
            {
                position.y += travel.y;
            }
            c.localPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }
    }
}
