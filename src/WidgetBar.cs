using UnityEngine;

/// <summary>
/// The bar of widgets over the menu pages. Its Back button queues WidgetBarBroadcast Back, which
/// the enabled page hears. It takes no touches while a popup is open. It holds the XP and
/// viewer rewards popups that the stunt scene opens.
/// </summary>
public class WidgetBar : CustomMonoBehaviour, IBroadcastListener
{
	public NuiControlRenderer m_BlendRenderer;
	public XpPopupBox m_XpPopupBox;
	public ViewerRewardsPopupBox m_ViewerRewardsPopupBox;

	static WidgetBar m_Component;

	NuiRoot m_Root;

	public static WidgetBar comp { get { return m_Component; } }

	protected override void Awake()
	{
		base.Awake();
		m_Component = this;
	}

	void Start()
	{
		m_Root = NuiRoot.Create( name, transform );

		NuiButton backButton = NuiButton.Create( "back", m_BlendRenderer, new Vector2( -440.0f, 300.0f ), "Button_Back_Normal.png", "Button_Back_Pressed.png", Dravevia.UIDEPTH.U );
		backButton.parent = m_Root;
		backButton.onTouchEnded += delegate( NuiButton button, CustomTouch touch )
		{
			UIAudio.comp.Play( UIAudio.Clip.DefaultSelect );
			BroadcastManager.comp.QueueBroadcast( new WidgetBarBroadcast( WidgetBarBroadcast.Content.Back ) );
		};

		broadcasts = new string[] { "PopupBoxBroadcast" };
		listenToBroadcasts = true;
	}

	void OnDestroy()
	{
		listenToBroadcasts = false;
	}

	public bool Listen( IBroadcast broadcast )
	{
		PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;
		if( content.action == PopupBoxBroadcast.Action.Opened )
		{
			m_Root.disabledRecursive = true;
		}
		else if( content.action == PopupBoxBroadcast.Action.Closed )
		{
			m_Root.disabledRecursive = false;
		}
		return false;
	}
}
