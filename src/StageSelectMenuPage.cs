using UnityEngine;

/// <summary>
/// The page for choosing a stage of the selected stunt: a button for each of its challenges, with
/// the trophy held on it. A stage that needs a race permit is locked while the player has none.
/// An open stage opens the car class popup, whose choice leaves the menu for the stunt, to the
/// garage when the stage already holds a bronze, as quick play does. Back leaves the page.
/// </summary>
public class StageSelectMenuPage : NewMenuPage
{
    public NuiControlRenderer m_BlendRenderer;
    public NuiControlRenderer m_StencilFontRenderer;
    public CarClassPopupBox m_CarClassPopupBox;

    /// <summary>
    /// Set by quick play so that the page opens the car class popup when shown.
    /// </summary>
    public bool autoOpenCarClassPopupBox = false;

    NuiText m_Heading;
    NuiButton[] m_StageButtons;
    NuiMultiPicture[] m_Trophies;

    protected override void Start()
    {
        m_Heading = Utils.AddText(m_Root, "heading", m_StencilFontRenderer, new Vector2(0.0f, 250.0f), string.Empty);

        // Order matches the trophy held: none, bronze, silver, gold.
        string[] trophies = { "TrophyEmpty_Normal.png", "TrophyBronze_Normal.png", "TrophySilver_Normal.png", "TrophyGold_Normal.png" };
        m_StageButtons = new NuiButton[ChallengeManager.numChallenges];
        m_Trophies = new NuiMultiPicture[m_StageButtons.Length];
        for (uint stage = 0; stage < m_StageButtons.Length; stage++)
        {
            uint buttonStage = stage;
            m_StageButtons[stage] = Utils.AddButton(m_Root, "stage " + (stage + 1), m_BlendRenderer, new Vector2(0.0f, 130.0f - stage * 120.0f), () => StagePressed(buttonStage));
            m_StageButtons[stage].lockedColour = MainMenu.lockedButtonColour;
            Utils.AddText(m_StageButtons[stage], "label", m_StencilFontRenderer, new Vector2(0.0f, 10.0f), ChallengeManager.challengeName[stage]);
            m_Trophies[stage] = NuiMultiPicture.Create("trophy", m_BlendRenderer, new Vector2(200.0f, 0.0f), trophies, Dravevia.UIDEPTH.M);
            m_Trophies[stage].parent = m_StageButtons[stage];
        }

        m_CarClassPopupBox.onCarClassReleased += CarClassPressed;

        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] { "PopupBoxBroadcast", "WidgetBarBroadcast" });
        base.Start();
    }

    public override void Enable()
    {
        base.Enable();

        uint stunt = Game.comp.selectedStunt;
        m_Heading.text = StuntDataManager.GetStuntName((int)stunt);
        for (uint stage = 0; stage < m_StageButtons.Length; stage++)
        {
            m_StageButtons[stage].locked = PlayerProgress.IsPermitNeeded(stunt, stage) && PlayerProgress.GetRacePermits() == 0;
            m_Trophies[stage].textureIndex = StuntDataManager.GetTrophy(stunt, stage);
        }

        if (autoOpenCarClassPopupBox)
        {
            autoOpenCarClassPopupBox = false;
            if (!m_StageButtons[Game.comp.selectedChallenge].locked)
            {
                m_CarClassPopupBox.Open();
            }
        }
    }

    void StagePressed(uint stage)
    {
        Game.comp.selectedChallenge = stage;
        m_CarClassPopupBox.Open();
    }

    void CarClassPressed(uint carClass)
    {
        Game.comp.selectedCar = carClass;
        bool bronze = StuntDataManager.QuickCheckForBronzeTrophy(Game.comp.selectedStunt, Game.comp.selectedChallenge);
        BroadcastManager.comp.QueueBroadcast(new MainMenuBroadcast(bronze ? MainMenuBroadcast.Content.OpenGarage : MainMenuBroadcast.Content.OpenStunt));
    }

    public override bool Listen(IBroadcast broadcast)
    {
        if (broadcast.name == "PopupBoxBroadcast")
        {
            // The stages take no touches while the popup is open.
            m_Root.disabledRecursive = ((PopupBoxBroadcast.Content)broadcast.content).action == PopupBoxBroadcast.Action.Opened;
        }
        else if ((WidgetBarBroadcast.Content)broadcast.content == WidgetBarBroadcast.Content.Back)
        {
            PreviousPage();
        }
        return false;
    }
}
