/*
 * Shows the finished challenge's name and score while a stunt ends. It listens only for
 * StuntBroadcast: Completed starts SequenceCoroutine, which fills the texts, shows them and sends
 * ScoreboardBroadcast messages around the showing. Restart stops the coroutine and hides the
 * controls, so FinishedSequence is not queued then.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shows a completed run's challenge and score for m_ShowTime seconds, between
/// ScoreboardBroadcast StartedSequence and FinishedSequence. A restart cuts it short.
/// </summary>
public class Scoreboard : CustomMonoBehaviour, IBroadcastListener
{
	public NuiControlRenderer m_TextRenderer;
	public float m_ShowTime = 3.0f;

	NuiRoot m_Root;
	NuiText m_Heading;
	NuiText m_Score;

	void Start()
	{
		m_Root = NuiRoot.Create( "scoreboard", transform );
		m_Heading = Utils.AddText( m_Root, "heading", m_TextRenderer, new Vector2( 0.0f, 120.0f ), string.Empty );
		m_Score = Utils.AddText( m_Root, "score", m_TextRenderer, Vector2.zero, string.Empty );
		// The controls start hidden, and broadcasts are subscribed only after they exist, so
		// Listen always finds them created.
		m_Root.hiddenRecursive = true;

		broadcasts = new string[] { "StuntBroadcast" };
		listenToBroadcasts = true;
	}

	void OnDestroy()
	{
		listenToBroadcasts = false;
	}

	bool IBroadcastListener.Listen( IBroadcast broadcast )
	{
		// The cast holds because StuntBroadcast is the only subscribed name.
		StuntBroadcast.Content content = (StuntBroadcast.Content)broadcast.content;
		if( content == StuntBroadcast.Content.Completed )
		{
			StartCoroutine( SequenceCoroutine() );
		}
		else if( content == StuntBroadcast.Content.Restart )
		{
			StopAllCoroutines();
			m_Root.hiddenRecursive = true;
		}
		return false;
	}

	IEnumerator SequenceCoroutine()
	{
		BroadcastManager.comp.QueueBroadcast( new ScoreboardBroadcast( ScoreboardBroadcast.Content.StartedSequence ) );
		m_Heading.text = ChallengeManager.challengeName[Game.comp.selectedChallenge];
		// Two decimals with a '.' separator in every locale, so a score of 12.3456 shows as
		// "12.35".
		m_Score.text = ChallengeManager.comp.currentChallenge.stuntMechanism.score.ToString( "0.00", CultureInfo.InvariantCulture );
		m_Root.hiddenRecursive = false;
		yield return new WaitForSeconds( m_ShowTime );
		m_Root.hiddenRecursive = true;
		BroadcastManager.comp.QueueBroadcast( new ScoreboardBroadcast( ScoreboardBroadcast.Content.FinishedSequence ) );
	}
}
