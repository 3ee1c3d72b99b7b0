using UnityEngine;

/// <summary>
/// Shows the text about to be posted to a site; OK raises onOk with the site and the text.
/// </summary>
public class SocialPostConfirmPopupBox : PopupBox
{
	public enum Site
	{
		Facebook,
		Twitter
	}

	public delegate void PostHandler( Site site, string post );

	public event PostHandler onOk = delegate{};

	public NuiControlRenderer m_TextRenderer;

	Site m_Site;
	NuiFlowingText m_Post;

	protected override void Awake()
	{
		base.Awake();
		m_Post = NuiFlowingText.Create( "post", m_TextRenderer, new Vector2( -400.0f, 200.0f ), 800.0f, string.Empty, 0.6f, Color.white, Dravevia.UIDEPTH.M );
		m_Post.parent = m_Root;
		Utils.AddButton( m_Root, "ok", m_BlendRenderer, new Vector2( 0.0f, -200.0f ), () => onOk( m_Site, m_Post.text ) );
		m_Root.hiddenRecursive = true;
	}

	public void OpenForFacebook( string text )
	{
		OpenFor( Site.Facebook, text );
	}

	public void OpenForTwitter( string text )
	{
		OpenFor( Site.Twitter, text );
	}

	void OpenFor( Site site, string text )
	{
		m_Site = site;
		m_Post.text = text;
		Open();
	}
}
