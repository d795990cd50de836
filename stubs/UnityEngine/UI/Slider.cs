// Stand-in for UnityEngine.UI.Slider (Unity engine): a value between 0 and maxValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;
        private RectTransform m_FillRect;

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        /// <summary>Clamped between 0 and maxValue.</summary>
        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>The fill area. On a placeholder object without one, a blank child ("Fill"), as the missing
        /// scene would have wired.</summary>
        public RectTransform fillRect
        {
            get
            {
                if (m_FillRect == null)
                {
                    m_FillRect = PlaceholderReferences.BlankChild<RectTransform>(this, "Fill");
                }
                return m_FillRect;
            }
            set { m_FillRect = value; }
        }

        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, Mathf.Min(0f, m_MaxValue), Mathf.Max(0f, m_MaxValue));
        }
    }
}
