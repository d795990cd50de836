// Stand-in for UnityEngine.Rigidbody2D (Unity engine): marks an object as a physics body for
// Physics2DWorld's collision messages; bodies are not moved.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }
}
