using UnityEngine;

/// <summary>
/// Base of the car's engine types; each sets its ID.
/// </summary>
public class EnginePropertiesClass : MonoBehaviour
{
	public int ID;
}
