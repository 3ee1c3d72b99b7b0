/*
 * Engine-properties component that sets its inherited ID to 4 when Unity calls Start.
 */
using UnityEngine;
 

public class Electric : EnginePropertiesClass
{
	
	void Start ()
	{
		ID=4;
	}

}
