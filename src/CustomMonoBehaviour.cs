/*
 * Base for components that may start disabled and listen to broadcasts. Awake disables the
 * component when m_DisableOnAwake is set. Setting broadcasts builds a listener helper for those
 * names, and listenToBroadcasts then attaches or detaches it.
 */
using UnityEngine;

using Dravevia;

public abstract class CustomMonoBehaviour : MonoBehaviour
{
	public bool m_DisableOnAwake = false;

	protected BroadcastListenerHelper m_BroadcastListenerHelper;

	protected string[] broadcasts
	{
		get
		{
			// Reading this, or setting listenToBroadcasts, needs the helper to exist first.
			return m_BroadcastListenerHelper.broadcasts;
		}
		set
		{
			// The `as` cast passes null if the subclass does not implement IBroadcastListener.
			m_BroadcastListenerHelper = new BroadcastListenerHelper( BroadcastManager.comp, this as IBroadcastListener, value );
		}
	}

	protected bool listenToBroadcasts
	{
		set
		{
			if( value == true )
			{
				m_BroadcastListenerHelper.Attach();
			}
			else
			{
				m_BroadcastListenerHelper.Detach();
			}
		}
	}

	/// <summary>
	/// Subclasses overriding Awake must call this to keep the disable flag working.
	/// </summary>
	virtual protected void Awake()
	{
		this.enabled = !m_DisableOnAwake;
	}
}
