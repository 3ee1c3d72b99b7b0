/*
 * Orbits a camera around the car, swinging it back and forth while moving it in and out.
 */
using UnityEngine;

public class IntroCamera : CustomMonoBehaviour {

	public Vector3 m_OffsetFromCar = Vector3.zero;
	
	// Use this for initialization
	protected virtual void Start () 
	{
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
	}
	
	protected virtual void LateUpdate () 
	{
		transform.position = Car.comp.transform.position + m_OffsetFromCar;
		transform.LookAt(Car.comp.transform);	
		
		// The angle is sin(t/4)*3.14, sweeping about ±π radians. Distance cycles from 3.5 to 10,
		// with height at half of it; at t=0 the distance is 10 and the height 5. The position uses
		// the offset computed in the previous frame.
		float angle = Mathf.Sin(Time.fixedTime/4.0f);
		angle *= 3.14f;
		
		float distance = Mathf.Cos(Time.fixedTime/3.0f);
		distance++;
		distance/=2.0f;
		
		distance *= 6.5f;
		distance += 3.5f;
		
		m_OffsetFromCar.x = Mathf.Sin(angle) * distance;
		m_OffsetFromCar.z	= Mathf.Cos(angle) * distance;		
		m_OffsetFromCar.y = distance / 2.0f;
	}
}
