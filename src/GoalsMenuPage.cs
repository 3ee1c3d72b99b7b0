using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily challenges: a button for each active goal, with its title. Touching one starts that
/// goal as quick play does, with the goal's stunt, challenge and class of car. Back returns to the
/// page before.
/// </summary>
public class GoalsMenuPage : NewMenuPage
{
    public NuiControlRenderer m_BlendRenderer;
    public NuiControlRenderer m_StencilFontRenderer;

    int[] m_Goals = new int[0];
    List<NuiText> m_GoalTitles = new List<NuiText>();

    protected override void Start()
    {
        Utils.AddText(m_Root, "title", m_StencilFontRenderer, new Vector2(0.0f, 250.0f), "DAILY CHALLENGES");
        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] { "WidgetBarBroadcast" });
        base.Start();
    }

    /// <summary>
    /// A button is made for each goal beyond those made before; the ones left over are hidden.
    /// </summary>
    public override void Enable()
    {
        base.Enable();

        m_Goals = Goals.GetActiveGoals();
        for (int index = m_GoalTitles.Count; index < m_Goals.Length; index++)
        {
            int buttonIndex = index;
            NuiButton button = Utils.AddButton(m_Root, "goal " + (index + 1), m_BlendRenderer, new Vector2(0.0f, 140.0f - index * 110.0f), () => StartGoal(m_Goals[buttonIndex]));
            m_GoalTitles.Add(Utils.AddText(button, "title", m_StencilFontRenderer, new Vector2(0.0f, 10.0f), string.Empty));
        }
        for (int index = 0; index < m_GoalTitles.Count; index++)
        {
            m_GoalTitles[index].parent.hiddenRecursive = index >= m_Goals.Length;
            if (index < m_Goals.Length)
            {
                m_GoalTitles[index].text = Goals.GetGoalTitleString(m_Goals[index]);
            }
        }
    }

    void StartGoal(int goal)
    {
        Game.comp.selectedStunt = (uint)Goals.GetStunt(goal);
        Game.comp.selectedChallenge = (uint)Goals.GetChallengeNumber(goal);
        Game.comp.selectedCar = (uint)Goals.GetCarClass(goal);
        Game.comp.selectedGoal = goal;
        BroadcastManager.comp.QueueBroadcast(new MainMenuBroadcast(MainMenuBroadcast.Content.OpenGarage));
    }

    public override bool Listen(IBroadcast broadcast)
    {
        if ((WidgetBarBroadcast.Content)broadcast.content == WidgetBarBroadcast.Content.Back)
        {
            PreviousPage();
        }
        return false;
    }
}
