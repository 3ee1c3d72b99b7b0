using UnityEngine;

/// <summary>
/// Tells the player a race permit was used; OK raises onOk.
/// </summary>
public class LevelPassUsedPopup : PopupBox
{
	public event EventHandler onOk = delegate{};

	public NuiControlRenderer m_TextRenderer;

	protected override void Awake()
	{
		base.Awake();
		Utils.AddText( m_Root, "message", m_TextRenderer, new Vector2( 0.0f, 100.0f ), Dravevia.TextHandler.GetString( "levelpassusedMess" ) );
		Utils.AddButton( m_Root, "ok", m_BlendRenderer, new Vector2( 0.0f, -100.0f ), () => onOk() );
		m_Root.hiddenRecursive = true;
	}
}
