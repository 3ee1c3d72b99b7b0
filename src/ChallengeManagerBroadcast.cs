/*
 * A broadcast whose content reports ChallengeManager's challenge lifecycle events and outcomes.
 */
using UnityEngine;

public class ChallengeManagerBroadcast : GenericBroadcast<ChallengeManagerBroadcast.Content>
{
	public enum Content
	{
		ActivatedChallenge,
		RestartedChallenge,
		DeactivatedChallenge,
		ChallengeCompleted,
		ChallengeFailed
	}
	
	public ChallengeManagerBroadcast( Content content ) : base( content)
	{	
	}
}
