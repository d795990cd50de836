// Stand-in for UnityEngine.BoxCollider2D (Unity engine): a box, size by offset, scaled by the transform.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// A 1×2 box turned 90° spans 1 wide here, but 2 in Unity.
        /// </summary>
        internal override void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 position = t.position;
            float sx = Mathf.Abs(scale.x);
            float sy = Mathf.Abs(scale.y);
            float cx = position.x + offset.x * scale.x;
            float cy = position.y + offset.y * scale.y;
            float hx = m_Size.x * sx * 0.5f;
            float hy = m_Size.y * sy * 0.5f;
            min = new Vector2(cx - hx, cy - hy);
            max = new Vector2(cx + hx, cy + hy);
        }
    }
}
