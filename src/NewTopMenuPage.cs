/*
 * Builds and runs the game's top-level menu page. Start creates a tree of containers, buttons,
 * labels and count badges under the page root. It also wires the QuickPlay component's play event
 * and the popup boxes' callbacks, and subscribes to popup broadcasts. Each Enable refreshes the
 * badges, button locks and shortcut layout from player progress and config, then may start one
 * delayed popup coroutine, which Disable cancels. While any popup box is open the whole page is
 * disabled through Listen, and Update pulses the store button's colour whenever one of the
 * player's currencies runs low.
 */
#define ASSERT
#define ENABLED

using UnityEngine;
using System.IO;
using System.Collections;

/// <summary>
/// Menu page subclass. The public fields must be set before Start runs, because CreatePage and the
/// popup wiring dereference them without null checks.
/// </summary>
public class NewTopMenuPage : NewMenuPage
{
    /// <summary>
    /// Popup boxes this page opens itself: Start attaches their close and follow-up callbacks, and
    /// the coroutines below open them after a delay.
    /// </summary>
    public WelcomeBackPopupBox      m_WelcomeBackPopupBox;
    public TipOfTheDayPopupBox      m_TipOfTheDayPopupBox;
    public ComingSoonPopupBox       m_ComingSoonPopupBox;
    public NagPopupBox              m_NagPopupBox;
    public StigRewardsPopup         m_StigRewardsPopup;

    /// <summary>
    /// Destination pages passed to GoToPage by the More button, the debug touch area and the store
    /// button.
    /// </summary>
    public NewMenuPage              m_MoreMenuPage;
    public NewMenuPage              m_DebugMenuPage;
    public NewMenuPage              m_StigStoreMenuPage;

    /// <summary>
    /// Renderers handed to the Nui Create calls: blend for button and badge images, solid for the
    /// debug touch area, gothic and stencil for text.
    /// </summary>
    public NuiControlRenderer       m_BlendRenderer;
    public NuiControlRenderer       m_SolidRenderer;
    public NuiControlRenderer       m_GothicFontRenderer;
    public NuiControlRenderer       m_StencilFontRenderer;

    /// <summary>
    /// Container hierarchy: root (under m_Root), then foreground, then the buttons and shortcuts
    /// containers. Badges and texts are parented to their buttons, so they move and hide with them.
    /// </summary>
    private NuiContainer            m_RootContainer;
    private NuiContainer            m_ForegroundContainer;
    private NuiContainer            m_ButtonsContainer;
    private NuiContainer            m_ShortcutsContainer;

    /// <summary>
    /// Count and sale badges. UpdatePage toggles hiddenRecursive on them, so the text parented to
    /// each badge hides along with it.
    /// </summary>
    private NuiPicture              m_StuntsNotificationPicture;
    private NuiPicture              m_MoreNotificationPicture;
    private NuiPicture              m_SalePicture;

    private NuiButton               m_StuntsButton;
    private NuiButton               m_MoreButton;       
    private NuiButton               m_StigStoreButton;
    private NuiButton               m_OpenFeintButton;
    private NuiButton               m_GameCenterButton;
    private NuiButton               m_AchievementsButton;
    private NuiButton               m_SettingsButton;
    private NuiButton               m_MelsarenButton;

    private NuiText                 m_MainMenuText;
    private NuiText                 m_StuntsText;
    private NuiText                 m_MoreText;
    private NuiText                 m_StigStoreText;
    private NuiText                 m_LeaderboardsText;
    private NuiText                 m_StuntsNotificationText;
    private NuiText                 m_MoreNotificationText;
    private NuiText                 m_SaleText;

    private NuiTouchArea            m_DebugTouchArea;
    private QuickPlay               m_QuickPlay;
    private InfoBar                 m_InfoBar;

