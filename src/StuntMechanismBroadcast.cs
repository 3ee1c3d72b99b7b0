/// <summary>
/// The end of a run, queued by the active challenge's StuntMechanism.
/// </summary>
public class StuntMechanismBroadcast : GenericBroadcast<StuntMechanismBroadcast.Content>
{
	public enum Content
	{
		Completed,
		Failed
	}

	public StuntMechanismBroadcast( Content content ) : base( content )
	{
	}
}
