/*
 * A popup offering a stunt: Awake builds the title, description, buy button, cost icon and price
 * under m_Root, then hides it all. The owner fills it through the write-only properties, which
 * write straight into those controls, so they need Awake to have run first. A tap on the buy
 * button raises onBuyButtonReleased.
 */
using UnityEngine;

/// <summary>
/// Offers a stunt for its price in coins or dollars; the buy button raises onBuyButtonReleased.
/// </summary>
public class BuyStuntPopupBox : PopupBox
{
	/// <summary>
	/// Starts with an empty handler, so the button's lambda can raise it with no subscribers.
	/// </summary>
	public event EventHandler onBuyButtonReleased = delegate{};

	public NuiControlRenderer m_TextRenderer;

	NuiText m_Title;
	NuiText m_Description;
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
		// Dollars shows the second icon in Awake's list, and any other cost type the first.
		set { m_CostIcon.textureIndex = ( value == StuntDataManager.StuntCostType.Dollars ) ? 1 : 0; }
	}

	protected override void Awake()
	{
		base.Awake();
		m_Title = Utils.AddText( m_Root, "title", m_TextRenderer, new Vector2( 0.0f, 200.0f ), "" );
		m_Description = Utils.AddText( m_Root, "description", m_TextRenderer, new Vector2( 0.0f, 120.0f ), "" );

		NuiButton buy = Utils.AddButton( m_Root, "buy", m_BlendRenderer, new Vector2( 0.0f, -100.0f ), () => onBuyButtonReleased() );
		Utils.AddText( buy, "label", m_TextRenderer, new Vector2( -100.0f, 10.0f ), "BUY" );
		string[] icons = { "Icon_GoldNutMedium_Normal.png", "Icon_StigDollarMedium_Normal.png" };
		m_CostIcon = NuiMultiPicture.Create( "icon", m_BlendRenderer, new Vector2( 30.0f, 0.0f ), icons, Dravevia.UIDEPTH.M );
		// The icon and the price are children of the buy button, and their positions are set
		// beside its label.
		m_CostIcon.parent = buy;
		m_Cost = Utils.AddText( buy, "cost", m_TextRenderer, new Vector2( 120.0f, 10.0f ), "" );
		// Every control built here starts hidden.
		m_Root.hiddenRecursive = true;
	}
}
