// Stand-in for the Unity engine: colliders, physic materials and rigidbodies keep their fields;
// there is no simulation. The host's physics calls OnTriggerEnter or OnCollisionEnter.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }

    public class Collider : Component
    {
        [SerializeField] PhysicMaterial m_Material;

        public PhysicMaterial material { get { return m_Material; } set { m_Material = value; } }
    }

    public class WheelCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
    }

    public class Rigidbody : Component
    {
        [SerializeField] Vector3 m_Velocity;
        Vector3 m_AddedForce;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        /// <summary>
        /// The sum of the forces added, kept for the tests to read (not a Unity member).
        /// </summary>
        public Vector3 addedForce { get { return m_AddedForce; } }

        public void AddForce(Vector3 force)
        {
            m_AddedForce += force;
        }
    }

    /// <summary>
    /// What OnCollisionEnter is given; the host's physics makes it.
    /// </summary>
    public class Collision
    {
        Vector3 m_RelativeVelocity;

        public Collision(Vector3 relativeVelocity)
        {
            m_RelativeVelocity = relativeVelocity;
        }

        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
    }
}
