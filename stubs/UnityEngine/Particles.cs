// Stand-in for the Unity engine: the legacy ParticleEmitter, its sizes kept as plain values (nothing is drawn).
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public float minSize = 0.1f;
        public float maxSize = 0.1f;
    }
}
