/// <summary>
/// Message queued by a PopupBox when it opens and when it closes. Pages read the opening under
/// three names, so Created and PopupBoxOpened are Opened.
/// </summary>
public class PopupBoxBroadcast : GenericBroadcast<PopupBoxBroadcast.Content>
{
	public enum Action
	{
		Opened,
		Closed,
		Created = Opened,
		PopupBoxOpened = Opened
	}

	public class Content
	{
		public Action action { get; set; }
	}

	public PopupBoxBroadcast( Action action ) : base( new Content { action = action } )
	{
	}
}
