/// <summary>
/// What the last challenge gave, for the results screen: set by RewardHandler when a challenge
/// ends, which clears the newly opened stunt that StuntUI then sets. The trophy flags are the one trophy the run just
/// won and the highest one held before it.
/// </summary>
public static class StuntRewards
{
    public enum SpecialButtonType
    {
        GARAGEBUTTON,
        NEXTSTAGEBUTTON,
        NEWSTUNTBUTTON
    }

    public static bool haveyoujustBeatenBronze = false;
    public static bool haveyoujustBeatenSilver = false;
    public static bool haveyoujustBeatenGold = false;
    public static bool hadPreviouslyBeatenBronze = false;
    public static bool hadPreviouslyBeatenSilver = false;
    public static bool hadPreviouslyBeatenGold = false;
    public static bool waslastplayafail = false;

    static uint m_Challenge = 0;
    // 0 none, -1 none left to open.
    static int m_NewlyOpenedStunt = 0;

    /// <summary>
    /// Trophies 0 none, 1 bronze, 2 silver, 3 gold.
    /// </summary>
    internal static void SetResult(uint challenge, bool failed, int heldBefore, int justWon)
    {
        m_Challenge = challenge;
        waslastplayafail = failed;
        hadPreviouslyBeatenBronze = heldBefore == 1;
        hadPreviouslyBeatenSilver = heldBefore == 2;
        hadPreviouslyBeatenGold = heldBefore == 3;
        haveyoujustBeatenBronze = justWon == 1;
        haveyoujustBeatenSilver = justWon == 2;
        haveyoujustBeatenGold = justWon == 3;
        m_NewlyOpenedStunt = 0;
    }

    public static void SetLastPlayWasAFail()
    {
        waslastplayafail = true;
    }

    /// <summary>
    /// A stunt above 0 is opened for good.
    /// </summary>
    public static void SetNewlyOpenedStunt(int stunt)
    {
        m_NewlyOpenedStunt = stunt;
        if (stunt > 0)
        {
            PlayerProgress.m_opened[stunt] = 1;
            PlayerProgress.SetNeedToSave(2);
        }
    }

    public static int GetNewlyOpenedStunt()
    {
        return m_NewlyOpenedStunt;
    }

    /// <summary>
    /// The newly opened stunt, or 0 when there is none to go to.
    /// </summary>
    public static int GetDirectToNewlyOpenedStunt()
    {
        return (m_NewlyOpenedStunt > 0) ? m_NewlyOpenedStunt : 0;
    }

    /// <summary>
    /// A newly opened stunt, else the next stage after a trophy won below pro unless the upgrade
    /// lesson is due, else the garage.
    /// </summary>
    public static SpecialButtonType WhatToDoWithSpecialButtonOnResultsScreen()
    {
        if (!waslastplayafail && GetDirectToNewlyOpenedStunt() != 0)
        {
            return SpecialButtonType.NEWSTUNTBUTTON;
        }
        if (!waslastplayafail && m_Challenge < 3 && !PlayerProgress.IsItAppropriateToShowUpgradeLesson() && (haveyoujustBeatenBronze || haveyoujustBeatenSilver || haveyoujustBeatenGold))
        {
            return SpecialButtonType.NEXTSTAGEBUTTON;
        }
        return SpecialButtonType.GARAGEBUTTON;
    }
}
