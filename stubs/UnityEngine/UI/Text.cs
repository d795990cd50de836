// Stand-in for UnityEngine.UI.Text (Unity engine): a label; keeps its text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        /// <summary>The label's text; null is kept as "".</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
