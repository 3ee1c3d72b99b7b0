/*
 * Exposes this component's driving-surface mask through the static comp from Start until
 * destroyed; comp is null before Start.
 */
using UnityEngine;

public class Layers : MonoBehaviour {

	public LayerMask m_DrivingSurface;
	
	static private Layers m_Component = null;
	static public Layers comp { get { return m_Component; } }
	
	// Use this for initialization
	void Start () 
	{
		m_Component = this;
	}
	
	void OnDestroy()
	{
		m_Component = null;
	}
}
