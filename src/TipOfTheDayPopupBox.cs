using UnityEngine;

/// <summary>
/// Shows one tip a day, the day number picking it; Back closes it.
/// </summary>
public class TipOfTheDayPopupBox : PopupBox
{
	public NuiControlRenderer m_FontRenderer;

	static readonly string[] s_Tips =
	{
		"WIN A TROPHY ON THE PRO CHALLENGE OF EVERY STUNT IN A GROUP TO OPEN THE NEXT GROUP.",
		"PLAYING A CHALLENGE YOU HAVE ALREADY WON TAKES A RACE PERMIT.",
		"SPEND YOUR COINS AND DOLLARS ON NEW STUNTS IN THE STUNTS MENU.",
		"TRY ACCELEROMETER STEERING IN THE SETTINGS, AND SET HOW SENSITIVE IT IS.",
	};

	NuiFlowingText m_Text;

	protected override void Awake()
	{
		base.Awake();

		NuiText title = NuiText.Create( "title", m_FontRenderer, new Vector2( 0.0f, 120.0f ), "TIP OF THE DAY", 0.8f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.M );
		title.parent = m_Root;

		m_Text = NuiFlowingText.Create( "text", m_FontRenderer, new Vector2( 0.0f, 20.0f ), 700.0f, "", 0.5f, Color.white, Dravevia.UIDEPTH.M );
		m_Text.alignment = Nui.Alignment.Centre;
		m_Text.parent = m_Root;

		m_Root.hiddenRecursive = true;
	}

	public override bool Open()
	{
		m_Text.text = s_Tips[ PlayerProgress.GetTodaysDayNum() % s_Tips.Length ];
		return base.Open();
	}
}
