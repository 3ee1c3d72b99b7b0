/*
 * Builds one tab button for each stunt group, laid out left to right, and keeps the selected
 * group's tab tinted yellow and the others white. The bar starts hidden; Enable shows it and
 * recolours the tabs, Select changes the group only when it differs, and Listen disables all
 * touches between a popup's Opened and Closed broadcasts.
 */
using UnityEngine;

/// <summary>
/// The stunts page's tab bar, one tab for each stunt group; touching a tab selects its group and
/// raises onSelectedGroupChanged. It opens on the group that SetGroupToShow last asked for, once.
/// It takes no touches while a popup is open.
/// </summary>
public class StuntGroupsBar : CustomMonoBehaviour, IBroadcastListener
{
	public delegate void SelectedGroupChangedHandler( int selectedGroup );

	public event SelectedGroupChangedHandler onSelectedGroupChanged = delegate{};

	public NuiControlRenderer m_BlendRenderer;
	public NuiControlRenderer m_TextRenderer;

	static int s_GroupToShow = 0;

	NuiRoot m_Root;
	NuiButton[] m_Tabs;
	int m_SelectedStuntGroup;

	public int selectedStuntGroup { get { return m_SelectedStuntGroup; } }

	public static void SetGroupToShow( int group )
	{
		s_GroupToShow = group;
	}

	protected override void Awake()
	{
		base.Awake();
		m_SelectedStuntGroup = s_GroupToShow;
		// Resetting to 0 makes a request apply only to the next bar created; without a fresh
		// SetGroupToShow call, a later bar opens on group 0.
		s_GroupToShow = 0;

		m_Root = NuiRoot.Create( name + " groups", transform );
		m_Tabs = new NuiButton[StuntDataManager.GetTotalNumberOfStuntGroups()];
		for( int group = 0; group < m_Tabs.Length; group++ )
		{
			// A copy made on each pass, so each tab's lambda selects its own group instead of the
			// shared loop variable's final value.
			int tabGroup = group;
			// Tabs sit 220 units apart from x = -330: group 0 at -330, group 3 at 330.
			m_Tabs[group] = Utils.AddButton( m_Root, "group " + ( group + 1 ), m_BlendRenderer, new Vector2( -330.0f + group * 220.0f, 250.0f ), () => Select( tabGroup ) );
			Utils.AddText( m_Tabs[group], "label", m_TextRenderer, new Vector2( 0.0f, 10.0f ), Dravevia.TextHandler.GetString( "stuntgroup" + ( group + 1 ) + "Mess" ).ToUpper() );
		}
		Disable();
	}

	void Start()
	{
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

	public void Enable()
	{
		m_Root.hiddenRecursive = false;
		Refresh();
	}

	public void Disable()
	{
		m_Root.hiddenRecursive = true;
	}

	void Select( int group )
	{
		// Touching the tab already selected neither recolours the tabs nor raises the event.
		if( group != m_SelectedStuntGroup )
		{
			m_SelectedStuntGroup = group;
			Refresh();
			onSelectedGroupChanged( group );
		}
	}

	void Refresh()
	{
		for( int group = 0; group < m_Tabs.Length; group++ )
		{
			m_Tabs[group].upColour = ( group == m_SelectedStuntGroup ) ? Dravevia.UIColours.YELLOW : Color.white;
		}
	}
}
