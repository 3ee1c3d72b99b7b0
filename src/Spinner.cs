/// <summary>
/// Native activity indicator.
/// </summary>
public static class Spinner
{
    public static void Show()
    {
        Dev.Log("Showing native activity indicator");
        // Opens the Android progress dialog with an empty title and a fixed message.
        EtceteraAndroid.showProgressDialog(string.Empty, "Loading");
    }

    public static void ShowBezeled(string label)
    {
        Dev.Log("Showing native activity indicator");
    }

    public static void Hide()
    {
        Dev.Log("Hiding native activity indicator");
        // Closes the dialog opened by Show.
        EtceteraAndroid.hideProgressDialog();
    }
};
