// Stand-in for UnityEngine.Camera (Unity engine): holds the settings the game sets; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        // Unity's default background of a new camera.
        private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        /// <summary>Where on the screen the camera draws, in viewport units (0..1).</summary>
        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public float depth { get; set; }

        public Color backgroundColor
        {
            get { return m_BackgroundColor; }
            set { m_BackgroundColor = value; }
        }
    }
}
