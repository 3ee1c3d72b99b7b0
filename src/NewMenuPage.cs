using UnityEngine;

/// <summary>
/// Base of the menu pages. m_Root is made in Awake, so the page's own Start and the components
/// beside it find it there. A page hears its broadcasts only while enabled: Enable attaches
/// m_BroadcastListenerHelper and Disable detaches it. Start ends with the page disabled and
/// hidden; MainMenu enables the page it shows.
/// </summary>
public class NewMenuPage : CustomMonoBehaviour, IBroadcastListener
{
    /// <summary>
    /// The page NextPage goes to.
    /// </summary>
    public NewMenuPage m_NextPage;

    protected NuiRoot m_Root;

    public NuiRoot root { get { return m_Root; } }

    protected override void Awake()
    {
        base.Awake();
        m_Root = NuiRoot.Create(name, transform);
    }

    protected virtual void Start()
    {
        Disable();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDestroy()
    {
        if (m_BroadcastListenerHelper != null)
        {
            m_BroadcastListenerHelper.Detach();
        }
    }

    public virtual void Enable()
    {
        enabled = true;
        m_Root.hiddenRecursive = false;
        m_Root.disabledRecursive = false;
        if (m_BroadcastListenerHelper != null)
        {
            m_BroadcastListenerHelper.Attach();
        }
    }

    public virtual void Disable()
    {
        if (m_BroadcastListenerHelper != null)
        {
            m_BroadcastListenerHelper.Detach();
        }
        m_Root.hiddenRecursive = true;
        enabled = false;
    }

    public virtual bool Listen(IBroadcast broadcast)
    {
        return false;
    }

    protected void GoToPage(NewMenuPage page)
    {
        MainMenu.comp.GoToPage(page);
    }

    protected void NextPage()
    {
        MainMenu.comp.GoToPage(m_NextPage);
    }

    protected void PreviousPage()
    {
        MainMenu.comp.PreviousPage();
    }
}