    /// <summary>
    /// Depth layers shared by every control this page creates: buttons, the badges parented to
    /// them, and text labels each get their own layer.
    /// </summary>
    private float                   m_ButtonDepth = Dravevia.UIDEPTH.W;
    private float                   m_NotificationDepth = Dravevia.UIDEPTH.V;
    private float                   m_TextDepth = Dravevia.UIDEPTH.U;
    /// <summary>
    /// Letter spacing applied to the gothic-font title text.
    /// </summary>
    private float                   m_GothicSpacing = -2f;

    //------------------------------------------------------------------------------

    protected override void Start()
    {       
        // Builds the whole control tree first, so the fields used by UpdatePage and by the
        // callbacks below are populated before base.Start runs.
        CreatePage();

        // Subscribing to popup broadcasts lets Listen disable this page while any popup box is
        // open.
        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[]
            {
            "PopupBoxBroadcast"
            });

        // Dismissing the welcome-back popup chains straight into the tip-of-the-day popup, so the
        // two appear one after the other.
        m_WelcomeBackPopupBox.onBack += delegate()
        {
            m_WelcomeBackPopupBox.Close();
            m_TipOfTheDayPopupBox.Open();
        };

        m_TipOfTheDayPopupBox.onBack += delegate()
        {
            m_TipOfTheDayPopupBox.Close();
        };

        m_ComingSoonPopupBox.onOk += delegate()
        {
            m_ComingSoonPopupBox.Close();
        };

        m_NagPopupBox.onBack += delegate()
        {
            m_NagPopupBox.Close();
        };

        // The promotion is recorded with StigRewards as soon as the popup opens, whichever button
        // is pressed later.
        m_StigRewardsPopup.onOpen += delegate()
        {
            StigRewards.instance.Promoted();
        };

        m_StigRewardsPopup.onBack += delegate()
        {
            m_StigRewardsPopup.Close();
        };

        // Only GoThereNow and DontShowAgain trigger a StigRewards call. Any other button id just
        // closes the popup, and every path ends with Close.
        m_StigRewardsPopup.onButtonPressed += delegate(int button)
        {
            if (button == StigRewardsPopup.GoThereNow)
            {
                StigRewards.instance.GoThereNow();
            }
            else if (button == StigRewardsPopup.DontShowAgain)
            {
                StigRewards.instance.DontShowAgain();
            }

            m_StigRewardsPopup.Close();
        };
        
