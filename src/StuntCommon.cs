using System.Collections;
using UnityEngine;

/// <summary>
/// The stunt scene's hub. Once the scene has started it queues StuntBroadcast Start, then Intro.
/// It answers StuntUI's requests: Play and PlayAgain (which restarts first) hand the car to the
/// player, using a race permit where one is needed, and show the permits popup instead when none
/// is left; NextChallenge loads the scene again on the next challenge; Garage, MainMenu and
/// NewStunt leave for the menu scene. It turns
/// ChallengeManager's result into rewards, the social snapshot and StuntBroadcast Completed or
/// Failed. The intro camera is switched off when the run starts and on again for the intro or a
/// restart.
/// </summary>
public class StuntCommon : CustomMonoBehaviour, IBroadcastListener
{
	public InStuntUI m_InStuntUI;
	public EndOfStuntPopupBox m_EndOfStuntPopupBox;
	public LevelPassUsedPopup m_LevelPassUsedPopup;
	public ComingSoonPopupBox m_ComingSoonPopupBox;
	public WonAMedalPopupBox m_WonAMedalPopupBox;
	public SocialPostConfirmPopupBox m_SocialPostConfirmPopupBox;
	public IntroCamera m_IntroCamera;
	public string m_MainMenuLevel = "MainMenu";

	static StuntCommon m_Component;

	public static StuntCommon comp { get { return m_Component; } }

	public InStuntUI inStuntUI { get { return m_InStuntUI; } }
	public EndOfStuntPopupBox endOfStuntPopupBox { get { return m_EndOfStuntPopupBox; } }
	public LevelPassUsedPopup levelPassUsedPopup { get { return m_LevelPassUsedPopup; } }
	public ComingSoonPopupBox comingSoonPopupBox { get { return m_ComingSoonPopupBox; } }
	public WonAMedalPopupBox WonAMedalPopupBox { get { return m_WonAMedalPopupBox; } }
	public SocialPostConfirmPopupBox socialPostConfirmPopupBox { get { return m_SocialPostConfirmPopupBox; } }

	protected override void Awake()
	{
		base.Awake();
		m_Component = this;
	}

	IEnumerator Start()
	{
		broadcasts = new string[] { "StuntUIBroadcast", "ChallengeManagerBroadcast", "StuntBroadcast" };
		listenToBroadcasts = true;

		// The scene's other listeners attach in their Start, so the stunt starts a frame later.
		yield return null;
		Queue( StuntBroadcast.Content.Start );
		Queue( StuntBroadcast.Content.Intro );
	}

	void OnDestroy()
	{
		listenToBroadcasts = false;
	}

	bool IBroadcastListener.Listen( IBroadcast broadcast )
	{
		if( broadcast.name == "StuntUIBroadcast" )
		{
			OnStuntUI( (StuntUIBroadcast.Content)broadcast.content );
		}
		else if( broadcast.name == "ChallengeManagerBroadcast" )
		{
			OnChallengeManager( (ChallengeManagerBroadcast.Content)broadcast.content );
		}
		else
		{
			StuntBroadcast.Content content = (StuntBroadcast.Content)broadcast.content;
			if( content == StuntBroadcast.Content.Play )
			{
				Car.PlayerIsInControl = true;
				m_IntroCamera.enabled = false;
			}
			else if( content == StuntBroadcast.Content.Intro || content == StuntBroadcast.Content.Restart )
			{
				m_IntroCamera.enabled = true;
			}
			else if( content == StuntBroadcast.Content.ExitToGarage || content == StuntBroadcast.Content.ExitToMainMenu )
			{
				// The goal ends here: the run's result is already kept as the last game played.
				Game.comp.selectedGoal = -1;
				Application.LoadLevel( m_MainMenuLevel );
			}
		}
		return false;
	}

	void OnStuntUI( StuntUIBroadcast.Content content )
	{
		Dev.Log( "StuntCommon listens to StuntUIBroadcast: {0}", content );
		switch( content )
		{
		case StuntUIBroadcast.Content.Play:
			if( UsePermit() )
			{
				Queue( StuntBroadcast.Content.Play );
			}
			break;
		case StuntUIBroadcast.Content.PlayAgain:
			if( UsePermit() )
			{
				Queue( StuntBroadcast.Content.Restart );
				Queue( StuntBroadcast.Content.Play );
			}
			break;
		case StuntUIBroadcast.Content.NextChallenge:
			if( Game.comp.selectedChallenge < ChallengeManager.numChallenges - 1 )
			{
				Game.comp.selectedChallenge++;
			}
			Application.LoadLevel( StuntDataManager.GetScene( (int)Game.comp.selectedStunt ) );
			break;
		case StuntUIBroadcast.Content.Garage:
			Queue( StuntBroadcast.Content.ExitToGarage );
			break;
		case StuntUIBroadcast.Content.MainMenu:
		case StuntUIBroadcast.Content.NewStunt:
			Queue( StuntBroadcast.Content.ExitToMainMenu );
			break;
		}
	}

	void OnChallengeManager( ChallengeManagerBroadcast.Content content )
	{
		Challenge challenge = ChallengeManager.comp.currentChallenge;
		if( content == ChallengeManagerBroadcast.Content.ActivatedChallenge || content == ChallengeManagerBroadcast.Content.RestartedChallenge )
		{
			Car.comp.Restart( challenge.m_CarStartPoint );
		}
		else if( content == ChallengeManagerBroadcast.Content.ChallengeCompleted )
		{
			Car.PlayerIsInControl = false;
			float score = challenge.stuntMechanism.score;
			if( Game.comp.IsPlayingGoal() )
			{
				RewardHandler.GoalCompleted( Game.comp.selectedGoal, score );
			}
			else
			{
				RewardHandler.ChallengeCompleted( Game.comp.selectedStunt, Game.comp.selectedChallenge, score );
			}
			SocialSnapshotCamera.instance.TakeSnapshot( challenge.socialSnapshotLookFrom, challenge.socialSnapshotLookAt );
			Queue( StuntBroadcast.Content.Completed );
		}
		else if( content == ChallengeManagerBroadcast.Content.ChallengeFailed )
		{
			Car.PlayerIsInControl = false;
			if( Game.comp.IsPlayingGoal() )
			{
				RewardHandler.GoalFailed( Game.comp.selectedGoal );
			}
			else
			{
				RewardHandler.ChallengeFailed( Game.comp.selectedStunt, Game.comp.selectedChallenge );
			}
			Queue( StuntBroadcast.Content.Failed );
		}
	}

	bool UsePermit()
	{
		if( PlayerProgress.IsPermitNeeded( Game.comp.selectedStunt, Game.comp.selectedChallenge ) )
		{
			if( PlayerProgress.GetRacePermits() == 0 )
			{
				Store.comp.OpenPermitsPopup( false );
				return false;
			}
			PlayerProgress.SetRacePermits( PlayerProgress.GetRacePermits() - 1 );
		}
		return true;
	}

	void Queue( StuntBroadcast.Content content )
	{
		BroadcastManager.comp.QueueBroadcast( new StuntBroadcast( content ) );
	}
}
