// Stand-in for UnityEngine.Collider2D (Unity engine): a 2D shape that Physics2DWorld (StandIn) tests for
// overlaps each frame.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        /// <summary>The shape's centre, from the transform's position, in local units.</summary>
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or the nearest parent that has one, or null.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = (Rigidbody2D)t.gameObject.FindOwnComponent(typeof(Rigidbody2D));
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>The world-space box around the shape (rotation is ignored).</summary>
        internal abstract void GetWorldBox(out Vector2 min, out Vector2 max);
    }
}
