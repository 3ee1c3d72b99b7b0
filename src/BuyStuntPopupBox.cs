using UnityEngine;

/// <summary>
/// Offers a stunt for its price in coins or dollars; the buy button raises onBuyButtonReleased.
/// </summary>
public class BuyStuntPopupBox : PopupBox
{
	public event EventHandler onBuyButtonReleased = delegate{};

	public NuiControlRenderer m_FontRenderer;

	NuiText m_Title;
	NuiFlowingText m_Description;
	NuiText m_Cost;
	NuiMultiPicture m_CostIcon;

	public string titleText { set { m_Title.text = value; } }

	public string descriptionText { set { m_Description.text = value; } }

	public int cost { set { m_Cost.text = value.ToString(); } }

	/// <summary>
	/// Coins or dollars, shown by the icon beside the price.
	/// </summary>
	public StuntDataManager.StuntCostType costType
	{
		set
		{
			m_CostIcon.textureIndex = ( value == StuntDataManager.StuntCostType.Dollars ) ? 1 : 0;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_Title = NuiText.Create( "title", m_FontRenderer, new Vector2( 0.0f, 150.0f ), "", 0.8f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.M );
		m_Title.parent = m_Root;

		m_Description = NuiFlowingText.Create( "description", m_FontRenderer, new Vector2( 0.0f, 70.0f ), 700.0f, "", 0.5f, Color.white, Dravevia.UIDEPTH.M );
		m_Description.alignment = Nui.Alignment.Centre;
		m_Description.parent = m_Root;

		NuiButton buy = NuiButton.Create( "buy", m_BlendRenderer, new Vector2( 0.0f, -120.0f ), "ButtonGreen_480x160_Normal.png", "ButtonGreen_480x160_Pressed.png", Dravevia.UIDEPTH.M );
		buy.parent = m_Root;
		buy.onTouchEnded += delegate( NuiButton a, CustomTouch b )
		{
			onBuyButtonReleased();
		};

		NuiText buyText = NuiText.Create( "text", m_FontRenderer, new Vector2( -80.0f, 28.0f ), "BUY", 0.6f, Color.white, Dravevia.UIDEPTH.M );
		buyText.parent = buy;

		string[] icons = { "Icon_GoldNutMedium_Normal.png", "Icon_StigDollarMedium_Normal.png" };
		m_CostIcon = NuiMultiPicture.Create( "icon", m_BlendRenderer, new Vector2( 40.0f, 0.0f ), icons, Dravevia.UIDEPTH.M );
		m_CostIcon.parent = buy;

		m_Cost = NuiText.Create( "cost", m_FontRenderer, new Vector2( 120.0f, 28.0f ), "0", 0.6f, Color.white, Dravevia.UIDEPTH.M );
		m_Cost.parent = buy;

		m_Root.hiddenRecursive = true;
	}
}
