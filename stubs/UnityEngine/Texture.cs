// Stand-in for UnityEngine.Texture (Unity engine): an image's size. The art is not here: a blank texture is
// 2 x 2 pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal const int BlankSize = 2;

        internal int m_Width = BlankSize;
        internal int m_Height = BlankSize;

        public Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }
}
