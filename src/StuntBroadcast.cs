/// <summary>
/// The stages of a stunt, queued by StuntCommon.
/// </summary>
public class StuntBroadcast : GenericBroadcast<StuntBroadcast.Content>
{
	public enum Content
	{
		Start,
		Intro,
		Play,
		Restart,
		Completed,
		Failed,
		ExitToGarage,
		ExitToMainMenu
	}

	public StuntBroadcast( Content content ) : base( content )
	{
	}
}
