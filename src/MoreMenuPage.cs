/*
 * Builds a menu page whose three buttons open other pages: goal challenges, collection and friend
 * challenges. It also shows a title and a count badge on the challenges button. Start builds the
 * widget tree under m_Root once, through CreatePage, CreateForeground and CreateMainButtons, then
 * creates the broadcast helper before base.Start. Each Enable calls RefreshPage to set the badge
 * and the challenges lock from goal and progress state, then enables the InfoBar. Disable turns
 * the InfoBar off before the base disable. Listen disables the whole page while a popup box is
 * open and steps back on the widget bar's Back.
 */
using UnityEngine;

public class MoreMenuPage : NewMenuPage
{
	/// <summary>
	/// Pages reached through GoToPage from the button handlers; they are assigned outside this
	/// class.
	/// </summary>
	public NewMenuPage m_GoalsMenuPage = null;
	public NewMenuPage m_CollectionMenuPage = null;
	public NewMenuPage m_FriendChallengesMenuPage = null;
	
	/// <summary>
	/// Used for all three buttons and the notification picture.
	/// </summary>
	public NuiControlRenderer m_BlendRenderer = null;
	public NuiControlRenderer m_SolidRenderer = null;
	/// <summary>
	/// Used only for the title text.
	/// </summary>
	public NuiControlRenderer m_GothicFontRenderer = null;
	/// <summary>
	/// Used for the button labels and the badge count.
	/// </summary>
	public NuiControlRenderer m_StencilFontRenderer = null;

	NuiContainer m_RootContainer = null;
	NuiContainer m_ForegroundContainer = null;

	NuiContainer m_ButtonsContainer = null;

	NuiButton m_ChallengesButton = null;
	NuiButton m_CollectionButton = null;
	NuiButton m_FriendChallengesButton = null;

	NuiPicture m_ChallengesNotificationPicture = null;

	NuiText m_TitleText = null;
	NuiText m_ChallengesText = null;
	NuiText m_CollectionText = null;

	NuiText m_ChallengesNotificationText = null;

	InfoBar m_InfoBar = null;

	/// <summary>
	/// Separate depths for the button, badge and text layers.
	/// </summary>
	float m_ButtonDepth = Dravevia.UIDEPTH.W;
	float m_NotificationDepth = Dravevia.UIDEPTH.V;
	float m_TextDepth = Dravevia.UIDEPTH.U;

	/// <summary>
	/// Applied to the title and to every button and badge label, including the ones drawn with the
	/// stencil renderer.
	/// </summary>
	float m_GothicSpacing = -2.0f;

	protected override void Start()
	{
		// CreatePage fetches m_InfoBar and builds the widgets, so they exist before base.Start and
		// any later Enable or Disable touches them.
		CreatePage();

		// The helper is built here; the base Enable attaches it while the page is shown.
		m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[]{ "PopupBoxBroadcast", "WidgetBarBroadcast" });

