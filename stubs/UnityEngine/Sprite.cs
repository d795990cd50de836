// Stand-in for UnityEngine.Sprite (Unity engine): a rectangle of a texture to show.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;

        /// <summary>A blank placeholder sprite, over a blank texture.</summary>
        public Sprite()
        {
        }

        /// <summary>A sprite over the rect of the texture (the pivot, relative to the rect, only places it when
        /// drawn). Null, with an error, when there is no texture or the rect leaves it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: the texture is null.");
                return null;
            }
            if (rect.x < 0f || rect.y < 0f || rect.width < 0f || rect.height < 0f
                || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Sprite.Create: the rect " + rect + " is outside the texture of " + texture.width + " x " + texture.height + ".");
                return null;
            }
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            return sprite;
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D();
                    m_Texture.name = name;
                }
                return m_Texture;
            }
        }
    }
}
