// Stand-in for the Prime31 Etcetera plug-in for Android: the native progress dialog and local
// notifications. Nothing is shown; each call is recorded in PluginCalls.
public static class EtceteraAndroid
{
    public static void showProgressDialog(string title, string message)
    {
        PluginCalls.Add("EtceteraAndroid.showProgressDialog '{0}' '{1}'", title, message);
    }

    public static void hideProgressDialog()
    {
        PluginCalls.Add("EtceteraAndroid.hideProgressDialog");
    }

    public static void scheduleNotification(long secondsFromNow, string text)
    {
        PluginCalls.Add("EtceteraAndroid.scheduleNotification {0} {1}", secondsFromNow, text);
    }
}
