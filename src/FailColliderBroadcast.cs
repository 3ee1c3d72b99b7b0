/// <summary>
/// Queued by a FailCollider when the car enters it.
/// </summary>
public class FailColliderBroadcast : GenericBroadcast<FailColliderBroadcast.Content>
{
	public enum Content
	{
		ColliderHit
	}

	public FailColliderBroadcast( Content content ) : base( content )
	{
	}
}
