/*
 * Marks an object as a template part that registers itself by id with CloneablePartManager in
 * Start. The manager stamps the registration and last-access times.
 */
using UnityEngine;

using Dravevia;

public class CloneablePart : MonoBehaviour
{
	public string m_Id;

	protected float m_TimeRegistered;
	protected float m_TimeLastAccessed;

	public string id { get { return m_Id; } }
	public float timeRegistered { get { return m_TimeRegistered; } set { m_TimeRegistered = value; } }
	public float timeLastAccessed { get { return m_TimeLastAccessed; } set { m_TimeLastAccessed = value; } }

	virtual protected void Start()
	{
		CloneablePartManager.comp.RegisterPart( this );
	}
} 
