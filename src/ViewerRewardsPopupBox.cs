using UnityEngine;

/// <summary>
/// The player's viewer figures; shown as a reward when viewers have just earned one, with the
/// prize wheel when showWheel is set.
/// </summary>
public class ViewerRewardsPopupBox : PopupBox
{
	public NuiControlRenderer m_TextRenderer;

	public bool showWheel { get; set; }

	bool m_ShowingAsReward;
	NuiText m_Title;
	NuiText m_Viewers;
	NuiPicture m_Wheel;

	protected override void Awake()
	{
		base.Awake();
		m_Title = Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 200.0f ), string.Empty );
		m_Viewers = Utils.AddText( m_Root, "viewers", m_TextRenderer, new Vector2( 0.0f, 100.0f ), string.Empty );
		m_Wheel = NuiPicture.Create( "wheel", m_BlendRenderer, new Vector2( 0.0f, -100.0f ), "PrizeWheel.png", Dravevia.UIDEPTH.M );
		m_Wheel.parent = m_Root;
		m_Root.hiddenRecursive = true;
		onBack += Close;
	}

	public void SetShowingAsReward( bool showingAsReward )
	{
		m_ShowingAsReward = showingAsReward;
	}

	public override bool Open()
	{
		if( !base.Open() )
		{
			return false;
		}
		m_Title.text = Dravevia.TextHandler.GetString( m_ShowingAsReward ? "viewerrewardMess" : "viewersMess" );
		m_Viewers.text = PlayerProgress.GetTotalViewerFigures().ToString();
		m_Wheel.hidden = !showWheel;
		return true;
	}
}
