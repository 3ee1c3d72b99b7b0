/*
 * Picks the tip text on each Open, before the base popup opens, so the popup appears with the
 * day's tip.
 */
using UnityEngine;

/// <summary>
/// Shows one tip a day, the day number picking it; Back closes it.
/// </summary>
public class TipOfTheDayPopupBox : PopupBox
{
	public NuiControlRenderer m_TextRenderer;

	static readonly string[] s_Tips =
	{
		"A PRO TROPHY ON EVERY STUNT OF A GROUP OPENS THE NEXT",
		"PLAYING A CHALLENGE YOU HAVE WON TAKES A RACE PERMIT",
		"SPEND COINS AND DOLLARS ON NEW STUNTS",
		"TRY ACCELEROMETER STEERING IN THE SETTINGS",
	};

	NuiText m_Tip;

	protected override void Awake()
	{
		base.Awake();
		Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 100.0f ), "TIP OF THE DAY" );
		m_Tip = Utils.AddText( m_Root, "tip", m_TextRenderer, new Vector2( 0.0f, 0.0f ), "" );
		m_Root.hiddenRecursive = true;
	}

	public override bool Open()
	{
		// The day number wraps over the four tips: day 9 gives 9 % 4 = 1, the second tip.
		m_Tip.text = s_Tips[ PlayerProgress.GetTodaysDayNum() % s_Tips.Length ];
		return base.Open();
	}
}
