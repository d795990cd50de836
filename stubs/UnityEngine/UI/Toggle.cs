// Stand-in for UnityEngine.UI.Toggle (Unity engine): an on/off control; setting isOn to a new value calls
// the onValueChanged listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn = true;
        private Graphic m_Graphic;
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>The checkmark graphic. On a placeholder object without one, a blank Image on a child
        /// ("Checkmark"), as the missing scene would have wired.</summary>
        public Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                {
                    m_Graphic = PlaceholderReferences.BlankChild<Image>(this, "Checkmark");
                }
                return m_Graphic;
            }
            set { m_Graphic = value; }
        }
    }
}
