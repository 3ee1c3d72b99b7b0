/// <summary>
/// Message queued by WidgetBar when one of its widgets is pressed.
/// </summary>
public class WidgetBarBroadcast : GenericBroadcast<WidgetBarBroadcast.Content>
{
	public enum Content
	{
		Back
	}

	public WidgetBarBroadcast( Content content ) : base( content )
	{
	}
}
