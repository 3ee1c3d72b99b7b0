/*
 * Sets up the four wheels of a car and keeps each wheel's pieces linked. Start builds a record per
 * wheel, files the records into all, front, back, left and right arrays, and puts an empty
 * collider child on the "Wheel Collider" layer under each wheel transform. CreateWheelModels
 * clones a template carrying CloneableWheel onto every wheel, scaled per axle, and links each
 * clone's CarWheel to that wheel's WheelCollider. AddWheelColliders and RemoveWheelColliders add
 * and remove those colliders on their own schedule. Start must run before the other methods, and
 * CreateWheelModels ends by writing to the colliders, so AddWheelColliders must already have run.
 */
using UnityEngine;

public class CarWheels : MonoBehaviour
{
	public Transform m_BackLeft;
	public Transform m_BackRight;
	public Transform m_FrontLeft;
	public Transform m_FrontRight;

	/// <summary>
	/// BL to FR index m_AllWheels. LEFT and RIGHT index the front and back pair arrays, and FRONT
	/// and BACK index the left and right side arrays.
	/// </summary>
	protected static readonly int BL = 0;
	protected static readonly int BR = 1;
	protected static readonly int FL = 2;
	protected static readonly int FR = 3;
	protected static readonly int LEFT = 0;
	protected static readonly int RIGHT = 1;
	protected static readonly int FRONT = 0;
	protected static readonly int BACK = 1;

	/// <summary>
	/// Resolved by layer name in Start. Unity's NameToLayer gives -1 when no layer has that name.
	/// </summary>
	protected int m_WheelColliderLayerIndex;

	/// <summary>
	/// Each record is shared by several of the grouping arrays below, so a change made through
	/// m_FrontWheels is also seen through m_AllWheels.
	/// </summary>
	protected Wheel m_BL = new Wheel();
	protected Wheel m_BR = new Wheel();
	protected Wheel m_FL = new Wheel();
	protected Wheel m_FR = new Wheel();

	protected Wheel[] m_AllWheels = new Wheel[4];
	protected Wheel[] m_FrontWheels = new Wheel[2];
	protected Wheel[] m_BackWheels = new Wheel[2];
	protected Wheel[] m_LeftWheels = new Wheel[2];
	protected Wheel[] m_RightWheels = new Wheel[2];

	/// <summary>
	/// These return null until AddWheelColliders runs, and null again after RemoveWheelColliders.
	/// </summary>
	public WheelCollider colliderBL { get { return m_BL.m_ColliderComp; } }
	public WheelCollider colliderBR { get { return m_BR.m_ColliderComp; } }
	public WheelCollider colliderFL { get { return m_FL.m_ColliderComp; } }
	public WheelCollider colliderFR { get { return m_FR.m_ColliderComp; } }

