using UnityEngine;

/// <summary>
/// The points on the car where add-ons are fitted, one transform for each Location.
/// </summary>
public class CarLocators : MonoBehaviour
{
	public enum Location
	{
		Top
	}

	public Transform[] m_Locators;

	public Transform GetLocator( Location location )
	{
		return m_Locators[(int)location];
	}
}