        base.Start();
    }

    //------------------------------------------------------------------------------

    private IEnumerator ShowStigRewardsPopupCoroutine(float delay)
    {
        // Waits the initial delay, then polls once a second until no other popup box is active, so
        // popups do not stack. Disable's StopAllCoroutines cancels a pending wait.
        yield return new WaitForSeconds(delay);
        
        while (PopupBox.isActivePopupBox)
        {
            yield return new WaitForSeconds(1);
        }

        m_StigRewardsPopup.Open();

        yield return null;
    }

    //------------------------------------------------------------------------------
    //NOTE: don't call this unless canShowWelcomePopupBox is true

    private IEnumerator ShowWelcomeBackPopupCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        while (PopupBox.isActivePopupBox)
        {
            yield return new WaitForSeconds(1);
        }

        m_WelcomeBackPopupBox.Open();
        // The welcome popup is recorded as shown only after it actually opens. If the page is
        // disabled during the wait, the coroutine is stopped and nothing is recorded.
        MainMenu.comp.WelcomePopupBoxHasBeenShown();

        yield return null;
    }

    //------------------------------------------------------------------------------

    private IEnumerator ShowNagPopupCoroutine(float delay)
    {
        // Same wait-then-poll pattern as the other popup coroutines, using the delay that Enable
        // passes in.
        yield return new WaitForSeconds(delay);

        while (PopupBox.isActivePopupBox)
        {
            yield return new WaitForSeconds(1);
        }

        m_NagPopupBox.Open();

        yield return null;
    }

    //------------------------------------------------------------------------------
    
    private void QuickPlayButtonPressed()
    {
        // Chooses what quick play launches: the first active goal when there is one and no fresh
        // stunt is waiting, otherwise the best quick-play stunt and stage. QuickPlay.Refresh makes
        // the same choice to show the matching stunt image, so the two must be changed together.
        int firstGoal = Goals.GetFirstActiveGoalNumber();
        bool stuntIsFresh = StuntDataManager.IsThereAFreshStunt();

        //if this player will be given the random lemans challenge for the first time, they can never play
        //the previously unlocked quick play stunt this session, and can always play the le mans challenge
        if (firstGoal == 19)
        {
            stuntIsFresh = false;
        }

        // Example: with firstGoal == -1 the stunt branch is taken even when no fresh stunt exists.
        // Goal 19 with a fresh stunt still comes here, because the flag was cleared above.
        if (firstGoal != -1 && !stuntIsFresh)
        {
            string scenarioName = Goals.GetGoalScenarioName(firstGoal);
            // The goal path sets selectedGoal but not selectedGroup.
            uint stuntNum       = StuntDataManager.FindStuntNumberFromScenarioName(scenarioName);
            // On this path the stage and the car class both come from the goal's own data, not
            // from the player's best stunt.
            int stage           = Goals.GetChallengeNumber(firstGoal);
            int carClass        = Goals.GetCarClass(firstGoal);

            //needs to be done for GaragePage to know what car to display
            Game.comp.selectedStunt     = stuntNum;
            Game.comp.selectedChallenge = (uint)stage;
            Game.comp.selectedCar       = (uint)carClass;
            Game.comp.selectedGoal = firstGoal;

            // The garage opens through a queued broadcast, so the page change happens when the
            // queue is processed, not inside this handler.
            BroadcastManager.comp.QueueBroadcast(new MainMenuBroadcast(MainMenuBroadcast.Content.OpenGarage));
        }
        else
        {
            int stuntNum, stage;
            // Both values are filled by the data manager, and the stage decides which of the two
            // branches below runs.
            StuntDataManager.GetBestQuickPlayStuntAndStage(out stuntNum,out stage);

            Game.comp.selectedStunt = (uint)stuntNum;
            Game.comp.selectedChallenge = (uint)stage;
            Game.comp.selectedGroup = (uint)StuntDataManager.GetGroupNumForStunt(stuntNum);

            //if this is NOT a new race, then the player should already have this trophy. quick play forces them
            //to play/retry that stunt with the best car they have, so they can get a faster time if they want
            if (stage < 3)
            {
                string scene = StuntDataManager.GetScene(stuntNum);

                bool noSmall, noMedium, noLarge;
                // Reports which chassis sizes are barred for this scene and stage. The assert only
                // fires in builds where Dev.Assert is active.
                bool typeFound = StuntCarPartDataManager.IsChassisTypeAllowed(scene, stage, out noSmall, out noMedium, out noLarge);
                Dev.Assert(typeFound);

                // Picks the smallest allowed chassis class. For example, noSmall=true and
                // noMedium=false gives 1, and small and medium both barred gives 2, whatever
                // noLarge says.
                Game.comp.selectedCar = (uint)(!noSmall ? 0 : (!noMedium ? 1 : 2));

                // The result picks the destination: true queues the garage, false queues the stunt
                // page.
                bool quickCheck = StuntDataManager.QuickCheckForBronzeTrophy(Game.comp.selectedStunt, Game.comp.selectedChallenge);

                if (quickCheck)
                {
                    BroadcastManager.comp.QueueBroadcast(new MainMenuBroadcast(MainMenuBroadcast.Content.OpenGarage));
                }
                else
                {
                    BroadcastManager.comp.QueueBroadcast(new MainMenuBroadcast(MainMenuBroadcast.Content.OpenStunt));
                }
            }
            else
            {
                //can unlock AND can win the next class of car. show the stage select screen and auto pop up the buy/use popup box
                ((StageSelectMenuPage)MainMenu.comp.m_StageSelectPage).autoOpenCarClassPopupBox = true;
                // The flag is set on the stage-select page before navigating, so that page can act
                // on it when it opens.
                GoToPage(MainMenu.comp.m_StageSelectPage);
            }
        }
    }

    //------------------------------------------------------------------------------

    private void CreatePage()
    {
        // InfoBar and QuickPlay are fetched from this same GameObject. Enable and Disable call
        // them without null checks, so both components must be present.
        m_InfoBar = GetComponent<InfoBar>();
        m_QuickPlay = GetComponent<QuickPlay>();
        // QuickPlay only raises an event; the launch logic lives in QuickPlayButtonPressed on this
        // page.
        m_QuickPlay.onPlayButtonClicked += delegate()
        {
            QuickPlayButtonPressed();
        };

        m_RootContainer = NuiContainer.Create("container",Vector2.zero);
        // Parenting to m_Root means that disabling m_Root in Listen also disables every control
        // built below this container.
        m_RootContainer.parent = m_Root;

        CreateForeground();

        // The debug touch area exists only in debug builds. Lifting a touch inside its rectangle
        // opens the debug menu page.
        if (UnityEngine.Debug.isDebugBuild)
        {
            m_DebugTouchArea = NuiTouchArea.Create("debug",m_SolidRenderer,new Vector2(-250,150),new Vector2(400,150));
            m_DebugTouchArea.parent = m_Root;
            m_DebugTouchArea.onTouchEnded += delegate(NuiTouchArea a,CustomTouch b) 
            {
                GoToPage(m_DebugMenuPage);
            };
        }
    }

    //------------------------------------------------------------------------------

    private void UpdatePage()
    {
        // Recomputes badges, locks and the shortcut layout. Enable calls it, so progress made
        // while the page was away is picked up on return.
        int[] activeGoals = Goals.GetActiveGoals();
        int numActiveGoals = activeGoals.Length;

        m_MoreNotificationPicture.hiddenRecursive = (numActiveGoals == 0);

        if (numActiveGoals > 0)
        {
            // Counts of 10 or more collapse to "!" so the badge text stays short. For example, 3
            // active goals shows "3" and 12 shows "!".
            m_MoreNotificationText.text = (numActiveGoals < 10) ? numActiveGoals.ToString() : "!";
        }

        // The new-stunt badge sums new items over every stunt group and uses the same rule: under
        // 10 shows the number, otherwise "!".
        int numNewStunts = 0;
        int numGroups    = StuntDataManager.GetTotalNumberOfStuntGroups();

        for (int i=0;i<numGroups;i++)
        {
            numNewStunts += PlayerProgress.FindNewItemsForGroup(i);
        }

        if (numNewStunts == 0)
        {
            m_StuntsNotificationPicture.hiddenRecursive = true;
        }
        else
        {
            m_StuntsNotificationPicture.hiddenRecursive = false;

            if (numNewStunts < 10)
            {
                m_StuntsNotificationText.text = "" + numNewStunts;
            }
            else
            {
                m_StuntsNotificationText.text = "!";
            }
        }

        bool stuntButtonLocked = false;
        bool moreButtonLocked  = false;
        // A locked button hides its badge even when the counts above made it visible, so this step
        // has to stay after them.
        PlayerProgress.SetStuntandChallengeLocked(out stuntButtonLocked,out moreButtonLocked);

        m_StuntsButton.locked = stuntButtonLocked;

        if (stuntButtonLocked)
        {
            m_StuntsNotificationPicture.hiddenRecursive = true;
        }

        if (moreButtonLocked)
        {
            m_MoreNotificationPicture.hiddenRecursive = true;
        }

        // Shortcuts are laid out left to right 115 units apart, skipping hidden ones, e.g. with
        // GameCircle ready: the OpenFeint/GameCircle button at 0, settings at 115, the evledex
        // button at 230.
        const float spacing = 115;
        float pos = 0;

        if (AndroidUtils.isGameCircleReady)
        {
            m_OpenFeintButton.hidden = false;
            m_OpenFeintButton.localPosition = new Vector2(pos,0);
            pos += spacing;
        }
        else
        {
            m_OpenFeintButton.hidden = true;
        }

        // These two shortcuts are set hidden on every refresh and take no slot in the layout.
        m_GameCenterButton.hidden = true;
        m_AchievementsButton.hidden = true;

        m_SettingsButton.hidden = false;
        m_SettingsButton.localPosition = new Vector2(pos,0);
        pos += spacing;

        m_MelsarenButton.hidden = false;
        m_MelsarenButton.localPosition = new Vector2(pos,0);
        pos += spacing;

        bool stigStoreEnabled = false;

        // Store visibility comes from an integer config value, and any nonzero value shows the
        // button.
        stigStoreEnabled = Dravevia.ConfigHandler.GetInt("StigStoreEnabledOnAndroid") != 0;
        m_StigStoreButton.hiddenRecursive = !stigStoreEnabled;

        m_MelsarenButton.hidden = true;

        // The sale badge follows its own integer config value the same way, where nonzero shows
        // it.
        bool saleIconOn = Dravevia.ConfigHandler.GetInt("ShowStigStoreSaleIcon") != 0;
        m_SalePicture.hiddenRecursive = !saleIconOn;    
    }


    //------------------------------------------------------------------------------

    public override void Enable()
    {
        // Refreshes this page and its child components before deciding whether to show a popup.
        base.Enable();

        UpdatePage();
        m_QuickPlay.Enable();
        m_InfoBar.Enable();

        // Starts at most one popup coroutine per Enable, in priority order: welcome-back, then
        // nag, then rewards. Each coroutine also waits until no other popup is open.
        if (MainMenu.comp.canShowWelcomePopupBox)
        {
            StartCoroutine(ShowWelcomeBackPopupCoroutine(1f));
        }
        else if (MainMenu.comp.canShowNagPopupBox)
        {
            StartCoroutine(ShowNagPopupCoroutine(2f));
        }
        else if (StigRewards.instance.CanShowPopupBox(m_StigRewardsPopup))
        {
            StartCoroutine(ShowStigRewardsPopupCoroutine(1f));
        }
    }

    //------------------------------------------------------------------------------

    public override void Disable()
    {
        m_InfoBar.Disable();
        m_QuickPlay.Disable();
        // Cancels any pending popup coroutine so no popup opens after the page has left. The next
        // Enable makes a fresh choice.
        this.StopAllCoroutines();
        base.Disable();
    }

    //------------------------------------------------------------------------------

    private void CreateForeground()
    {
        m_ForegroundContainer = NuiContainer.Create("foreground",new Vector2(0,0));
        m_ForegroundContainer.parent = m_RootContainer;

        NuiControlRenderer renderer = m_GothicFontRenderer;

        Vector2 scale = new Vector2(0.6f,0.6f);
        // The title is right-anchored at x=500, the same x as the buttons container, whose buttons
        // are right-anchored at 0, so title and buttons share a right edge.
        m_MainMenuText = NuiText.Create("main menu",renderer,new Vector2(500,290),Dravevia.TextHandler.GetString("mainMenuMess"),scale,Color.gray,m_TextDepth);
        m_MainMenuText.horizontalAnchor = Nui.HorizontalAnchor.Right;
        m_MainMenuText.spacing = m_GothicSpacing;
        m_MainMenuText.parent = m_ForegroundContainer;

        CreateMainButtons();
        CreateShortcuts();
    }

    //------------------------------------------------------------------------------

    private void CreateShortcuts()
    {
        NuiControlRenderer renderer = m_BlendRenderer;

        // Every shortcut button is created at Vector2.zero. UpdatePage later places the visible
        // ones along x inside this container.
        m_ShortcutsContainer = NuiContainer.Create("shorcuts",new Vector2(230,-250));
        m_ShortcutsContainer.parent = m_ForegroundContainer;

        // Amazon builds give the same button field GameCircle art. The tap handler repeats this
        // check to choose between the GameCircle and OpenFeint dashboards.
        if (AndroidUtils.isAmazonBuild)
        {
            m_OpenFeintButton = NuiButton.Create("openfeint button",renderer,Vector2.zero,
                "Button_GameCircle_Normal.png","Button_GameCircle_Pressed.png",m_ButtonDepth);
        }
        else
        {
            m_OpenFeintButton = NuiButton.Create("openfeint button",renderer,Vector2.zero,
                "Button_OpenFeint_Normal.png","Button_OpenFeint_Pressed.png",m_ButtonDepth);
        }

        m_OpenFeintButton.upTouchOffset     = new Nui.TouchOffset(3);
        m_OpenFeintButton.downTouchOffset   = m_OpenFeintButton.upTouchOffset;
        m_OpenFeintButton.parent            = m_ShortcutsContainer;

        m_OpenFeintButton.onTouchEnded += delegate(NuiButton a,CustomTouch b)
        {
            // Achievements are brought up to date before either dashboard opens.
            Achievements.MakeSureAchievementsUptoDate();
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);

            if (AndroidUtils.isAmazonBuild)
            {
                GameCircle.showAchievementsOverlay();
            }
            else
            {
                OF.LaunchDashboard(OpenFeint.eDashboardPage.Main);
            }
        };
 
        m_GameCenterButton = NuiButton.Create("gamecenter button",renderer,Vector2.zero,
            "Button_GameCenterLeaderboard_Normal.png","Button_GameCenterLeaderboard_Pressed.png",m_ButtonDepth);

        m_GameCenterButton.upTouchOffset    = new Nui.TouchOffset(3);
        m_GameCenterButton.downTouchOffset  = m_GameCenterButton.upTouchOffset;
        m_GameCenterButton.parent           = m_ShortcutsContainer;

        m_GameCenterButton.onTouchEnded += delegate(NuiButton a,CustomTouch b)
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            GameCenter.instance.ShowLeaderboards();
            GameCircle.showAchievementsOverlay();
        };
        
        m_AchievementsButton = NuiButton.Create("achievements button",renderer,Vector2.zero,
            "Button_Achievements_Normal.png","Button_Achievements_Pressed.png",m_ButtonDepth);

        m_AchievementsButton.upTouchOffset      = new Nui.TouchOffset(5);
        m_AchievementsButton.downTouchOffset    = m_AchievementsButton.upTouchOffset;
        m_AchievementsButton.parent             = m_ShortcutsContainer;

        m_AchievementsButton.onTouchEnded += delegate(NuiButton a,CustomTouch b)
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            Achievements.MakeSureAchievementsUptoDate();
            GameCenter.instance.ShowAchievements();
        };

        m_SettingsButton = NuiButton.Create("settings button",renderer,Vector2.zero,
            "Button_Settings_Normal.png","Button_Settings_Pressed.png",m_ButtonDepth);

        m_SettingsButton.upTouchOffset      = new Nui.TouchOffset(3);
        m_SettingsButton.downTouchOffset    = m_SettingsButton.upTouchOffset;
        m_SettingsButton.parent             = m_ShortcutsContainer;

        m_SettingsButton.onTouchEnded += delegate(NuiButton a,CustomTouch b)
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            // The page disables itself before opening settings. That also stops pending popup
            // coroutines and disables the info bar and quick play.
            Disable();
            SettingsMenu.comp.Open();
        };

        renderer = m_BlendRenderer;

        m_MelsarenButton = NuiButton.Create("evledex button",renderer,Vector2.zero,
            "Button_EvledexLogo_Normal.png","Button_EvledexLogo_Pressed.png",m_ButtonDepth);

        m_MelsarenButton.upTouchOffset = new Nui.TouchOffset(5);
        m_MelsarenButton.downTouchOffset = m_MelsarenButton.upTouchOffset;
        m_MelsarenButton.parent = m_ShortcutsContainer;

        m_MelsarenButton.onTouchEnded += delegate(NuiButton a,CustomTouch b)
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultLocked);
            MoreFromTheEVLEDEX.instance.Show();
        };
    }

    //------------------------------------------------------------------------------

    private void CreateMainButtons()
    {
        NuiControlRenderer renderer = m_BlendRenderer;

        // Main buttons are right-anchored at x=0 inside this container and stacked at y = 0, -130
        // and -258.
        m_ButtonsContainer = NuiContainer.Create("buttons",new Vector2(500,170));
        m_ButtonsContainer.parent = m_ForegroundContainer;

        m_StuntsButton = NuiButton.Create("stunts button",renderer,new Vector2(0,0),
            "ButtonYellow_880x240_Normal.png","ButtonYellow_880x240_Pressed.png","ButtonGray_880x240_Normal.png",m_ButtonDepth);

        m_StuntsButton.horizontalAnchor         = Nui.HorizontalAnchor.Right;
        m_StuntsButton.downTouchOffset          = m_StuntsButton.upTouchOffset = new Nui.TouchOffset(5);
        m_StuntsButton.parent                   = m_ButtonsContainer;

        m_StuntsButton.onTouchEnded += delegate(NuiButton a,CustomTouch b) 
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            NextPage();
        };

        m_StigStoreButton = NuiButton.Create("stig store button",renderer,new Vector2(0,-130),
            "GreenButton_Normal.png","GreenButton_Pressed.png","ButtonGray_880x192_Normal.png",m_ButtonDepth);

        m_StigStoreButton.horizontalAnchor  = Nui.HorizontalAnchor.Right;
        m_StigStoreButton.downTouchOffset   = m_StigStoreButton.upTouchOffset = new Nui.TouchOffset(5);
        m_StigStoreButton.parent            = m_ButtonsContainer;

        m_StigStoreButton.onTouchEnded += delegate(NuiButton a,CustomTouch b) 
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            GoToPage(m_StigStoreMenuPage);
        };

        m_MoreButton = NuiButton.Create("challenges button",renderer,new Vector2(0,-258),
            "GreenButton_Normal.png","GreenButton_Pressed.png","ButtonGray_880x192_Normal.png",m_ButtonDepth);

        m_MoreButton.horizontalAnchor   = Nui.HorizontalAnchor.Right;
        m_MoreButton.downTouchOffset    = m_MoreButton.upTouchOffset = new Nui.TouchOffset(5);
        m_MoreButton.parent             = m_ButtonsContainer;

        m_MoreButton.onTouchEnded += delegate(NuiButton a,CustomTouch b) 
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            GoToPage(m_MoreMenuPage);
        };

        // Badges sit at x=-438 relative to their right-anchored buttons. They are parented to the
        // buttons, so they follow them and are hidden with them.
        m_StuntsNotificationPicture = NuiPicture.Create("pic",renderer,new Vector2(-438,0),
            "Alert_Normal.png",m_NotificationDepth);

        m_StuntsNotificationPicture.parent = m_StuntsButton;

        m_MoreNotificationPicture = NuiPicture.Create("pic",renderer,new Vector2(-438,0),
            "Alert_Normal.png",m_NotificationDepth);

        m_MoreNotificationPicture.parent = m_MoreButton;

        m_SalePicture = NuiPicture.Create("sale",renderer,new Vector2(-460,0),"Icon_Sale_Normal.png",m_NotificationDepth);
        m_SalePicture.parent = m_StigStoreButton;

        //   FONTS
        renderer = m_StencilFontRenderer;

        float textScale = 0.65f;
        m_StuntsText = NuiText.Create("text",renderer,new Vector2(-405,30),Dravevia.TextHandler.GetString("stuntsMess"),
            textScale,Color.white,m_TextDepth);

        m_StuntsText.horizontalAnchor   = Nui.HorizontalAnchor.Left;
        m_StuntsText.spacing            = -2;
        m_StuntsText.parent             = m_StuntsButton;

        textScale = 0.6f;

        m_MoreText = NuiText.Create("text",renderer,new Vector2(-405,27),Dravevia.TextHandler.GetString("moreMess"),
            textScale,Color.white,m_TextDepth);

        m_MoreText.horizontalAnchor = Nui.HorizontalAnchor.Left;
        m_MoreText.spacing          = -2;
        m_MoreText.parent           = m_MoreButton;

        textScale = 0.6f;

        // The store label is upper-cased at runtime, while the stunts and more labels use their
        // strings as returned.
        m_StigStoreText = NuiText.Create("text",renderer,new Vector2(-405,27),Dravevia.TextHandler.GetString("stigstoreMess").ToUpper(),
            textScale,Color.white,m_TextDepth);

        m_StigStoreText.horizontalAnchor = Nui.HorizontalAnchor.Left;
        m_StigStoreText.spacing          = -2;
        m_StigStoreText.parent           = m_StigStoreButton;

        textScale = 0.55f;

        // Badge texts start as "!" and are overwritten by UpdatePage when the count is under 10.
        m_StuntsNotificationText = NuiText.Create("text",renderer,new Vector2(0,25),"!",
            textScale,Color.white,m_TextDepth);

        m_StuntsNotificationText.horizontalAnchor   = Nui.HorizontalAnchor.Middle;
        m_StuntsNotificationText.spacing            = -2;
        m_StuntsNotificationText.parent             = m_StuntsNotificationPicture;

        m_MoreNotificationText = NuiText.Create("text",renderer,new Vector2(0,25),"!",
            textScale,Color.white,m_TextDepth);

        m_MoreNotificationText.horizontalAnchor     = Nui.HorizontalAnchor.Middle;
        m_MoreNotificationText.spacing              = -2;
        m_MoreNotificationText.parent               = m_MoreNotificationPicture;

        textScale = 0.5f;

        // The sale text uses the gothic renderer rather than the stencil one, and is rotated by 30
        // so it sits slanted across its badge.
        m_SaleText = NuiText.Create("text",m_GothicFontRenderer,new Vector2(-11.4f,18.4f),"SALE",
            textScale,Color.white,m_TextDepth);

        m_SaleText.horizontalAnchor = Nui.HorizontalAnchor.Middle;
        m_SaleText.spacing          = -3;
        m_SaleText.localRotation    = 30;
        m_SaleText.parent           = m_SalePicture;
    }

    //------------------------------------------------------------------------------

    public override bool Listen(IBroadcast broadcast)
    {
        // Disables the whole page tree while a popup box is open and re-enables it when one
        // closes. Other broadcast names and actions are ignored, and the method returns false for
        // every broadcast.
        if (broadcast.name == "PopupBoxBroadcast")
        {
            PopupBoxBroadcast.Content broadcastContent = (PopupBoxBroadcast.Content)broadcast.content;

            if (broadcastContent.action == PopupBoxBroadcast.Action.PopupBoxOpened)
            {
                m_Root.disabledRecursive = true;
            } 
            else if (broadcastContent.action == PopupBoxBroadcast.Action.Closed)
            {
                m_Root.disabledRecursive = false;
            }
        }
        
        return false;
    }
        
    //------------------------------------------------------------------------------
     
    protected override void Update()
    {
        Color c = Color.white;

        // The store button pulses when any currency is low: race permits under 3, coins under 100
        // or dollars under 2. Otherwise it stays plain white.
        if (PlayerProgress.GetRacePermits() < 3 || PlayerProgress.GetStigCoins() < 100 ||PlayerProgress.GetStigDollars() < 2)
        {
            c.a = 1;

            // Pulse trace: Time.time*60 is masked to 0..31 and folded into a 0..15..0 triangle,
            // then mapped to 0.5 + v/64. At t=0.25s that gives 15, so brightness ≈ 0.734. At
            // t=0.4s it gives 24, folded to 7, so ≈ 0.609. One full cycle lasts 32/60 ≈ 0.53s.
            float val = Time.time*60;
            int valInt = (int)val;

            valInt = valInt & 31;

            if (valInt > 15)
            {
                valInt = 31 - (valInt);
            }

            val = valInt/32f;
            
            val /= 2;

            val += 0.5f;

            c.r = c.g = c.b = val;
        }
        
        // The colour is assigned every frame, so the button returns to white as soon as the
        // currencies recover.
        m_StigStoreButton.upColour = c;
    }

    //------------------------------------------------------------------------------
}
