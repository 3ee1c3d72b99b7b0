/*
 * Builds the rewards offer on PopupBox's hidden root and reports the player's choice through
 * events.
 */
using UnityEngine;

/// <summary>
/// Offers the rewards programme. Opening it raises onOpen; each of its buttons raises
/// onButtonPressed with the button's id.
/// </summary>
public class StigRewardsPopup : PopupBox
{
	/// <summary>
	/// Each id equals its button's index in the labels array, so onButtonPressed receives these
	/// values.
	/// </summary>
	public const int GoThereNow = 0;
	public const int NotNow = 1;
	public const int DontShowAgain = 2;

	public delegate void ButtonHandler( int button );

	public event EventHandler onOpen = delegate{};
	public event ButtonHandler onButtonPressed = delegate{};

	public NuiControlRenderer m_TextRenderer;

	protected override void Awake()
	{
		base.Awake();
		Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 200.0f ), "WIN REAL REWARDS FOR YOUR STUNTS" );

		string[] labels = { "GO THERE NOW", "NOT NOW", "DON'T SHOW AGAIN" };
		for( int i = 0; i < labels.Length; i++ )
		{
			// A fresh copy each pass gives every lambda its own index rather than the shared loop
			// variable.
			int button = i;
			// Buttons sit 170 units apart downward from y 60: 60, -110 and -280.
			NuiButton buttonControl = Utils.AddButton( m_Root, labels[ i ], m_BlendRenderer, new Vector2( 0.0f, 60.0f - 170.0f * i ), () => onButtonPressed( button ) );
			Utils.AddText( buttonControl, "label", m_TextRenderer, new Vector2( 0.0f, 10.0f ), labels[ i ] );
		}
		m_Root.hiddenRecursive = true;
	}

	public override bool Open()
	{
		// onOpen fires only on a real opening, not when the popup was open already.
		if( !base.Open() )
		{
			return false;
		}
		onOpen();
		return true;
	}
}
