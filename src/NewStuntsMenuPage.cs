/*
 * Shows up to four stunt panels for the group chosen in a StuntGroupsBar, plus a locked notice
 * when a later group has nothing open. Start caches localized strings, builds the group and stunt
 * tables from StuntDataManager, then creates the panels and locked box once. UpdatePage refreshes
 * them whenever the group changes, the page is enabled or a purchase succeeds. A panel button
 * either stores the selection on Game.comp and moves to the next page, or fills m_BuyStuntInfo and
 * opens the buy popup, whose buy handler reads that struct back. Every frame Update tints the
 * button of the lowest-scoring panel with a cycling colour, and Listen locks input while a popup
 * is open.
 */
#define ANALYTICS_ENABLED

using System;
using UnityEngine;

public class NewStuntsMenuPage : NewMenuPage
{
    // popup boxes

    public BuyStuntPopupBox m_BuyStuntPopupBox = null;
    public DownloadStuntPopupBox m_DownloadStuntPopupBox = null;

    // renderers
    
    public NuiControlRenderer m_BlendRenderer = null;
    /// <summary>
    /// m_BlendRenderer draws the panel backgrounds, buttons, currency icons, trophies and images.
    /// m_SolidRenderer draws only the locked box; the two font renderers draw the titles, labels
    /// and descriptions.
    /// </summary>
    public NuiControlRenderer m_SolidRenderer = null;
    public NuiControlRenderer m_GothicFontRenderer = null;
    public NuiControlRenderer m_StencilFontRenderer = null;

    // images

    public NuiControlRenderer[] m_StuntImageRenderers = null;
    /// <summary>
    /// m_StuntImageRenderers is indexed by panel slot, so it needs at least NumStuntsPerPage
    /// entries. During each refresh, a slot's renderer gets the material that m_StuntImageLUT
    /// returns for that slot's real stunt index.
    /// </summary>
    public StuntImageLUT m_StuntImageLUT = null;

    // controls ------------------------------------------------------------------------------------

    const int NumStuntsPerPage = 4;

    NuiContainer m_RootContainer = null;
    /// <summary>
    /// Index into m_StuntGroups. It is read from the groups bar in Start and Enable, and set again
    /// by the bar's group-changed event.
    /// </summary>
    int m_SelectedStuntGroup = 0;

    // cached text

    string PLAY = null;
    /// <summary>
    /// CreateLockedBox reads LOCKED and RefreshStuntPanel reads PLAY and FREE, so Start fills these
    /// before building the page.
    /// </summary>
    string LOCKED = null;
    string FREE = null;

    // locked box

    NuiPicture m_LockedBox = null;
    /// <summary>
    /// The title and instruction texts hold placeholder strings until RefreshLockedBox shows the
    /// box and fills them.
    /// </summary>
    NuiText m_LockedBoxTitle = null;
    NuiFlowingText m_LockedBoxInstructions = null;

    // buy info

    struct BuyStuntInfo
    {
        /// <summary>
        /// stunt is a real index into StuntDataManager's flat list, not a slot or group position.
        /// </summary>
        public int stunt;
        public int cost;
        public StuntDataManager.StuntCostType costType;
    }

    /// <summary>
    /// Written by ButtonPressed just before the buy popup opens and read by the popup's buy
    /// handler. The purchase therefore uses the same stunt, cost and currency the popup displayed.
    /// </summary>
    BuyStuntInfo m_BuyStuntInfo;

    // properties

    public BuyStuntPopupBox buyStuntPopupBox
    {
        get
        {
            return m_BuyStuntPopupBox;
        }
    }

    public DownloadStuntPopupBox downloadStuntPopupBox
    {
        get
        {
            return m_DownloadStuntPopupBox;
        }
    }

    // groups and stunts ---------------------------------------------------------------------------

    struct StuntGroup
    {
        public string name;
        public Stunt[] stunts;
    }

    /// <summary>
    /// One entry per stunt in a group. Name and description are stored upper-cased, and realIndex
    /// links back to StuntDataManager.
    /// </summary>
    struct Stunt
    {
        public string name;
        public string description;
        public int realIndex;
    }

    StuntGroupsBar m_StuntGroupsBar = null;
    
    StuntGroup[] m_StuntGroups = null;

