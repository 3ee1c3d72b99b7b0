/*
 * Keeps a static reference to the most recently awakened instance, along with a static ready flag.
 * Start sets that flag once the config handler's wait coroutine finishes, and WaitUntilReady lets
 * other coroutines yield until it is set.
 */
using UnityEngine;
using System.Collections;

public class Integrity : MonoBehaviour 
{
	//-------------------------------------------------------------------------
	// private: variables
	//-------------------------------------------------------------------------
	static private Integrity 	m_Instance = null;
	static private bool			m_IsReady = false;

	//-------------------------------------------------------------------------
	// properties
	//-------------------------------------------------------------------------
	static public Integrity instance { get { return m_Instance; } }
	static public bool isReady { get { return m_IsReady; } }
	
	//-------------------------------------------------------------------------
	// private: Unity:MonoBehaviour functions
	//-------------------------------------------------------------------------
	void Awake()
	{
		m_Instance = this;
	}

	IEnumerator Start()
	{
		yield return StartCoroutine(Dravevia.ConfigHandler.WaitUntilReady());
		// Nothing resets this flag, so it stays true after the instance is destroyed.
		m_IsReady = true;
	}

	//-------------------------------------------------------------------------
	// public: functions
	//-------------------------------------------------------------------------
	public bool IsJailBroken()
	{
		return false;
	}

	public bool IsCracked()
	{
		return false;
	}

	/// <summary>
	/// Yields one frame at a time while the flag is false, and never finishes if no Integrity
	/// instance completes Start.
	/// </summary>
	static public IEnumerator WaitUntilReady()
	{
		while( !isReady)
		{
			yield return null;
		}
	}

}
