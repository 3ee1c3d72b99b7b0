using UnityEngine;

/// <summary>
/// A moving part of a CarAddOn, with the animations that move it.
/// </summary>
[System.Serializable]
public class CarAddOnBit
{
	public Animation[] m_Animations;

	public Animation[] animations { get { return m_Animations; } }
}