    /// <summary>
    /// Numbers stunts in one flat sequence across groups: each group takes the next
    /// GetTotalNumberOfStuntsInGroup(g) real indices. With groups of 3 and 4 stunts, group 0 maps
    /// to real indices 0 to 2 and group 1 maps to 3 to 6.
    /// </summary>
    void InitGroupInfo()
    {
        int allStuntsCount = StuntDataManager.GetTotalNumberOfStunts();
        int groupsCount = StuntDataManager.GetTotalNumberOfStuntGroups();
        int realIndex = 0;

        m_StuntGroups = new StuntGroup[groupsCount];

        for (int groupIndex = 0; groupIndex < groupsCount; ++groupIndex)
        {
            // Text keys are one-based, so group 0 reads "stuntgroup1Mess".
            string tsName = Dravevia.TextHandler.GetString("stuntgroup" + (groupIndex + 1) + "Mess");
            m_StuntGroups[groupIndex].name = tsName.ToUpper();

            int stuntCount = StuntDataManager.GetTotalNumberOfStuntsInGroup(groupIndex);
            m_StuntGroups[groupIndex].stunts = new Stunt[stuntCount];

            for (int stuntIndex = 0; stuntIndex < stuntCount; ++stuntIndex)
            {
                // Entries past the total stunt count keep default values: null name and
                // description, and realIndex 0.
                if (realIndex < allStuntsCount)
                {
                    string name = StuntDataManager.GetStuntName(realIndex);
                    m_StuntGroups[groupIndex].stunts[stuntIndex].name = name.ToUpper();

                    string description = StuntDataManager.GetStuntDescription(realIndex);
                    m_StuntGroups[groupIndex].stunts[stuntIndex].description = description.ToUpper();

                    m_StuntGroups[groupIndex].stunts[stuntIndex].realIndex = realIndex;
                }

                // realIndex advances even for skipped entries, which keeps every later group
                // aligned with its flat positions.
                ++realIndex;
            }
        }
    }

    // stunt panels --------------------------------------------------------------------------------

    class StuntPanel
    {
        /// <summary>
        /// Stays -1 until CreateStuntPanel sets it to the panel's slot.
        /// </summary>
        public int m_Index = -1;

        public NuiPicture m_Background = null;
        public NuiMultiButton m_Button = null;
        public NuiText m_ButtonText = null;
        public NuiMultiPicture m_ButtonIcon = null;
        public NuiContainer m_TrophyContainter = null;
        /// <summary>
        /// Holds one picture per challenge. Its texture index shows the best trophy earned.
        /// </summary>
        public NuiMultiPicture[] m_Trophies = null;
        public NuiFlowingText m_Title = null;
        public NuiFlowingText m_Description = null;
        public NuiPicture m_Image = null;
    }

    /// <summary>
    /// Always NumStuntsPerPage panels. Slots past the selected group's stunt count are hidden by
    /// RefreshStuntPanel.
    /// </summary>
    StuntPanel[] m_StuntPanels = null;
    NuiContainer m_PanelsContainer = null;

    //
    // Unity
    //

