/// <summary>
/// Queued by the Scoreboard when it starts and when it finishes showing a result.
/// </summary>
public class ScoreboardBroadcast : GenericBroadcast<ScoreboardBroadcast.Content>
{
	public enum Content
	{
		StartedSequence,
		FinishedSequence
	}

	public ScoreboardBroadcast( Content content ) : base( content )
	{
	}
}
