using UnityEngine;

/// <summary>
/// The menu after a stunt: play again, select stage, garage, main menu, new stunt (shown when a
/// stunt has just been opened) and OK. Opened with no race permits left, it teaches the first,
/// third or fifth permits lesson when that one is due; a refresh while the second is due teaches
/// that one. A lesson hides the other buttons until OK. With no race permits left, play again and
/// select stage are locked when the stage they start needs a permit.
/// </summary>
public class EndOfStuntPopupBox : PopupBox
{
	public event EventHandler onPlayAgain = delegate{};
	public event EventHandler onSelectStage = delegate{};
	public event EventHandler onGarage = delegate{};
	public event EventHandler onMainMenu = delegate{};
	public event EventHandler onOK = delegate{};
	public event EventHandler onNewStunt = delegate{};

	public NuiControlRenderer m_TextRenderer;
	public bool m_RefreshRequired = false;

	bool m_BackButtonHidden;
	bool m_SelectStageButtonHidden;
	NuiControl m_BackButton;
	NuiContainer m_Buttons;
	NuiButton m_PlayAgainButton;
	NuiButton m_SelectStageButton;
	NuiButton m_NewStuntButton;
	NuiText m_Lesson;

	public bool backButtonHidden { set { m_BackButtonHidden = value; } }
	public bool selectStageButtonHidden { set { m_SelectStageButtonHidden = value; } }

	protected override void Awake()
	{
		base.Awake();
		m_BackButton = System.Array.Find( m_Root.children, control => control.name == "back" );
		m_Buttons = NuiContainer.Create( "buttons", Vector2.zero );
		m_Buttons.parent = m_Root;
		m_PlayAgainButton = Utils.AddButton( m_Buttons, "play again", m_BlendRenderer, new Vector2( -300.0f, 100.0f ), () => onPlayAgain() );
		m_SelectStageButton = Utils.AddButton( m_Buttons, "select stage", m_BlendRenderer, new Vector2( 0.0f, 100.0f ), () => onSelectStage() );
		Utils.AddButton( m_Buttons, "garage", m_BlendRenderer, new Vector2( 300.0f, 100.0f ), () => onGarage() );
		Utils.AddButton( m_Buttons, "main menu", m_BlendRenderer, new Vector2( -300.0f, -100.0f ), () => onMainMenu() );
		m_NewStuntButton = Utils.AddButton( m_Buttons, "new stunt", m_BlendRenderer, new Vector2( 0.0f, -100.0f ), () => onNewStunt() );
		Utils.AddButton( m_Root, "ok", m_BlendRenderer, new Vector2( 300.0f, -100.0f ), () => onOK() );
		m_Lesson = Utils.AddText( m_Root, "lesson", m_TextRenderer, new Vector2( 0.0f, 200.0f ), string.Empty );
		m_Root.hiddenRecursive = true;
	}

	public override bool Open()
	{
		if( !base.Open() )
		{
			return false;
		}
		int lesson = 0;
		if( PlayerProgress.GetRacePermits() == 0 )
		{
			if( PlayerProgress.ShouldWeShowFirstPermitsLesson() )
			{
				lesson = 1;
				PlayerProgress.SetPermitLessonStatus( PlayerProgress.permitLessonStatusEnum.premitsAnnoucment1Shown );
			}
			else if( PlayerProgress.ShouldWeShowThirdPermitsLesson() )
			{
				lesson = 3;
				PlayerProgress.SetPermitLessonStatus( PlayerProgress.permitLessonStatusEnum.premitsAnnoucment2Shown );
			}
			else if( PlayerProgress.ShouldWeShowFifthPermitsLesson() )
			{
				lesson = 5;
				PlayerProgress.SetPermitLessonStatus( PlayerProgress.permitLessonStatusEnum.premitsAnnoucment3Shown );
			}
		}
		Refresh( lesson );
		return true;
	}

	void Update()
	{
		if( m_RefreshRequired )
		{
			m_RefreshRequired = false;
			int lesson = 0;
			if( PlayerProgress.ShouldWeShowSecondPermitsLesson() )
			{
				lesson = 2;
				PlayerProgress.SetPermitLessonStatus( PlayerProgress.permitLessonStatusEnum.premitsAnnoucment1DoneNeedingAnnouncment2 );
			}
			Refresh( lesson );
		}
	}

	void Refresh( int lesson )
	{
		m_Lesson.text = Dravevia.TextHandler.GetString( "permitslesson" + lesson + "Mess" );
		m_Lesson.hidden = ( lesson == 0 );
		m_Buttons.hiddenRecursive = ( lesson != 0 );
		if( lesson == 0 )
		{
			m_SelectStageButton.hiddenRecursive = m_SelectStageButtonHidden;
			m_NewStuntButton.hiddenRecursive = ( StuntRewards.GetDirectToNewlyOpenedStunt() == 0 );
			uint stunt = Game.comp.selectedStunt, challenge = Game.comp.selectedChallenge;
			bool noPermits = ( PlayerProgress.GetRacePermits() == 0 );
			m_PlayAgainButton.locked = noPermits && PlayerProgress.IsPermitNeeded( stunt, challenge );
			m_SelectStageButton.locked = noPermits && PlayerProgress.IsPermitNeeded( stunt, System.Math.Min( challenge + 1, ChallengeManager.numChallenges - 1 ) );
		}
		m_BackButton.hidden = m_BackButtonHidden || ( lesson != 0 );
	}
}
