/*
 * Runs the current challenge from incoming broadcasts. Stunt Start, Restart and Exit broadcasts
 * activate, restart or deactivate the selected challenge. Car damage, fail colliders and stunt
 * mechanism results move the state to failed or completed and queue a ChallengeManagerBroadcast. A
 * result counts only while the state is ChallengeStarted, so the first outcome wins and later ones
 * are ignored. Full damage stops the mechanism at once but marks failure only after a two-second
 * coroutine, which a restart or exit cancels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Dravevia;
using CustomExtensions;

public class ChallengeManager: CustomMonoBehaviour, IBroadcastListener
{
	public Challenge m_NoviceChallenge;
	public Challenge m_RookieChallenge;
	public Challenge m_ExpertChallenge;
	public Challenge m_ProChallenge;

	private Challenge m_CurrentChallenge;
	private State m_State;

	/// <summary>
	/// Static fields are initialised before any instance exists, so this array has m_NumChallenges
	/// (4) slots.
	/// </summary>
	private Challenge[] m_Challenges = new Challenge[m_NumChallenges];

	private static ChallengeManager m_Component = null;
	private static uint m_NumChallenges = 4;
	/// <summary>
	/// Entries stay null until SetUpChallengeHeadings runs.
	/// </summary>
	private static string[] m_ChallengeHeadings = new string[m_NumChallenges];

	private enum State
	{
		Unknown,
		ChallengeStarted,
		ChallengeFailed,
		ChallengeCompleted
	}

	/// <summary>
	/// Returns false on every path.
	/// </summary>
	bool IBroadcastListener.Listen( IBroadcast broadcast )
	{
		if( broadcast.name == "CarBroadcast" )
		{
			CarBroadcast.Content cbc = (CarBroadcast.Content)broadcast.content;

			Dev.Log( "ChallengeManager listens to CarBroadcast: {0}", cbc );

			if( cbc == CarBroadcast.Content.FullyDamaged )
			{
				if( GetState() == State.ChallengeStarted )
				{
					Dev.Log( "EndNow: FullyDamaged" );
					m_CurrentChallenge.stuntMechanism.EndNow();
					// During the two-second delay the state stays ChallengeStarted, so a mechanism
					// Failed or Completed result can still arrive first and decide the outcome.
					StartCoroutine( "FailAfterDelayCoroutine" );
				}
			}
		}
		else if( broadcast.name == "StuntMechanismBroadcast" )
		{
			StuntMechanismBroadcast.Content smbc = (StuntMechanismBroadcast.Content)broadcast.content;

			Dev.Log( "ChallengeManager listens to StuntMechanismBroadcast: {0}", smbc );

			if( smbc == StuntMechanismBroadcast.Content.Completed )
			{
				if( GetState() == State.ChallengeStarted )
				{
					SetState( State.ChallengeCompleted );
					BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.ChallengeCompleted ) );
				}
			}
			else if ( smbc == StuntMechanismBroadcast.Content.Failed )
			{
				if( GetState() == State.ChallengeStarted )
				{
					SetState( State.ChallengeFailed );
					BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.ChallengeFailed ) );
				}
			}
		}
		else if( broadcast.name == "StuntBroadcast" )
		{
			StuntBroadcast.Content s = (StuntBroadcast.Content)broadcast.content;

			Dev.Log( "ChallengeManager listens to StuntBroadcast: {0}", s );

			if( s == StuntBroadcast.Content.Start )
			{
				// selectedChallenge indexes m_Challenges: 0 is Novice and 3 is Pro, per Start's
				// mapping.
				SetState( State.ChallengeStarted );
				ActivateChallenge( Game.comp.selectedChallenge );
			}
			else if( s == StuntBroadcast.Content.Restart )
			{
				SetState( State.ChallengeStarted );
				RestartChallenge();
			}
			else if( s == StuntBroadcast.Content.ExitToGarage || s == StuntBroadcast.Content.ExitToMainMenu )
			{
				SetState( State.Unknown );
				DeactivateChallenge();
			}
		}
		else if( broadcast.name == "FailColliderBroadcast" )
		{
			FailColliderBroadcast.Content s = (FailColliderBroadcast.Content)broadcast.content;

			Dev.Log( "ChallengeManager listens to FailColliderBroadcast: {0}", s );

			if( s == FailColliderBroadcast.Content.ColliderHit )
			{
				if( GetState() == State.ChallengeStarted )
				{
					Dev.Log( "EndNow: ColliderHit" );
					m_CurrentChallenge.stuntMechanism.EndNow();
					SetState( State.ChallengeFailed );
					BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.ChallengeFailed ) );
				}
			}
		}

		return false;
	}

	public static ChallengeManager comp
	{
		get
		{
			return m_Component;
		}
	}

	public static uint numChallenges
	{
		get
		{
			return m_NumChallenges;
		}
	}

	public static string[] challengeName
	{
		get
		{
			return m_ChallengeHeadings;
		}
	}

	public Challenge currentChallenge
	{
		get
		{
			return m_CurrentChallenge;
		}
	}

	private void SetState( State state )
	{
		Dev.Log( "SetState: ChallengeManager setting state to {0}", state );
		m_State = state;
	}

	private State GetState()
	{
		Dev.Log( "GetState: ChallengeManager current state is {0}", m_State );
		return m_State;
	}

	protected virtual void Start()
	{
		m_Component = this;

		// Listens to four broadcast names. OnDestroy detaches the helper again.
		m_BroadcastListenerHelper = new BroadcastListenerHelper( BroadcastManager.comp, this, new string[] { "CarBroadcast", "StuntMechanismBroadcast", "StuntBroadcast", "FailColliderBroadcast" } ); 
		m_BroadcastListenerHelper.Attach();

		// This order fixes the index-to-difficulty mapping used by ActivateChallenge.
		m_Challenges[0] = m_NoviceChallenge;
		m_Challenges[1] = m_RookieChallenge;
		m_Challenges[2] = m_ExpertChallenge;
		m_Challenges[3] = m_ProChallenge;

		m_Challenges[0].difficulty = Challenge.ChallengeDifficulty.Novice;
		m_Challenges[1].difficulty = Challenge.ChallengeDifficulty.Rookie;
		m_Challenges[2].difficulty = Challenge.ChallengeDifficulty.Expert;
		m_Challenges[3].difficulty = Challenge.ChallengeDifficulty.Pro;
	}

	protected virtual void OnDestroy()
	{
		m_BroadcastListenerHelper.Detach();
	}

	private IEnumerator FailAfterDelayCoroutine()
	{
		yield return new WaitForSeconds( 2.0f );

		if( GetState() == State.ChallengeStarted ) // could already have failed due to another mechanism
		{
			SetState( State.ChallengeFailed );
			BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.ChallengeFailed ) );
		}
	}

	// reload text strings
	public static void SetUpChallengeHeadings()
	{
		m_ChallengeHeadings[0] = TextHandler.GetString("noviceMess");
		m_ChallengeHeadings[1] = TextHandler.GetString("rookieMess");
		m_ChallengeHeadings[2] = TextHandler.GetString("expertMess");
		m_ChallengeHeadings[3] = TextHandler.GetString("proMess");
	}

	protected void ActivateChallenge( uint index )
	{
		// Only one challenge may be current, so DeactivateChallenge must clear it first. An index
		// above 3 throws IndexOutOfRangeException.
		Dev.Assert( m_CurrentChallenge == null );
		m_CurrentChallenge = m_Challenges[index];
		m_CurrentChallenge.Activate();
		BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.ActivatedChallenge ) );
	}

	protected void RestartChallenge()
	{
		// Stopping by name cancels a pending delayed failure started with the same string, so a
		// restarted run is not failed by the earlier damage.
		StopCoroutine( "FailAfterDelayCoroutine" );
		m_CurrentChallenge.Restart();
		BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.RestartedChallenge ) );
	}

	protected void DeactivateChallenge()
	{
		StopCoroutine( "FailAfterDelayCoroutine" );
		m_CurrentChallenge.Deactivate();
		// Cleared so that the next ActivateChallenge passes its assert.
		m_CurrentChallenge = null;
		BroadcastManager.comp.QueueBroadcast( new ChallengeManagerBroadcast( ChallengeManagerBroadcast.Content.DeactivatedChallenge ) );
	}
}
