/// <summary>
/// The page for choosing a stunt's stage. Its content is not among the game's files; Back leaves
/// it.
/// </summary>
public class StageSelectMenuPage : NewMenuPage
{
    /// <summary>
    /// Set by quick play so that the page opens the car class popup when shown.
    /// </summary>
    public bool autoOpenCarClassPopupBox = false;

    protected override void Start()
    {
        m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this, new string[] { "WidgetBarBroadcast" });
        base.Start();
    }

    public override bool Listen(IBroadcast broadcast)
    {
        if ((WidgetBarBroadcast.Content)(int)broadcast.content == WidgetBarBroadcast.Content.Back)
        {
            PreviousPage();
        }
        return false;
    }
}
