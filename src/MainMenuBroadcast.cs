/// <summary>
/// Message queued by the menu pages to leave the menu; MainMenu hears it.
/// </summary>
public class MainMenuBroadcast : GenericBroadcast<MainMenuBroadcast.Content>
{
    public enum Content
    {
        OpenGarage,
        OpenStunt
    }

    public MainMenuBroadcast(Content content) : base(content)
    {
    }
}
