// Stand-in for the OpenFeint plug-in's session: starting and ending it is recorded in
// PluginCalls.
public static class OpenFeint
{
    public enum eDashboardPage
    {
        Main
    }

    public static void InitAndroid()
    {
        PluginCalls.Add("OpenFeint.InitAndroid");
    }

    public static void Destroy()
    {
        PluginCalls.Add("OpenFeint.Destroy");
    }
}
