using UnityEngine;

/// <summary>
/// Greets the player once a run; Back closes it.
/// </summary>
public class WelcomeBackPopupBox : PopupBox
{
	public NuiControlRenderer m_FontRenderer;

	protected override void Awake()
	{
		base.Awake();

		NuiText title = NuiText.Create( "title", m_FontRenderer, new Vector2( 0.0f, 120.0f ), "WELCOME BACK!", 0.8f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.M );
		title.parent = m_Root;

		NuiFlowingText text = NuiFlowingText.Create( "text", m_FontRenderer, new Vector2( 0.0f, 20.0f ), 700.0f, "YOUR CARS ARE WAITING. PICK A STUNT AND SHOW THEM WHAT YOU CAN DO.", 0.5f, Color.white, Dravevia.UIDEPTH.M );
		text.alignment = Nui.Alignment.Centre;
		text.parent = m_Root;

		m_Root.hiddenRecursive = true;
	}
}
