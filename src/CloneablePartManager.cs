/*
 * Keeps a registry of template parts looked up by id. Each part registers itself and is then
 * deactivated and reparented under the manager. GetPart finds a part by id and stamps its access
 * time, and Purge destroys every part. The static comp is set in Start, so a part's Start must run
 * after the manager's.
 */
using System.Collections.Generic;
using UnityEngine;
using Dravevia;

public class CloneablePartManager : CustomMonoBehaviour
{
	private static CloneablePartManager m_Component;
	private static GameObject m_GameObject = null; 

	protected List<CloneablePart> m_Parts = new List<CloneablePart>();

	public static GameObject go { get { return m_GameObject; } }
	public static CloneablePartManager comp { get { return m_Component; } }

	virtual protected void Start()
	{
		m_GameObject = this.gameObject;
		m_Component = this;
	}

	virtual protected void Update()
	{
	}

	virtual protected void OnDestroy()
	{
	}

	virtual public void RegisterPart( CloneablePart part )
	{
		CloneablePart existing = m_Parts.Find( (CloneablePart other) => { return other.id == part.id; } );

		// A duplicate id asserts, and then the newcomer's object is destroyed. The first part
		// registered under that id is kept.
		Dev.Assert( null == existing, "Duplicated Cloneable Part ID: " + part.id );

		if( existing == null )
		{
			m_Parts.Add( part );
			part.gameObject.SetActiveRecursively( false );
			part.gameObject.transform.parent = this.transform;
			part.timeRegistered = Time.time;
		}
		else
		{
			Destroy( part.gameObject );
		}
	}

	virtual public CloneablePart GetPart( string id )
	{
		// Linear search. Returns null when no part has the id, and then no time is stamped.
		CloneablePart part = m_Parts.Find( (CloneablePart p) => { return p.id == id; } );

		if( part != null )
		{
			part.timeLastAccessed = Time.time;
		}

		return part;
	}

	public void Purge()
	{
		foreach( CloneablePart part in m_Parts )
		{
			Destroy( part.gameObject );
		}

		// The list is cleared after the loop rather than during it, because removing items inside
		// foreach throws.
		m_Parts.Clear();
	}
}
