using UnityEngine;

/// <summary>
/// Shows the silver or gold medal just won, with the prize wheel when showWheel is set.
/// </summary>
public class WonAMedalPopupBox : PopupBox
{
	public bool showWheel { get; set; }

	NuiMultiPicture m_Medal;
	NuiPicture m_Wheel;

	protected override void Awake()
	{
		base.Awake();
		m_Medal = NuiMultiPicture.Create( "medal", m_BlendRenderer, new Vector2( 0.0f, 100.0f ), new string[] { "Medal_Silver.png", "Medal_Gold.png" }, Dravevia.UIDEPTH.M );
		m_Medal.parent = m_Root;
		m_Wheel = NuiPicture.Create( "wheel", m_BlendRenderer, new Vector2( 0.0f, -150.0f ), "PrizeWheel.png", Dravevia.UIDEPTH.M );
		m_Wheel.parent = m_Root;
		m_Root.hiddenRecursive = true;
	}

	public override bool Open()
	{
		if( !base.Open() )
		{
			return false;
		}
		m_Medal.textureIndex = StuntRewards.haveyoujustBeatenGold ? 1 : 0;
		m_Wheel.hidden = !showWheel;
		return true;
	}
}
