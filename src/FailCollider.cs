using UnityEngine;

/// <summary>
/// A trigger that fails the run: the car entering it queues FailColliderBroadcast ColliderHit.
/// </summary>
public class FailCollider : MonoBehaviour
{
	void OnTriggerEnter( Collider other )
	{
		if( other.gameObject == Car.go )
		{
			BroadcastManager.comp.QueueBroadcast( new FailColliderBroadcast( FailColliderBroadcast.Content.ColliderHit ) );
		}
	}
}
