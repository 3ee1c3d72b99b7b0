using UnityEngine;

/// <summary>
/// Greets the player once a run; Back closes it.
/// </summary>
public class WelcomeBackPopupBox : PopupBox
{
	public NuiControlRenderer m_TextRenderer;

	protected override void Awake()
	{
		base.Awake();
		Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 100.0f ), "WELCOME BACK!" );
		Utils.AddText( m_Root, "message", m_TextRenderer, new Vector2( 0.0f, 0.0f ), "YOUR CARS ARE WAITING" );
		m_Root.hiddenRecursive = true;
	}
}
