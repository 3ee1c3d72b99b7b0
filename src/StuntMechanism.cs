using UnityEngine;

/// <summary>
/// Measures a challenge's run in the stunt's measure while the player drives: the time taken, the
/// distance covered, or points for speed (one a second for each km/h). Its object is the finish
/// trigger: the player's car entering it queues StuntMechanismBroadcast Completed. A run still going after
/// m_TimeLimit seconds can no longer finish, and queues Failed.
/// </summary>
public class StuntMechanism : MonoBehaviour
{
	public float m_TimeLimit = 120.0f;

	Stunt.Measure m_Measure;
	bool m_Running;
	float m_Time;
	float m_Distance;
	float m_Points;

	public float score
	{
		get
		{
			if( m_Measure == Stunt.Measure.time )
			{
				return m_Time;
			}
			return ( m_Measure == Stunt.Measure.distance ) ? m_Distance : m_Points;
		}
	}

	public void ChallengeActivated()
	{
		m_Measure = StuntDataManager.GetStuntMeasure( (int)Game.comp.selectedStunt );
	}

	public void ChallengeRestarted()
	{
		m_Running = true;
		m_Time = 0.0f;
		m_Distance = 0.0f;
		m_Points = 0.0f;
	}

	public void ChallengeDeactivated()
	{
		m_Running = false;
	}

	/// <summary>
	/// Stops the run where it is; nothing it measures counts after this.
	/// </summary>
	public void EndNow()
	{
		m_Running = false;
	}

	void Update()
	{
		if( !m_Running || !Car.PlayerIsInControl )
		{
			return;
		}
		float kilometresPerHour = Car.comp.carSpeed.kilometresPerHour;
		m_Time += Time.deltaTime;
		m_Distance += kilometresPerHour / 3.6f * Time.deltaTime;
		m_Points += kilometresPerHour * Time.deltaTime;
		if( m_Time > m_TimeLimit )
		{
			End( StuntMechanismBroadcast.Content.Failed );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if( m_Running && Car.PlayerIsInControl && other.gameObject == Car.go )
		{
			End( StuntMechanismBroadcast.Content.Completed );
		}
	}

	void End( StuntMechanismBroadcast.Content content )
	{
		m_Running = false;
		BroadcastManager.comp.QueueBroadcast( new StuntMechanismBroadcast( content ) );
	}
}
