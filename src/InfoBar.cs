/*
 * Shows the player's race permits, coins and dollars, each as an icon with a number beside it.
 * Awake builds the controls and leaves them hidden; Enable shows them. While the component is
 * enabled, Update rewrites the numbers from PlayerProgress every frame.
 */
using UnityEngine;

/// <summary>
/// The page's info bar: the player's race permits, coins and dollars, shown and kept up to date
/// while the page enables it.
/// </summary>
public class InfoBar : MonoBehaviour
{
    public NuiControlRenderer m_BlendRenderer;
    public NuiControlRenderer m_FontRenderer;

    NuiRoot m_Root;
    NuiText m_PermitsText;
    NuiText m_CoinsText;
    NuiText m_DollarsText;

    void Awake()
    {
        m_Root = NuiRoot.Create(name + " info bar", transform);

        NuiContainer container = NuiContainer.Create("info bar", new Vector2(-120.0f, 320.0f));
        container.parent = m_Root;

        m_PermitsText = CreateItem(container, 0.0f, "Icon_RacePermit_Normal.png");
        m_CoinsText = CreateItem(container, 180.0f, "Icon_GoldNutMedium_Normal.png");
        m_DollarsText = CreateItem(container, 360.0f, "Icon_StigDollarMedium_Normal.png");

        Disable();
    }

    NuiText CreateItem(NuiContainer container, float x, string icon)
    {
        NuiPicture picture = NuiPicture.Create(icon, m_BlendRenderer, new Vector2(x, 0.0f), icon, Dravevia.UIDEPTH.V);
        picture.parent = container;

        // The text is parented to its icon at depth U, in front of the icon's V, and anchored left
        // so longer numbers grow rightward.
        NuiText text = NuiText.Create("text", m_FontRenderer, new Vector2(40.0f, 20.0f), "", 0.5f, Color.white, Dravevia.UIDEPTH.U);
        text.horizontalAnchor = Nui.HorizontalAnchor.Left;
        text.parent = picture;
        return text;
    }

    public void Enable()
    {
        enabled = true;
        m_Root.hiddenRecursive = false;
        // Fills the numbers at once, rather than leaving them empty or stale until the next frame.
        Update();
    }

    public void Disable()
    {
        enabled = false;
        m_Root.hiddenRecursive = true;
    }

    void Update()
    {
        m_PermitsText.text = PlayerProgress.GetRacePermits().ToString();
        m_CoinsText.text = PlayerProgress.GetStigCoins().ToString();
        m_DollarsText.text = PlayerProgress.GetStigDollars().ToString();
    }
}
