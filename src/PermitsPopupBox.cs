using UnityEngine;

/// <summary>
/// The player's race permits, with what they are for, or as a reward when permits have just been
/// given.
/// </summary>
public class PermitsPopupBox : PopupBox
{
	public NuiControlRenderer m_TextRenderer;

	bool m_ShowingAsReward;
	NuiText m_Title;
	NuiText m_Permits;

	protected override void Awake()
	{
		base.Awake();
		m_Title = Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 200.0f ), string.Empty );
		m_Permits = Utils.AddText( m_Root, "permits", m_TextRenderer, new Vector2( 0.0f, 0.0f ), string.Empty );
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
		m_Title.text = Dravevia.TextHandler.GetString( m_ShowingAsReward ? "permitsrewardMess" : "permitsMess" );
		m_Permits.text = PlayerProgress.GetRacePermits().ToString();
		return true;
	}
}
