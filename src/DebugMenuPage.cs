/*
 * Builds a developer page of text buttons that open everything in PlayerProgress, wipe saved
 * prefs, quit the app, create a local notification and start the rating prompt, plus a label
 * showing the system language. Start sets the broadcast names and the listening flag, builds the
 * controls under m_Root, then calls base.Start. OnDestroy turns listening off. Listen disables
 * input during popups and goes back on the Back broadcast.
 */
using UnityEngine;

public class DebugMenuPage : NewMenuPage
{
	public NuiControlRenderer m_FontRenderer;

    NuiContainer m_RootContainer;

    NuiTextButton m_OpenAll;
    NuiTextButton m_ResetSaveData;
    NuiTextButton m_DecreasePermits;

    protected override void Start()
    {
        // These broadcast names go with listenToBroadcasts; OnDestroy turns listening off again.
        broadcasts = new string[]
        {
            "WidgetBarBroadcast",
			"PopupBoxBroadcast"
        };
        listenToBroadcasts = true;

        CreatePage();

		base.Start();
    }

    protected override void OnDestroy()
    {
        listenToBroadcasts = false;
    }

    void CreatePage()
    {
        // Every button gets this same colour set.
        Color[] colours = { Color.white, Color.red, Color.black };

		float xPos = 0.0f;
        float yPos = 280.0f;
        // Each control sits 110 below the previous one, starting at y = 280: 280, 170, 60, -50 and
        // -160.
        float yMov = 110.0f;
        float scale = 1.3f;

        m_OpenAll = NuiTextButton.Create(null, m_FontRenderer, new Vector2(xPos, yPos), "(OPEN EVERYTHING)", scale, colours, Dravevia.UIDEPTH.T);
        m_OpenAll.parent = m_Root;
        m_OpenAll.onTouchEnded += ( NuiTextButton a, CustomTouch b ) =>
        {
            PlayerProgress.SetEverythingOpen(1);
        };
        yPos -= yMov;

        m_ResetSaveData = NuiTextButton.Create(null, m_FontRenderer, new Vector2(xPos, yPos), "(RESET SAVE DATA)", scale, colours, Dravevia.UIDEPTH.T);
        m_ResetSaveData.parent = m_Root;
        m_ResetSaveData.onTouchEnded += ( NuiTextButton a, CustomTouch b ) =>
        {
			//NOTE - Persist the text file prefs we're using right now.
			int reqd = PlayerPrefs.GetInt(Game.comp.textFiles.prefsKey_LastRequested, -1);
			int dwnld = PlayerPrefs.GetInt(Game.comp.textFiles.prefsKey_LastDownloaded, -1);

            PlayerPrefs.DeleteAll();

			if(reqd >= 0)
			{
				PlayerPrefs.SetInt(Game.comp.textFiles.prefsKey_LastRequested, reqd);
			}

			if(dwnld >= 0)
			{
				PlayerPrefs.SetInt(Game.comp.textFiles.prefsKey_LastDownloaded, dwnld);
			}
			
			// Rebuilds progress after the wipe and flags it for saving.
			PlayerProgress.InitialisePlayerProgress();
			PlayerProgress.SetNeedToSave(0xffff);
        };
        yPos -= yMov;

        NuiTextButton button = NuiTextButton.Create(null, m_FontRenderer, new Vector2(xPos, yPos), "(QUIT APP)", scale, colours, Dravevia.UIDEPTH.T);
        button.parent = m_Root;
        button.onTouchEnded += ( NuiTextButton a, CustomTouch b ) =>
        {
            Application.Quit();
        };
        yPos -= yMov;

        button = NuiTextButton.Create(null, m_FontRenderer, new Vector2(xPos, yPos), "(CREATE LOCAL NOTIFICATION)", scale, colours, Dravevia.UIDEPTH.T);
        button.parent = m_Root;
        button.onTouchEnded += ( NuiTextButton a, CustomTouch b ) =>
        {
            // Passes 30 and a fixed alert text to LocalNotifications.
            LocalNotifications.instance.CreateNew(30, "This is the alert text!");
        };
        yPos -= yMov;

        button = NuiTextButton.Create(null, m_FontRenderer, new Vector2(xPos, yPos), "(RATE APP)", scale, colours, Dravevia.UIDEPTH.T);
        button.parent = m_Root;
        button.onTouchEnded += ( NuiTextButton a, CustomTouch b ) =>
        {
            RateThisApp.instance.RateNow();
        };
        yPos -= yMov;

		// Shows Game.systemLanguage, anchored right at the top.
		NuiText languageText = NuiText.Create(null, m_FontRenderer, new Vector2(512.0f, 300.0f), Game.systemLanguage, 0.45f, Color.yellow, Dravevia.UIDEPTH.T);
        languageText.parent = m_Root;
        languageText.horizontalAnchor = Nui.HorizontalAnchor.Right;
        languageText.spacing = -2.0f;
    }
    
    /// <summary>
    /// Empty; Enable calls it after base.Enable.
    /// </summary>
    void UpdatePage()
    {

    }

    public override void Enable()
    {
        base.Enable();

        UpdatePage();
    }

    public override void Disable()
    {
        base.Disable();
    }

    /// <summary>
    /// A popup disables input on the whole page until it closes, and Back goes to the previous
    /// page; the method returns false in every case.
    /// </summary>
    public override bool Listen(IBroadcast broadcast)
    {
        if(broadcast.name == "PopupBoxBroadcast")
        {
            PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;
            if(content.action == PopupBoxBroadcast.Action.Created)
            {
                //Disable input
                m_Root.disabledRecursive = true;
            }
            else if(content.action == PopupBoxBroadcast.Action.Closed)
            {
                //Enable input
                m_Root.disabledRecursive = false;
            }
        }
        else if(broadcast.name == "WidgetBarBroadcast")
        {
            WidgetBarBroadcast.Content content = (WidgetBarBroadcast.Content)broadcast.content;
            if(content == WidgetBarBroadcast.Content.Back)
            {
                PreviousPage();
            }
        }

        return false;
    }
}
