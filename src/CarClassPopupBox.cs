using UnityEngine;

/// <summary>
/// The classes of car for the selected stunt's selected stage: compact, sports and utility. A
/// class that the stage forbids is locked; touching an open one raises onCarClassReleased with it
/// (0 compact, 1 sports, 2 utility).
/// </summary>
public class CarClassPopupBox : PopupBox
{
	public delegate void CarClassHandler( uint carClass );

	public event CarClassHandler onCarClassReleased = delegate{};

	public NuiControlRenderer m_TextRenderer;

	NuiButton[] m_Classes;

	protected override void Awake()
	{
		base.Awake();
		string[] names = { "compact", "sports", "utility" };
		m_Classes = new NuiButton[names.Length];
		for( uint carClass = 0; carClass < m_Classes.Length; carClass++ )
		{
			uint buttonClass = carClass;
			m_Classes[carClass] = Utils.AddButton( m_Root, names[carClass], m_BlendRenderer, new Vector2( 0.0f, 140.0f - carClass * 140.0f ), () => onCarClassReleased( buttonClass ) );
			m_Classes[carClass].lockedColour = MainMenu.lockedButtonColour;
			Utils.AddText( m_Classes[carClass], "label", m_TextRenderer, new Vector2( 0.0f, 10.0f ), Dravevia.TextHandler.GetString( names[carClass] + "Mess" ) );
		}
		m_Root.hiddenRecursive = true;
		onBack += Close;
	}

	public override bool Open()
	{
		if( !base.Open() )
		{
			return false;
		}
		bool noSmall, noMedium, noLarge;
		StuntCarPartDataManager.IsChassisTypeAllowed( StuntDataManager.GetScene( (int)Game.comp.selectedStunt ), (int)Game.comp.selectedChallenge, out noSmall, out noMedium, out noLarge );
		m_Classes[0].locked = noSmall;
		m_Classes[1].locked = noMedium;
		m_Classes[2].locked = noLarge;
		return true;
	}
}
