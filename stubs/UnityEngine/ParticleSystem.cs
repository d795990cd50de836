// Stand-in for UnityEngine.ParticleSystem (Unity engine): keeps whether it emits; nothing is simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
    }
}
