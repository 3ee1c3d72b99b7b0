/*
 * Holds the most recent latitude and longitude, exposed through a static instance set in Awake.
 * location is null until LocationServicesDidUpdate runs. Each update replaces it with a new
 * Location, and errors are only logged.
 */
using UnityEngine;

using Dravevia;

public class CoreLocation : MonoBehaviour
{
	public class Location
	{
		public float latitude;
		public float longitude;

		public override string ToString()
		{
			return string.Format( "[CoreLocation.Location] latitude={0} longitude={1}", latitude, longitude );
		}
	}

	private static CoreLocation m_Instance;
	private Location m_Location;

	public static CoreLocation instance { get { return m_Instance; } }
	public Location location { get { return m_Location; } }

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
	}

	/// <summary>
	/// With Conditional, calls to Init are left out of the build unless the ENABLED symbol is
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("ENABLED")]
	void Init()
	{
		Dev.Log( "CoreLocation.Init" );
	}

	void LocationServicesDidUpdate( CoreLocationData locationData )
	{
		Dev.Log( "CoreLocation.LocationServicesDidUpdate" );
		// A new object is made on each update, so anyone holding the previous Location keeps the
		// old coordinates.
		m_Location = new Location();
		m_Location.latitude = locationData.latitude;
		m_Location.longitude = locationData.longitude;
		Dev.Log( m_Location );
	}

	void DidFailWithError( string error )
	{
		// The last good location is left unchanged on error.
		Dev.Log( "CoreLocation.DidFailWithError {0}", error );
	}
}
