using UnityEngine;

/// <summary>
/// A wheel model, linked to the collider that drives it; right-side wheels are flipped.
/// </summary>
public class CarWheel : MonoBehaviour
{
	protected WheelCollider m_WheelCollider;
	protected bool m_IsFlipped;

	public WheelCollider wheelCollider { get { return m_WheelCollider; } set { m_WheelCollider = value; } }
	public bool isFlipped { get { return m_IsFlipped; } set { m_IsFlipped = value; } }
}
