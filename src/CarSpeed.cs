using UnityEngine;

/// <summary>
/// The car's speed, from its rigidbody.
/// </summary>
public class CarSpeed : MonoBehaviour
{
	public float kilometresPerHour
	{
		get
		{
			// Metres a second to kilometres an hour.
			return rigidbody.velocity.magnitude * 3.6f;
		}
	}
}