	void Start()
	{
		m_WheelColliderLayerIndex = LayerMask.NameToLayer( "Wheel Collider" );

		m_BL.m_RootGameObject = m_BackLeft.gameObject;
		m_BR.m_RootGameObject = m_BackRight.gameObject;
		m_FL.m_RootGameObject = m_FrontLeft.gameObject;
		m_FR.m_RootGameObject = m_FrontRight.gameObject;

		m_AllWheels[BL] = m_BL;
		m_AllWheels[BR] = m_BR;
		m_AllWheels[FL] = m_FL;
		m_AllWheels[FR] = m_FR;

		m_FrontWheels[LEFT] = m_FL;
		m_FrontWheels[RIGHT] = m_FR;

		m_BackWheels[LEFT] = m_BL;
		m_BackWheels[RIGHT] = m_BR;

		m_LeftWheels[FRONT] = m_FL;
		m_LeftWheels[BACK] = m_BL;

		m_RightWheels[FRONT] = m_FR;
		m_RightWheels[BACK] = m_BR;

		// Collider objects are named "Collider 0" to "Collider 3" in BL, BR, FL, FR order. Each
		// sits at its wheel's origin with no rotation, so it moves with the wheel transform.
		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel wheel =  m_AllWheels[i];

			Transform parent = wheel.m_RootGameObject.transform;
			GameObject go = new GameObject( "Collider " + i );
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity; 
			go.layer = m_WheelColliderLayerIndex;

			wheel.m_ColliderGameObject = go;
		}
	}

	/// <summary>
	/// Uses the radius last computed by CreateWheelModels, which is 0.5 if models were never made.
	/// A second call adds another component, and the record keeps only the newer one.
	/// </summary>
	public void AddWheelColliders()
	{
		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel wheel = m_AllWheels[i];
			WheelCollider wc = wheel.m_ColliderGameObject.AddComponent<WheelCollider>();
			wc.radius = wheel.m_ColliderRadius;
			wheel.m_ColliderComp = wc;

			// Models may not exist yet. In that case CreateWheelModels makes the link later.
			if( wheel.m_CarWheelComp != null )
			{
				wheel.m_CarWheelComp.wheelCollider = wc;
			}
		}
	}

	public void RemoveWheelColliders()
	{
		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel wheel = m_AllWheels[i];
			// Unlinks the CarWheel before destroying the component so the model never holds a
			// destroyed collider. Unity defers the Destroy to the end of the frame.
			Dev.Assert( wheel.m_ColliderComp );
			if( wheel.m_CarWheelComp != null )
			{
				wheel.m_CarWheelComp.wheelCollider = null;
			}
			Destroy( wheel.m_ColliderComp );
			wheel.m_ColliderComp = null;
		}
	}

	public void CreateWheelModels( GameObject modelToClone )
	{
		CloneableWheel wheel = modelToClone.GetComponent<CloneableWheel>(); 
		Dev.Assert( wheel, modelToClone + " needs a CloneableWheel component." );

		// The scale is (width, radius, radius): x carries the tyre width and y and z the diameter.
		for( int i = 0; i < m_BackWheels.Length; i += 1 )
		{
			Wheel w = m_BackWheels[i];
			w.m_Scale = new Vector3( wheel.m_BackWidthScale, wheel.m_BackRadiusScale, wheel.m_BackRadiusScale );
		}

		for( int i = 0; i < m_FrontWheels.Length; i += 1 )
		{
			Wheel w = m_FrontWheels[i];
			w.m_Scale = new Vector3( wheel.m_FrontWidthScale, wheel.m_FrontRadiusScale, wheel.m_FrontRadiusScale );
		}

		// Example: m_Radius 0.5 and m_BackRadiusScale 1.2 give the back colliders a radius of 0.6.
		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel w = m_AllWheels[i];
			w.m_ColliderRadius = wheel.m_Radius * w.m_Scale.y;
		}

		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel w = m_AllWheels[i];

			// Destroying the previous model first keeps repeated calls from stacking clones on one
			// wheel.
			if( w.m_ModelGameObject != null )
			{
				Destroy( w.m_ModelGameObject );
				w.m_ModelGameObject = null;
			}

			Transform parent = w.m_RootGameObject.transform;
			GameObject go = Instantiate( modelToClone, Vector3.zero, Quaternion.identity ) as GameObject;
			// The CloneablePart is disabled and then removed so its Start, which registers with
			// CloneablePartManager, does not run for the copy.
			go.GetComponent<CloneablePart>().enabled = false;
			Destroy( go.GetComponent<CloneablePart>() );
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity; 
			// The scale is set after parenting, so it is relative to the wheel root.
			go.transform.localScale = w.m_Scale;

			CarWheel carWheelComp = go.AddComponent<CarWheel>();

			w.m_ModelGameObject = go;
			w.m_CarWheelComp = carWheelComp;
			// This is null if colliders have not been added yet.
			carWheelComp.wheelCollider = w.m_ColliderComp;
		}

		// Only the right-side wheels set isFlipped. Left wheels keep the CarWheel default.
		for( int i = 0; i < m_RightWheels.Length; i += 1 )
		{
			Wheel w = m_RightWheels[i];
			w.m_CarWheelComp.isFlipped = true;
		}

		// This needs the colliders from AddWheelColliders to exist, because it dereferences
		// m_ColliderComp.
		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel w = m_AllWheels[i];
			w.m_ColliderComp.radius = w.m_ColliderRadius;
		}
	}

	/// <summary>
	/// The scale is reset to one, but m_ColliderRadius keeps its last value, so a later
	/// AddWheelColliders still uses the model-derived radius.
	/// </summary>
	public void DestroyWheelModels()
	{
		for( int i = 0; i < m_AllWheels.Length; i += 1 )
		{
			Wheel wheel = m_AllWheels[i];
			Destroy( wheel.m_ModelGameObject );
			wheel.m_ModelGameObject = null;
			wheel.m_CarWheelComp = null;
			wheel.m_Scale = Vector3.one;
		}
	}

	/// <summary>
	/// Holds one wheel's root, its collider object and component, the derived collider radius, and
	/// its cloned model with that model's CarWheel.
	/// </summary>
	protected class Wheel
	{
		public GameObject m_RootGameObject;
		public GameObject m_ColliderGameObject;

		public WheelCollider m_ColliderComp;
		public float m_ColliderRadius = 0.5f;

		public GameObject m_ModelGameObject;
		public CarWheel m_CarWheelComp;
		public Vector3 m_Scale = Vector3.one;
	}
} 
