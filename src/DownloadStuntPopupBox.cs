/// <summary>
/// The popup that a stunt to be downloaded would open; no page opens it.
/// </summary>
public class DownloadStuntPopupBox : PopupBox
{
}
