using UnityEngine;

/// <summary>
/// Shown each time the top menu shows in builds that nag; Back closes it.
/// </summary>
public class NagPopupBox : PopupBox
{
	public NuiControlRenderer m_FontRenderer;

	protected override void Awake()
	{
		base.Awake();

		NuiText title = NuiText.Create( "title", m_FontRenderer, new Vector2( 0.0f, 120.0f ), "ENJOYING THE GAME?", 0.8f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.M );
		title.parent = m_Root;

		NuiFlowingText text = NuiFlowingText.Create( "text", m_FontRenderer, new Vector2( 0.0f, 20.0f ), 700.0f, "THERE ARE MORE STUNTS, CARS AND SOUVENIRS TO WIN. KEEP PLAYING!", 0.5f, Color.white, Dravevia.UIDEPTH.M );
		text.alignment = Nui.Alignment.Centre;
		text.parent = m_Root;

		m_Root.hiddenRecursive = true;
	}
}
