// Stand-in for UnityEngine.Collision2D (Unity engine): what OnCollisionEnter2D/Stay2D/Exit2D receive: the
// other side of the contact.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; private set; }
    }
}
