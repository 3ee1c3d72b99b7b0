using UnityEngine;

/// <summary>
/// Offers the rewards programme. Opening it raises onOpen; each of its buttons raises
/// onButtonPressed with the button's id.
/// </summary>
public class StigRewardsPopup : PopupBox
{
	public const int GoThereNow = 0;
	public const int NotNow = 1;
	public const int DontShowAgain = 2;

	public delegate void ButtonHandler( int button );

	public event EventHandler onOpen = delegate{};
	public event ButtonHandler onButtonPressed = delegate{};

	public NuiControlRenderer m_FontRenderer;

	protected override void Awake()
	{
		base.Awake();

		NuiText title = NuiText.Create( "title", m_FontRenderer, new Vector2( 0.0f, 150.0f ), "REWARDS", 0.8f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.M );
		title.parent = m_Root;

		NuiFlowingText text = NuiFlowingText.Create( "text", m_FontRenderer, new Vector2( 0.0f, 70.0f ), 700.0f, "WIN REAL REWARDS FOR YOUR STUNTS. FIND OUT HOW ON OUR REWARDS PAGE.", 0.5f, Color.white, Dravevia.UIDEPTH.M );
		text.alignment = Nui.Alignment.Centre;
		text.parent = m_Root;

		string[] labels = { "GO THERE NOW", "NOT NOW", "DON'T SHOW AGAIN" };
		Color[] colours = { Color.white, Color.red, Color.black };
		for( int i = 0; i < labels.Length; i++ )
		{
			int button = i;
			NuiTextButton textButton = NuiTextButton.Create( labels[ i ], m_FontRenderer, new Vector2( 0.0f, -60.0f - 80.0f * i ), labels[ i ], 0.7f, colours, Dravevia.UIDEPTH.M );
			textButton.parent = m_Root;
			textButton.onTouchEnded += delegate( NuiTextButton a, CustomTouch b )
			{
				onButtonPressed( button );
			};
		}

		m_Root.hiddenRecursive = true;
	}

	public override bool Open()
	{
		if( !base.Open() )
		{
			return false;
		}
		onOpen();
		return true;
	}
}
