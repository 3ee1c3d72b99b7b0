using UnityEngine;

/// <summary>
/// Tells the player a feature is coming soon; OK raises onOk.
/// </summary>
public class ComingSoonPopupBox : PopupBox
{
	public event EventHandler onOk = delegate{};

	public NuiControlRenderer m_TextRenderer;

	protected override void Awake()
	{
		base.Awake();
		Utils.AddText( m_Root, "message", m_TextRenderer, new Vector2( 0.0f, 100.0f ), Dravevia.TextHandler.GetString( "comingsoonMess" ) );
		Utils.AddButton( m_Root, "ok", m_BlendRenderer, new Vector2( 0.0f, -100.0f ), () => onOk() );
		m_Root.hiddenRecursive = true;
	}
}