    protected override void Start()
    {
        // stunts text
        PLAY = Dravevia.TextHandler.GetString("playMess");
        
        LOCKED = Dravevia.TextHandler.GetString("lockedMess");
        FREE = Dravevia.TextHandler.GetString("freeMess");

        m_BuyStuntInfo = new BuyStuntInfo();

        // The bar must sit on the same GameObject. GetComponent returns null otherwise, and the
        // next line would then throw.
        m_StuntGroupsBar = GetComponent<StuntGroupsBar>();
        m_SelectedStuntGroup = m_StuntGroupsBar.selectedStuntGroup;

        // The group tables must exist before any refresh, and the group-changed handler that
        // CreatePage subscribes can trigger one.
        InitGroupInfo();
        CreatePage();

        // broadcast
        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] {
            "PopupBoxBroadcast",
            "WidgetBarBroadcast",
            "StoreBroadcast"
        });
        // Registers this page for the three broadcast names, so Listen starts receiving them.
        m_BroadcastListenerHelper.Attach();

        // NewMenuPage
        base.Start();
    }
    
    void CreatePage()
    {
        // Keeps the page in step with the bar: each group change stores the new index and
        // refreshes the panels and locked box.
        m_StuntGroupsBar.onSelectedGroupChanged += delegate(int selectedGroup)
        {
            m_SelectedStuntGroup = selectedGroup;

            UpdatePage();
        };

        // root container
        m_RootContainer = NuiContainer.Create("root container", Vector2.zero);
        // Everything the page builds hangs under m_Root. Listen disables m_Root as a whole while a
        // popup is open.
        m_RootContainer.parent = m_Root;

        // stunt panels
        CreateStuntPanels();

        // locked box
        CreateLockedBox();

        // event handlers

        m_BuyStuntPopupBox.onBuyButtonReleased += delegate()
        {
            // Only the matching currency's cost is set, so analytics receives exactly one nonzero
            // amount. Any other cost type leaves buyResult false, and nothing happens.
            bool buyResult = false;
            int coinCost = 0;
            int dollarCost = 0;

            if (m_BuyStuntInfo.costType == StuntDataManager.StuntCostType.Coins)
            {
                buyResult = Store.comp.BuyStuntForCoins(m_BuyStuntInfo.stunt, m_BuyStuntInfo.cost);
                coinCost = m_BuyStuntInfo.cost;
            }
            else if (m_BuyStuntInfo.costType == StuntDataManager.StuntCostType.Dollars)
            {
                buyResult = Store.comp.BuyStuntForDollars(m_BuyStuntInfo.stunt, m_BuyStuntInfo.cost);
                dollarCost = m_BuyStuntInfo.cost;
            }

            // On a failed purchase the popup stays open and the page is unchanged.
            if (buyResult == true)
            {
                m_BuyStuntPopupBox.Close();
                
                // After a successful buy, the refresh turns that panel's button into the yellow
                // PLAY state.
                UpdatePage();

                string stuntName = StuntDataManager.GetStuntName(m_BuyStuntInfo.stunt);
                Game.comp.analytics.StuntPurchased(stuntName, m_BuyStuntInfo.stunt, coinCost, dollarCost);

            }
        };

        m_BuyStuntPopupBox.onBack += delegate()
        {
            // Back only closes the popup. The close broadcast then re-enables the page in Listen.
            m_BuyStuntPopupBox.Close();
        };
    }

    void CreateLockedBox()
    {
        // The box is centred on the root container over the panels. Its texts are its children, so
        // setting hiddenRecursive on the box hides or shows them all.
        m_LockedBox = NuiPicture.Create("locked box", m_SolidRenderer, new Vector2(0.0f, 0.0f), "StuntGroupLockedBox_Normal.png", Dravevia.UIDEPTH.S);
        m_LockedBox.parent = m_RootContainer;

        m_LockedBoxTitle = NuiText.Create("title", m_StencilFontRenderer, new Vector2(0.0f, 110.0f), "STUNT NAME HERE", 0.55f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.R);
        m_LockedBoxTitle.horizontalAnchor = Nui.HorizontalAnchor.Centre;
        m_LockedBoxTitle.spacing = 0.0f;
        m_LockedBoxTitle.parent = m_LockedBox;

        // A fixed label. Unlike the title and instructions, RefreshLockedBox never changes its
        // text.
        NuiText locked = NuiText.Create("locked", m_StencilFontRenderer, new Vector2(0.0f, 65.0f), LOCKED, 0.45f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.R);
        locked.horizontalAnchor = Nui.HorizontalAnchor.Centre;
        locked.spacing = 0.0f;
        locked.parent = m_LockedBox;

        m_LockedBoxInstructions = NuiFlowingText.Create("instructions", m_GothicFontRenderer, new Vector2(0.0f, 15.0f), 750.0f, "INSTRUCTIONS", 0.45f, Dravevia.UIColours.YELLOW, Dravevia.UIDEPTH.R);
        m_LockedBoxInstructions.horizontalAnchor = Nui.HorizontalAnchor.Centre;
        m_LockedBoxInstructions.alignment = Nui.Alignment.Centre;
        m_LockedBoxInstructions.lineSpacingScale = 0.8f;
        m_LockedBoxInstructions.characterSpacing = -3.0f;
        m_LockedBoxInstructions.parent = m_LockedBox;
        
        // For these languages the spacing set above is replaced with 1.0.
        if((Game.isJapanese == true) || (Game.isKorean == true) || (Game.isChinese == true))
        {
            m_LockedBoxInstructions.lineSpacingScale = 1.0f;
        }
    }

    /// <summary>
    /// Counts locked stunts among at most the first NumStuntsPerPage stunts of the selected group.
    /// </summary>
    void RefreshLockedBox()
    {
        int numStuntsLocked = 0;

        int groupIndex = m_SelectedStuntGroup;
        int stuntCount = m_StuntGroups[groupIndex].stunts.Length;

        for (int index = 0; index < NumStuntsPerPage; ++index)
        {
            if (index < stuntCount)
            {
                int realIndex = m_StuntGroups[groupIndex].stunts[index].realIndex;

                if (StuntDataManager.IsStuntOpen((uint)realIndex) == false)
                {
                    numStuntsLocked += 1;
                }
            }
        }

        // Group 0 never shows the box.
        if (m_SelectedStuntGroup > 0)
        {
            // The box shows only when every counted stunt is locked. With 3 stunts all closed, 3
            // == 3 and it shows; with 2 of 3 closed it hides. The count stops at four, so a group
            // with more than four stunts never matches.
            m_LockedBox.hiddenRecursive = !(stuntCount == numStuntsLocked);

            if (m_LockedBox.hidden == false)
            {
                string tsName = Dravevia.TextHandler.GetString("stuntgroup" + (m_SelectedStuntGroup + 1) + "Mess").ToUpper();
                m_LockedBoxTitle.text = tsName;

                // The same instruction key is used whatever locked group is selected.
                tsName = Dravevia.TextHandler.GetString("ifstuntgroup2islockedMess").ToUpper();
                m_LockedBoxInstructions.text = tsName;

                // The text is rewrapped to the box width for Japanese and Chinese; Korean keeps
                // the default wrapping.
                if ((Game.isJapanese == true) || (Game.isChinese == true))
                {
                    float width = m_LockedBoxInstructions.width;
                    m_LockedBoxInstructions.text = Game.FixEasternWrappingText(m_LockedBoxInstructions.text, width);
                }
            }
        }
        else
        {
            m_LockedBox.hiddenRecursive = true;
        }
    }

    void UpdatePage()
    {
        // Panels are refreshed first, then the locked box, which hides or covers them depending on
        // the group.
        RefreshStuntPanels();
        RefreshLockedBox();
    }

    protected override void Update()
    {
        // Gives each visible panel a score. Every panel that ties for the lowest score blinks, and
        // all others get a white up colour.
        int[] colourChoice = new int[NumStuntsPerPage];
        Color blinkingColour = Color.white;
        blinkingColour.a = 1.0f;
        // Each channel is a triangle wave: time times a rate, kept to 0..31 by the mask, folded
        // into 0..15..0, then mapped to 0.5..0.97. At t = 0.3s the red value is 18, folds to 13,
        // and gives 13/32 + 0.5 ≈ 0.906. Green and blue use rates 50 and 40 and offsets 8 and 13,
        // so the three channels drift apart.
        float ctr = Time.time * 60;
        int value = (int)ctr;
        value = value & 31;
        if (value > 15) value = 31 - value;
        ctr = value / 32.0f;
        ctr = ctr + 0.5f;
        blinkingColour.r = ctr;
        ctr = Time.time * 50;
        value = (int)ctr + 8;
        value = value & 31;
        if (value > 15) value = 31 - value;
        ctr = value / 32.0f;
        ctr = ctr + 0.5f;
        blinkingColour.g = ctr;
        ctr = Time.time * 40;
        value = (int)ctr + 13;
        value = value & 31;
        if (value > 15) value = 31 - value;
        ctr = value / 32.0f;
        ctr = ctr + 0.5f;
        blinkingColour.b = ctr;

        // Only slots that hold a stunt are scored. The rest of colourChoice stays 0 and is never
        // read.
        int stuntCount = m_StuntGroups[m_SelectedStuntGroup].stunts.Length;
        for (int panelIndex = 0; panelIndex < stuntCount; ++panelIndex)
        {
            int realIndex = m_StuntGroups[m_SelectedStuntGroup].stunts[panelIndex].realIndex;

            if (StuntDataManager.IsStuntOpen((uint)realIndex) == true)
            {
                // A nonzero result from GetHasPlayerBoughtStunt means the stunt is owned.
                bool bought = !(PlayerProgress.GetHasPlayerBoughtStunt((uint)realIndex) == 0);
                if (bought == true)
                {
                    // A bought stunt with no trophies scores 0, so it blinks ahead of everything
                    // else.
                    for (uint trophyIndex = 0; trophyIndex < StuntDataManager.NumChallenges; ++trophyIndex)
                    {
                        int multiplier = (int)trophyIndex + 1;

                        bool bronze, silver, gold;
                        StuntDataManager.QuickCheckForTrophies((uint)realIndex, trophyIndex, out bronze, out silver, out gold);

                        if (gold == true)
                        {
                            // Each trophy adds at least 100, so a bought stunt scores below the 399
                            // of an unbought open stunt, and blinks before it, until all four
                            // slots hold a trophy (at least 4 * 100 + 1 + 2 + 3 + 4 = 410).
                            colourChoice[panelIndex] += 100 + (3 * multiplier);
                        }
                        else if (silver == true)
                        {
                            colourChoice[panelIndex] += 100 + (2 * multiplier);
                        }
                        else if (bronze == true)
                        {
                            colourChoice[panelIndex] += 100 + (1 * multiplier);
                        }
                    }
                }
                else
                {
                    // An open, unbought stunt scores 399.
                    colourChoice[panelIndex] = 399;
                }
            }
            else
            {
                // A closed stunt scores 1000, the same as the starting minimum below. If every
                // stunt is closed, all of them tie at 1000, though their buttons are hidden.
                colourChoice[panelIndex] = 1000;
            }
        }

        int choice = 1000;
        for (int panelIndex = 0; panelIndex < stuntCount; ++panelIndex)
        {
            if (colourChoice[panelIndex] < choice)
            {
                choice = colourChoice[panelIndex];
            }
        }

        for(int panelIndex = 0; panelIndex < stuntCount; ++panelIndex)
        {
            if (colourChoice[panelIndex] == choice)
            {
                m_StuntPanels[panelIndex].m_Button.upColour = blinkingColour;
            }
            else
            {
                m_StuntPanels[panelIndex].m_Button.upColour = Color.white;
            }
        }

        base.Update();
    }
    
    void CreateStuntPanels()
    {
        // Panels sit 256 apart, starting from a container at x = -384. Slots land at x -384, -128,
        // 128 and 384, centred on the root.
        m_StuntPanels = new StuntPanel[NumStuntsPerPage];

        float xOffset = 0.0f;
        float yOffset = 0.0f;
        float step = 256.0f;

        m_PanelsContainer = NuiContainer.Create("panels container", new Vector2(-384.0f, -90.0f));
        m_PanelsContainer.parent = m_RootContainer;

        for (int index = 0; index < NumStuntsPerPage; ++index)
        {
            m_StuntPanels[index] = CreateStuntPanel(index, m_PanelsContainer, new Vector2(xOffset, yOffset));
            xOffset += step;
        }
    }

    void RefreshStuntPanels()
    {
        // All slots are refreshed, including those past the group's stunt count, so leftover
        // panels get hidden.
        for (int index = 0; index < NumStuntsPerPage; ++index)
        {
            RefreshStuntPanel(m_StuntPanels[index], m_SelectedStuntGroup, index);
        }
    }

    public override void Enable()
    {
        // The base class is enabled first, then the groups bar. The selected group is read back
        // from the bar before the refresh.
        base.Enable();

        m_StuntGroupsBar.Enable();

        m_SelectedStuntGroup = m_StuntGroupsBar.selectedStuntGroup;
        print(m_SelectedStuntGroup);

        UpdatePage();

        // analytics

        if (PlayerProgress.m_previousgametype == PlayerProgress.PreviousGameType.NONE)
        {
            // The analytics event depends on the previous game type. NONE and STUNT have their own
            // events, and any other type is reported as following a goal.
            Game.comp.analytics.EngageStuntSelect();
        }
        else if (PlayerProgress.m_previousgametype == PlayerProgress.PreviousGameType.STUNT)
        {
            Game.comp.analytics.EngageStuntSelectAfterStunt(PlayerProgress.m_laststuntplayed, PlayerProgress.m_laststuntfailcount);
        }
        else
        {
            Game.comp.analytics.EngageStuntSelectAfterGoal(PlayerProgress.m_lastgoalplayed, PlayerProgress.m_lastgoalfailcount);
        }

    }

    public override void Disable()
    {
        m_StuntGroupsBar.Disable();

        // Stops any coroutines running on this component before the base class disables the page.
        StopAllCoroutines();

        base.Disable();
    }

    StuntPanel CreateStuntPanel(int index, NuiContainer parent, Vector2 position)
    {
        // Every panel element is a child of the background, directly or through the button or
        // trophy container. Hiding the background therefore hides the whole panel.
        StuntPanel stuntPanel = new StuntPanel();
        stuntPanel.m_Index = index;

        // background
        NuiPicture background = NuiPicture.Create("bg", m_BlendRenderer, position, "StuntBoxBackground_Normal.png", Dravevia.UIDEPTH.W);
        background.parent = parent;
        stuntPanel.m_Background = background;

        // button
        string[,] bState =
        {
            { "ButtonYellow_480x160_Normal.png", "ButtonYellow_480x160_Pressed.png", "ButtonYellow_480x160_Normal.png" },
            { "ButtonGreen_480x160_Normal.png", "ButtonGreen_480x160_Pressed.png", "ButtonGreen_480x160_Normal.png" },
        };

        // Row 0 of bState is the yellow set used once a stunt is bought (button index 0). Row 1 is
        // the green set for unbought stunts (index 1).
        NuiMultiButton button = NuiMultiButton.Create("button", m_BlendRenderer, new Vector2(0.0f, -235.0f), bState, Dravevia.UIDEPTH.V);
        button.parent = background;
        button.lockedColour = MainMenu.lockedButtonColour;

        // The handler captures this call's slot index, not a stunt. ButtonPressed maps the slot to
        // a stunt through the group selected at press time.
        button.onTouchEnded += delegate(NuiButton b, CustomTouch t)
        {
            UIAudio.comp.Play(UIAudio.Clip.DefaultSelect);
            
            ButtonPressed(index);
        };

        stuntPanel.m_Button = button;

        NuiText buttonText = NuiText.Create("text", m_StencilFontRenderer, new Vector2(0.0f, 28.0f), string.Empty, 0.6f, Color.white, Dravevia.UIDEPTH.T);
        buttonText.horizontalAnchor = Nui.HorizontalAnchor.Centre;
        buttonText.spacing = 0.0f;
        buttonText.parent = button;
        stuntPanel.m_ButtonText = buttonText;

        // Icon texture 0 is the coin icon and 1 is the dollar icon. RefreshStuntPanel selects them
        // by cost type.
        string[] bsTextures =
        {
            "Icon_GoldNutMedium_Normal.png",
            "Icon_StigDollarMedium_Normal.png",
        };

        NuiMultiPicture buttonIcon = NuiMultiPicture.Create("icon", m_BlendRenderer, new Vector2(-60.0f, 0.0f), bsTextures, Dravevia.UIDEPTH.U);
        buttonIcon.parent = button;
        stuntPanel.m_ButtonIcon = buttonIcon;

        // trophy container
        NuiContainer trophyContainer = NuiContainer.Create("trophies", new Vector2(-91.0f, -164.0f));
        trophyContainer.parent = background;
        stuntPanel.m_TrophyContainter = trophyContainer;

        // Trophies are laid out 60 apart from the container origin, at x 0, 60, 120 and so on, one
        // per challenge.
        stuntPanel.m_Trophies = new NuiMultiPicture[StuntDataManager.NumChallenges];
        Vector2 offset = new Vector2();
        float step = 60.0f;

        // The texture order empty, bronze, silver, gold matches the indices 0 to 3 that
        // RefreshStuntPanel assigns.
        string[] tsTextures =
        {
            "TrophyEmpty_Normal.png",
            "TrophyBronze_Normal.png",
            "TrophySilver_Normal.png",
            "TrophyGold_Normal.png",
        };

        for (int trophyIndex = 0; trophyIndex < StuntDataManager.NumChallenges; ++trophyIndex)
        {
            string name = "trophy " + trophyIndex;

            NuiMultiPicture trophy = NuiMultiPicture.Create(name, m_BlendRenderer, offset, tsTextures, Dravevia.UIDEPTH.V);
            trophy.parent = trophyContainer;

            stuntPanel.m_Trophies[trophyIndex] = trophy;
            
            offset.x += step;
        }

        // title
        float maxStringWidth = 250.0f;

        NuiFlowingText title = NuiFlowingText.Create("title", m_StencilFontRenderer, new Vector2(0.0f, 275.0f), maxStringWidth, string.Empty, 0.45f, Color.white, Dravevia.UIDEPTH.T);
        title.horizontalAnchor = Nui.HorizontalAnchor.Centre;
        title.alignment = Nui.Alignment.Centre;
        title.lineSpacingScale = 0.8f;
        title.characterSpacing = -3.0f;
        title.parent = background;
        
        if (Game.isJapanese == true || Game.isChinese == true)
        {
            title.lineSpacingScale = 1.1f;
        }

        // For Korean this sets the title spacing back to the default 0.8.
        if (Game.isKorean == true)
        {
            title.lineSpacingScale = 0.8f;
        }

        stuntPanel.m_Title = title;

        // description
        maxStringWidth = 250.0f;
        float scale = 0.425f;
        float yPos = -15.0f;
        // The alternate font gets a smaller scale and a slightly higher position. The spacing
        // choices below are adjusted for it as well.
        if (Game.UsingAlternateFont())
        {
            scale = 0.400f;
            yPos = -10.0f;
        }

        NuiFlowingText description = NuiFlowingText.Create("description", m_GothicFontRenderer, new Vector2(0.0f, yPos), maxStringWidth, string.Empty, scale, Dravevia.UIColours.BROWN, Dravevia.UIDEPTH.T);
        description.horizontalAnchor = Nui.HorizontalAnchor.Centre;
        description.alignment = Nui.Alignment.Centre;

        if (Game.UsingAlternateFont())
        {
            description.lineSpacingScale = 0.75f;
            description.characterSpacing = -3.0f;
        }
        else
        {
            description.lineSpacingScale = 0.85f;
            description.characterSpacing = -2.0f;
        }
        description.parent = background;
        
        // The language overrides run after the font-based spacing, so they take precedence over
        // it.
        if (Game.isJapanese == true)
        {
            description.lineSpacingScale = 1.0f;
        }

        if (Game.isKorean == true)
        {
            description.lineSpacingScale = 0.8f;
        }

        if (Game.isChinese == true)
        {
            description.lineSpacingScale = 1.0f;
        }

        stuntPanel.m_Description = description;

        // image
        Vector2 dimensions = new Vector2(236.0f, 196.0f);

        Vector2 uvDimensions;
        Vector2 uvOffset;
        // CalcUVShift computes the UV size and offset passed to the picture for the 236 by 196
        // image area.
        UIHelper.CalcUVShift(dimensions.x, dimensions.y, out uvDimensions, out uvOffset);

        // Each slot draws with its own renderer, so swapping that renderer's material changes only
        // this panel's image.
        NuiPicture image = NuiPicture.Create("image", m_StuntImageRenderers[index], new Vector2(0.0f, 90.0f), null, Dravevia.UIDEPTH.V, uvDimensions, uvOffset);
        image.parent = background;
        image.size = dimensions;

        stuntPanel.m_Image = image;

        return stuntPanel;
    }

    void ButtonPressed(int index)
    {
        int groupIndex = m_SelectedStuntGroup;
        int stuntIndex = index;
        // index is the panel slot. Combined with the current group, it gives the real stunt index.
        int realIndex = m_StuntGroups[groupIndex].stunts[stuntIndex].realIndex;

        bool bought = !(PlayerProgress.GetHasPlayerBoughtStunt((uint)realIndex) == 0);
        if (bought == true)
        {
            // Stores both the group and the real stunt index on Game.comp before moving to the
            // next page.
            Game.comp.selectedGroup = (uint)groupIndex;
            Game.comp.selectedStunt = (uint)realIndex;

            NextPage();
        }
        else
        {
            StuntDataManager.StuntCostType costType = StuntDataManager.GetStuntCostType(realIndex);
            // An unbought free stunt gets no action from this branch.
            if (costType != StuntDataManager.StuntCostType.Free)
            {
                string stuntName = m_StuntGroups[groupIndex].stunts[stuntIndex].name;
                string stuntDescription = m_StuntGroups[groupIndex].stunts[stuntIndex].description;
                int cost = StuntDataManager.GetStuntCost(realIndex);

                m_BuyStuntPopupBox.titleText = stuntName;
                m_BuyStuntPopupBox.descriptionText = stuntDescription;
                m_BuyStuntPopupBox.cost = cost;
                m_BuyStuntPopupBox.costType = costType;

                // The popup's buy handler reads these fields back, so the purchase matches what
                // the popup shows.
                m_BuyStuntInfo.cost = cost;
                m_BuyStuntInfo.costType = costType;
                m_BuyStuntInfo.stunt = realIndex;

                m_BuyStuntPopupBox.Open();

                Game.comp.analytics.OpenStuntPurchase(realIndex);

            }
        }
    }

    void RefreshStuntPanel(StuntPanel stuntPanel, int groupIndex, int stuntIndex)
    {
        int stuntCount = m_StuntGroups[groupIndex].stunts.Length;

        // Slots past the group's stunt count are hidden completely.
        if (stuntIndex >= stuntCount)
        {
            stuntPanel.m_Background.hiddenRecursive = true;
        }
        else
        {
            stuntPanel.m_Background.hiddenRecursive = false;

            string stuntName = m_StuntGroups[groupIndex].stunts[stuntIndex].name;
            string stuntDescription = m_StuntGroups[groupIndex].stunts[stuntIndex].description;
            int realIndex = m_StuntGroups[groupIndex].stunts[stuntIndex].realIndex;

            // Swaps the image material on the slot's renderer to match the stunt now in this slot.
            m_StuntImageRenderers[stuntIndex].material = m_StuntImageLUT.GetMaterial(realIndex);

            stuntPanel.m_Title.text = stuntName;

            // For Japanese and Chinese, the title and description are rewrapped to their text
            // widths after being set.
            if ((Game.isJapanese == true) || (Game.isChinese == true))
            {
                float width = stuntPanel.m_Title.width;
                stuntPanel.m_Title.text = Game.FixEasternWrappingText(stuntPanel.m_Title.text, width);
            }

            stuntPanel.m_Description.text = stuntDescription;
            
            if((Game.isJapanese == true) || (Game.isChinese == true))
            {
                float width = stuntPanel.m_Description.width;
                stuntPanel.m_Description.text = Game.FixEasternWrappingText(stuntPanel.m_Description.text, width);
            }

            bool open = StuntDataManager.IsStuntOpen((uint)realIndex);
            if (open == true)
            {
                stuntPanel.m_Button.hiddenRecursive = false;
                stuntPanel.m_Button.locked = false;
                stuntPanel.m_ButtonText.text = PLAY;
                stuntPanel.m_ButtonText.colour = Color.white;
                stuntPanel.m_Image.hidden = false;

                StuntDataManager.StuntCostType costType = StuntDataManager.GetStuntCostType(realIndex);
                int cost = StuntDataManager.GetStuntCost(realIndex);

                bool bought = !(PlayerProgress.GetHasPlayerBoughtStunt((uint)realIndex) == 0);
                if (bought == true)
                {
                    // Index 0 selects the yellow button row. A bought stunt shows PLAY without a
                    // currency icon.
                    stuntPanel.m_Button.index = 0;
                    stuntPanel.m_ButtonIcon.hidden = true;
                    stuntPanel.m_ButtonText.text = PLAY;
                }
                else
                {
                    // Index 1 selects the green button row. The button shows FREE or the cost,
                    // with an icon matching the currency.
                    stuntPanel.m_Button.index = 1;

                    if (costType == StuntDataManager.StuntCostType.Free)
                    {
                        stuntPanel.m_ButtonIcon.hidden = true;
                        stuntPanel.m_ButtonText.text = FREE;
                    }
                    else if (costType == StuntDataManager.StuntCostType.Coins)
                    {
                        stuntPanel.m_ButtonIcon.hidden = false;
                        stuntPanel.m_ButtonIcon.textureIndex = 0;
                        stuntPanel.m_ButtonText.text = cost.ToString();
                    }
                    else if (costType == StuntDataManager.StuntCostType.Dollars)
                    {
                        stuntPanel.m_ButtonIcon.hidden = false;
                        stuntPanel.m_ButtonIcon.textureIndex = 1;
                        stuntPanel.m_ButtonText.text = cost.ToString();
                    }
                }
            }
            else
            {
                // A closed stunt loses its button and image, but keeps its title, description and
                // trophies.
                stuntPanel.m_Button.hiddenRecursive = true;
                stuntPanel.m_Image.hidden = true;
            }

            for (uint trophyIndex = 0; trophyIndex < StuntDataManager.NumChallenges; ++trophyIndex)
            {
                bool bronze, silver, gold;
                StuntDataManager.QuickCheckForTrophies((uint)realIndex, trophyIndex, out bronze, out silver, out gold);

                // Shows the best trophy earned for the challenge: gold 3, silver 2, bronze 1, none
                // 0.
                stuntPanel.m_Trophies[trophyIndex].textureIndex = gold ? 3 : silver ? 2 : bronze ? 1 : 0;
            }
        }
    }

    
    public override bool Listen(IBroadcast broadcast)
    {
        if (broadcast.name == "PopupBoxBroadcast")
        {
            PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;

            if (content.action == PopupBoxBroadcast.Action.Opened)
            {
                // Disables the whole page while any popup is open, and enables it again when the
                // popup closes.
                m_Root.disabledRecursive = true;
            }
            else if (content.action == PopupBoxBroadcast.Action.Closed)
            {
                m_Root.disabledRecursive = false;
            }
        }
        
        if (broadcast.name == "WidgetBarBroadcast")
        {
            WidgetBarBroadcast.Content content = (WidgetBarBroadcast.Content)broadcast.content;
            if (content == WidgetBarBroadcast.Content.Back)
            {
                PreviousPage();
            }
        }

        // Returns false for every broadcast, including the ones it handles.
        return false;
    }
}
