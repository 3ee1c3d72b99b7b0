// Stand-in for the Unity engine: a particle emitter. Nothing is drawn; it keeps whether it emits.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        [SerializeField] bool m_Emit = true;

        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
    }
}
