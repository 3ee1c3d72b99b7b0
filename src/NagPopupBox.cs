using UnityEngine;

/// <summary>
/// Shown each time the top menu shows in builds that nag; Back closes it.
/// </summary>
public class NagPopupBox : PopupBox
{
	public NuiControlRenderer m_TextRenderer;

	protected override void Awake()
	{
		base.Awake();
		Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 100.0f ), "ENJOYING THE GAME?" );
		Utils.AddText( m_Root, "message", m_TextRenderer, new Vector2( 0.0f, 0.0f ), "THERE IS MORE TO WIN. KEEP PLAYING!" );
		m_Root.hiddenRecursive = true;
	}
}
