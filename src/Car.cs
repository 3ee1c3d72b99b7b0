using UnityEngine;

/// <summary>
/// The player's car. StuntCommon puts it on the challenge's start point and hands it to the player.
/// Hard hits damage it, and at 100% it queues CarBroadcast FullyDamaged. It keeps the state the
/// special abilities read: a ram just triggered, driving on two wheels, flying.
/// </summary>
public class Car : MonoBehaviour
{
	/// <summary>
	/// A hit slower than this, in metres a second, does no damage; each metre a second above it
	/// adds m_DamagePerSpeed percent.
	/// </summary>
	public float m_DamageThreshold = 5.0f;
	public float m_DamagePerSpeed = 4.0f;
	public float m_RamRecoveryTime = 1.0f;
	public float m_TwoWheelsTime = 3.0f;
	/// <summary>
	/// Higher than this above its start point, the car is off the ground.
	/// </summary>
	public float m_FlyingHeight = 0.5f;
	/// <summary>
	/// The id of the wheel template in the CloneablePartManager that the car's wheels are cloned from.
	/// </summary>
	public string m_WheelPartId;

	static Car m_Component;
	static GameObject m_GameObject;

	CarSpeed m_CarSpeed;
	CarLocators m_CarLocators;
	float m_Damage;
	float m_GroundHeight;
	float m_RamTriggeredUntil;
	float m_TwoWheelsUntil;

	public static Car comp { get { return m_Component; } }

	public static GameObject go { get { return m_GameObject; } }

	public static bool PlayerIsInControl { get; set; }

	public CarSpeed carSpeed { get { return m_CarSpeed; } }

	public bool isFlying { get { return transform.position.y > m_GroundHeight + m_FlyingHeight; } }

	void Awake()
	{
		m_Component = this;
		m_GameObject = gameObject;
		PlayerIsInControl = false;
		m_CarSpeed = GetComponent<CarSpeed>();
		m_CarLocators = GetComponent<CarLocators>();
	}

	/// <summary>
	/// Gives the car its wheel colliders and its wheel models, cloned from the template; needs
	/// CarWheels and the template registered first.
	/// </summary>
	void Start()
	{
		CarWheels carWheels = GetComponent<CarWheels>();
		carWheels.AddWheelColliders();
		carWheels.CreateWheelModels( CloneablePartManager.comp.GetPart( m_WheelPartId ).gameObject );
	}

	void Update()
	{
		Achievements.AchievementsUpdateEveryFrameOfGameplay();
	}

	void OnDestroy()
	{
		m_Component = null;
		m_GameObject = null;
	}

	void OnCollisionEnter( Collision collision )
	{
		float speed = collision.relativeVelocity.magnitude;
		if( m_Damage >= 100.0f || speed <= m_DamageThreshold )
		{
			return;
		}
		m_Damage += ( speed - m_DamageThreshold ) * m_DamagePerSpeed;
		if( m_Damage >= 100.0f )
		{
			m_Damage = 100.0f;
			BroadcastManager.comp.QueueBroadcast( new CarBroadcast( CarBroadcast.Content.FullyDamaged ) );
		}
	}

	/// <summary>
	/// Puts the car at rest on the start point, undamaged.
	/// </summary>
	public void Restart( Transform startPoint )
	{
		transform.position = startPoint.position;
		transform.rotation = startPoint.rotation;
		rigidbody.velocity = Vector3.zero;
		m_GroundHeight = startPoint.position.y;
		m_Damage = 0.0f;
		m_RamTriggeredUntil = 0.0f;
		m_TwoWheelsUntil = 0.0f;
	}

	public float GetCarDamagePercentage()
	{
		return m_Damage;
	}

	public CarAddOn GetAddOnAtLocation( CarLocators.Location location )
	{
		return m_CarLocators.GetLocator( location ).GetComponentInChildren<CarAddOn>();
	}

	/// <summary>
	/// 1 while the ram is recovering from its last push, else 0.
	/// </summary>
	public int GetRamJustTriggered()
	{
		return ( Time.time < m_RamTriggeredUntil ) ? 1 : 0;
	}

	public void SetRamJustTriggered()
	{
		m_RamTriggeredUntil = Time.time + m_RamRecoveryTime;
	}

	public void StartDrivingOnTwoWheels()
	{
		m_TwoWheelsUntil = Time.time + m_TwoWheelsTime;
	}

	public bool GetIsDrivingOnTwoWheels()
	{
		return Time.time < m_TwoWheelsUntil;
	}
}
