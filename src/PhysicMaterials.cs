using UnityEngine;

/// <summary>
/// The scene's physic materials, one for each id, in the order of Id.
/// </summary>
public class PhysicMaterials : MonoBehaviour
{
	public enum Id
	{
		DefaultDrivingSurface
	}

	public PhysicMaterial[] m_PhysicMaterials;

	static private PhysicMaterials m_Component = null;
	static public PhysicMaterials comp { get { return m_Component; } }

	void Awake()
	{
		m_Component = this;
	}

	public PhysicMaterial GetPhysicMaterialFromId( Id id )
	{
		return m_PhysicMaterials[(int)id];
	}
}
