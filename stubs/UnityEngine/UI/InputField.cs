// Stand-in for UnityEngine.UI.InputField (Unity engine): a text entry; keeps its text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = "";

        /// <summary>The entered text; null is kept as "".</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
