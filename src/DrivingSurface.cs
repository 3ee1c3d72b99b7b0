/*
 * In Start, sets the physics material on this object's Collider, picked by m_Surface from
 * PhysicMaterials. The object needs a Collider.
 */
using UnityEngine;
using Dravevia;

public class DrivingSurface : MonoBehaviour
{
	public PhysicMaterials.Id m_Surface = PhysicMaterials.Id.DefaultDrivingSurface;

	virtual protected void Start()
	{
		Collider collider = base.gameObject.GetComponent<Collider>();
		collider.material = PhysicMaterials.comp.GetPhysicMaterialFromId( m_Surface );
	}
} 