		base.Start();
	}

	void CreatePage()
	{
		// Taken from the same GameObject; Enable and Disable dereference it, so the component must
		// be present.
		m_InfoBar = GetComponent<InfoBar>();

		m_RootContainer = NuiContainer.Create("container", Vector2.zero);
		// All widgets hang under m_Root, which Listen disables recursively while a popup is open.
		m_RootContainer.parent = m_Root;

		CreateForeground();
	}

	void RefreshPage()
	{
		int[] goals = Goals.GetActiveGoals();
		int goalCount = goals.Length;

		// With no active goals the badge and its count text are hidden.
		m_ChallengesNotificationPicture.hiddenRecursive = goalCount == 0;

		if (goalCount > 0)
		{
			// Three active goals show "3", and ten or more show "!". With zero goals the old text
			// is kept, but the badge is hidden.
			m_ChallengesNotificationText.text = goalCount < 10 ? goalCount.ToString() : "!";
		}

		// Later checks override earlier ones. The button locks if goal 0 is unbeaten, the first
		// active goal is 1, 2 or 3, or no goal is active. GetEverythingOpen returning 1 unlocks it
		// in every case. For example, with two goals active and the first being goal 2 the button
		// locks, unless everything is open.
		bool lockChallenges = false;

		if(PlayerProgress.GetHasPlayerBeatenGoals(0) == 0)
		{
			lockChallenges = true;
		}
		else {
			if(Goals.GetFirstActiveGoalNumber() == 1
			   || Goals.GetFirstActiveGoalNumber() == 2
			   || Goals.GetFirstActiveGoalNumber() == 3)
			{
				lockChallenges = true;
			}
		}

		if(goalCount == 0)
		{
			lockChallenges = true;
		}

		if(PlayerProgress.GetEverythingOpen() == 1)
		{
			lockChallenges = false;
		}

		m_ChallengesButton.locked = lockChallenges;

		// A locked button also hides the badge, even when goals are active.
		if(lockChallenges)
		{
			m_ChallengesNotificationPicture.hiddenRecursive = true;
		}

		// The friend challenges button is hidden on every refresh, whatever the state.
		m_FriendChallengesButton.hiddenRecursive = true;
	}

	public override void Enable()
	{
		base.Enable();

		RefreshPage();

		m_InfoBar.Enable ();
	}

	public override void Disable()
	{
		// Runs in the reverse order of Enable, so the InfoBar goes off before the base disable.
		m_InfoBar.Disable ();

		base.Disable();
	}

	void CreateForeground()
	{
		m_ForegroundContainer = NuiContainer.Create("foreground", new Vector2(0f, 0f));
		m_ForegroundContainer.parent = m_RootContainer;

		// The title is right-anchored at (500, 290) at 0.6 scale, and its text is looked up by
		// key.
		m_TitleText = NuiText.Create("title", m_GothicFontRenderer, new Vector2(500f, 290f), Dravevia.TextHandler.GetString("moreMess"), new Vector2(0.6f, 0.6f), Color.gray, m_TextDepth);
		m_TitleText.horizontalAnchor = Nui.HorizontalAnchor.Right;
		m_TitleText.spacing = m_GothicSpacing;
		m_TitleText.parent = m_ForegroundContainer;

		CreateMainButtons();
	}

	void CreateMainButtons()
	{
		NuiControlRenderer blendRenderer = m_BlendRenderer;

		// The buttons sit at y 0, -130 and -260 relative to this container, 130 units apart.
		m_ButtonsContainer = NuiContainer.Create("buttons", new Vector2(280f, 160f));
		m_ButtonsContainer.parent = m_ForegroundContainer;

		m_ChallengesButton = NuiButton.Create("challenges button", blendRenderer, new Vector2(0f, 0f), "GreenButton_Normal.png", "GreenButton_Pressed.png", "ButtonGray_880x192_Normal.png", m_ButtonDepth);
		m_ChallengesButton.horizontalAnchor = Nui.HorizontalAnchor.Center;
		m_ChallengesButton.downTouchOffset = new Nui.TouchOffset(15f); 
		m_ChallengesButton.upTouchOffset = new Nui.TouchOffset(15f); 
		m_ChallengesButton.parent = m_ButtonsContainer;
		// Plays the select sound, then navigates; the other two buttons follow the same pattern.
		m_ChallengesButton.onTouchEnded += delegate(NuiButton a, CustomTouch b) {
			UIAudio.comp.Play (UIAudio.Clip.DefaultSelect);
			GoToPage(m_GoalsMenuPage);
		};

		m_CollectionButton = NuiButton.Create("collection button", blendRenderer, new Vector2(0f, -130f), "GreenButton_Normal.png", "GreenButton_Pressed.png", "ButtonGray_880x192_Normal.png", m_ButtonDepth);
		m_CollectionButton.horizontalAnchor = Nui.HorizontalAnchor.Center;
		m_CollectionButton.downTouchOffset = new Nui.TouchOffset(15f); 
		m_CollectionButton.upTouchOffset = new Nui.TouchOffset(15f); 
		m_CollectionButton.parent = m_ButtonsContainer;
		m_CollectionButton.onTouchEnded += delegate(NuiButton a, CustomTouch b) {
			UIAudio.comp.Play (UIAudio.Clip.DefaultSelect);
			GoToPage(m_CollectionMenuPage);
		}; 
		// Parented to the challenges button at x -220, so it moves with that button and is hidden
		// with it.
		m_ChallengesNotificationPicture = NuiPicture.Create("notification", blendRenderer, new Vector2(-220f, 0f), "Alert_Normal.png", m_NotificationDepth);
		m_ChallengesNotificationPicture.parent = m_ChallengesButton;

		m_FriendChallengesButton = NuiButton.Create("friend challenges button", blendRenderer, new Vector2(0f, -260f), "GreenButton_Normal.png", "GreenButton_Pressed.png", "ButtonGray_880x192_Normal.png", m_ButtonDepth);
		m_FriendChallengesButton.horizontalAnchor = Nui.HorizontalAnchor.Center;
		m_FriendChallengesButton.downTouchOffset = new Nui.TouchOffset(15f); 
		m_FriendChallengesButton.upTouchOffset = new Nui.TouchOffset(15f); 
		m_FriendChallengesButton.parent = m_ButtonsContainer;
		m_FriendChallengesButton.onTouchEnded += delegate(NuiButton a, CustomTouch b) {
			UIAudio.comp.Play (UIAudio.Clip.DefaultSelect);
			GoToPage(m_FriendChallengesMenuPage);
		}; 

		NuiControlRenderer stencilRenderer = m_StencilFontRenderer;
		float smallTextSize = 0.65f;
		// The label size is 0.65 - 0.05 = 0.6, raised 27 units inside its button.
		m_ChallengesText = NuiText.Create("text", stencilRenderer, new Vector2(0f, 27f), "DAILY CHALLENGES", smallTextSize - 0.05f, Color.white, m_TextDepth);
		m_ChallengesText.horizontalAnchor = Nui.HorizontalAnchor.Center;
		m_ChallengesText.spacing = m_GothicSpacing;
		m_ChallengesText.parent = m_ChallengesButton;

		m_CollectionText = NuiText.Create("text", stencilRenderer, new Vector2(0f, 27f), "SOUVENIRS", smallTextSize - 0.05f, Color.white, m_TextDepth);
		m_CollectionText.horizontalAnchor = Nui.HorizontalAnchor.Center;
		m_CollectionText.spacing = m_GothicSpacing;
		m_CollectionText.parent = m_CollectionButton;

		// Kept only as a local, because this label never changes after creation.
		NuiText friendChallengesText = NuiText.Create("text", stencilRenderer, new Vector2(0f, 27f), "FRIEND CHALLENGES", smallTextSize - 0.05f, Color.white, m_TextDepth);
		friendChallengesText.horizontalAnchor = Nui.HorizontalAnchor.Center;
		friendChallengesText.spacing = m_GothicSpacing;
		friendChallengesText.parent = m_FriendChallengesButton;

		// The badge count is smaller, at 0.65 - 0.10 = 0.55.
		smallTextSize = smallTextSize - 0.10f;

		// Shows "!" until RefreshPage writes the goal count.
		m_ChallengesNotificationText = NuiText.Create("text", stencilRenderer, new Vector2(0f, 25f), "!", smallTextSize, Color.white, m_TextDepth);
		m_ChallengesNotificationText.horizontalAnchor = Nui.HorizontalAnchor.Center;
		m_ChallengesNotificationText.spacing = m_GothicSpacing;
		m_ChallengesNotificationText.parent = m_ChallengesNotificationPicture;
	}

	public override bool Listen(IBroadcast broadcast)
	{
		if (broadcast.name == "PopupBoxBroadcast")
		{
			// The cast relies on the content type matching the broadcast name.
			PopupBoxBroadcast.Content theContent = (PopupBoxBroadcast.Content)broadcast.content;
			if (theContent.action == PopupBoxBroadcast.Action.Opened)
			{
				// Disabling the root recursively blocks touches on every page widget while the
				// popup is open.
				m_Root.disabledRecursive = true;
			}
			else if (theContent.action == PopupBoxBroadcast.Action.Closed)
			{
				m_Root.disabledRecursive = false;
			}
		}
		else if (broadcast.name == "WidgetBarBroadcast")
		{
			WidgetBarBroadcast.Content theContent = (WidgetBarBroadcast.Content)broadcast.content;
			if(theContent == WidgetBarBroadcast.Content.Back)
			{
				PreviousPage();
			}
		}
		// Returns false for every broadcast, handled or not.
		return false;
	}
}
