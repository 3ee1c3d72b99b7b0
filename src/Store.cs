/*
 * Spends the player's coins or dollars on stunts and opens the race permits popup.
 */
using UnityEngine;

/// <summary>
/// The in-game store: stunts bought with the game's own coins and dollars, and the race permits
/// popup.
/// </summary>
public class Store : MonoBehaviour
{
    static private Store m_Component = null;
    static public Store comp { get { return m_Component; } }

    public PermitsPopupBox m_PermitsPopupBox;

    void Awake()
    {
        m_Component = this;
    }

    public bool BuyStuntForCoins(int stunt, int cost)
    {
        // The balance is checked before anything changes, so an unaffordable purchase returns
        // false untouched; with 100 coins, a cost of 150 fails, a cost of 100 leaves 0.
        if (PlayerProgress.m_coins < cost)
        {
            return false;
        }
        PlayerProgress.m_coins -= cost;
        return BuyStunt(stunt);
    }

    public bool BuyStuntForDollars(int stunt, int cost)
    {
        if (PlayerProgress.m_dollars < cost)
        {
            return false;
        }
        PlayerProgress.m_dollars -= cost;
        return BuyStunt(stunt);
    }

    public void OpenPermitsPopup(bool showingAsReward)
    {
        // The flag is set before Open so it applies when the popup shows.
        m_PermitsPopupBox.SetShowingAsReward(showingAsReward);
        m_PermitsPopupBox.Open();
    }

    bool BuyStunt(int stunt)
    {
        PlayerProgress.m_bought[stunt] = 1;
        // Both save flags, 1 and 2, are passed combined as 3.
        PlayerProgress.SetNeedToSave(1 | 2);
        Dev.Log("Store: bought stunt {0}", stunt);
        return true;
    }
}
