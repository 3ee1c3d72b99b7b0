using System.Collections;
using UnityEngine;

/// <summary>
/// A part fitted at one of the car's locators: its moving bits and its particle emitters, which
/// emit only while the add-on is in use.
/// </summary>
public class CarAddOn : MonoBehaviour
{
	public CarAddOnBit[] m_Bits;
	public ParticleEmitter[] m_ParticleEmitters;

	public CarAddOnBit[] bits { get { return m_Bits; } }

	void Awake()
	{
		SetEmitting( false );
	}

	public void EnableParticleEmitters( float duration )
	{
		StopAllCoroutines();
		StartCoroutine( EmitCoroutine( duration ) );
	}

	IEnumerator EmitCoroutine( float duration )
	{
		SetEmitting( true );
		yield return new WaitForSeconds( duration );
		SetEmitting( false );
	}

	void SetEmitting( bool emit )
	{
		foreach( ParticleEmitter emitter in m_ParticleEmitters )
		{
			emitter.emit = emit;
		}
	}
}
