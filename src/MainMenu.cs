using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the menu pages: shows the first page once the scene's components have started, and keeps
/// the history of pages that PreviousPage goes back through. A page change happens on the next
/// frame, so a page can ask for one while a broadcast is being delivered to it. It leaves the
/// menu on MainMenuBroadcast.
/// </summary>
public class MainMenu : MonoBehaviour, IBroadcastListener
{
    public NewMenuPage m_FirstPage;
    public NewMenuPage m_StageSelectPage;
    /// <summary>
    /// Set in builds that nag the player each time the top menu shows.
    /// </summary>
    public bool m_ShowNagPopupBox = false;

    /// <summary>
    /// The welcome popup shows once a run.
    /// </summary>
    static bool s_WelcomePopupBoxShown = false;

    static MainMenu m_Component;

    Stack<NewMenuPage> m_History = new Stack<NewMenuPage>();
    NewMenuPage m_CurrentPage;
    BroadcastListenerHelper m_BroadcastListenerHelper;

    public static MainMenu comp { get { return m_Component; } }

    public static Color lockedButtonColour { get { return new Color(0.5f, 0.5f, 0.5f); } }

    public bool canShowWelcomePopupBox { get { return !s_WelcomePopupBoxShown; } }

    public bool canShowNagPopupBox { get { return m_ShowNagPopupBox; } }

    void Awake()
    {
        m_Component = this;
    }

    void Start()
    {
        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] { "MainMenuBroadcast" });
        m_BroadcastListenerHelper.Attach();
        GoToPage(m_FirstPage);
    }

    void Update()
    {
        Achievements.AchievementsUpdateEveryFrameFromFrontEnd();
    }

    void OnDestroy()
    {
        m_BroadcastListenerHelper.Detach();
    }

    /// <summary>
    /// OpenStunt loads the selected stunt's scene. The garage is not among the game's scenes, so
    /// OpenGarage loads the stunt's scene too, with Game's selected car. A stage that needs a race
    /// permit while the player has none stays in the menu and shows the permits popup.
    /// </summary>
    public bool Listen(IBroadcast broadcast)
    {
        Dev.Log("MainMenu: {0} stunt {1} car {2}", broadcast.content, Game.comp.selectedStunt, Game.comp.selectedCar);
        if (PlayerProgress.IsPermitNeeded(Game.comp.selectedStunt, Game.comp.selectedChallenge) && PlayerProgress.GetRacePermits() == 0)
        {
            Store.comp.OpenPermitsPopup(false);
            return false;
        }
        Application.LoadLevel(StuntDataManager.GetScene((int)Game.comp.selectedStunt));
        return false;
    }

    public void WelcomePopupBoxHasBeenShown()
    {
        s_WelcomePopupBoxShown = true;
    }

    public void GoToPage(NewMenuPage page)
    {
        StartCoroutine(ShowPage(page, true));
    }

    /// <summary>
    /// Does nothing on the first page.
    /// </summary>
    public void PreviousPage()
    {
        if (m_History.Count > 0)
        {
            StartCoroutine(ShowPage(m_History.Pop(), false));
        }
    }

    IEnumerator ShowPage(NewMenuPage page, bool keepHistory)
    {
        yield return null;

        if (m_CurrentPage != null)
        {
            m_CurrentPage.Disable();
            if (keepHistory)
            {
                m_History.Push(m_CurrentPage);
            }
        }
        m_CurrentPage = page;
        page.Enable();
    }
}
