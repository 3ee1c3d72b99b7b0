// Stand-in for the Prime31 Facebook plug-in's Android session calls. The login dialog logs in
// Facebook.instance.loginId at once and raises FacebookManager's events; before init, or while
// nobody is at the dialog (loginId null), nothing answers.
namespace Prime31
{
    public static class FacebookAndroid
    {
        public static void init(string appId)
        {
            PluginCalls.Add("FacebookAndroid.init {0}", appId);
            Facebook.instance.appId = appId;
        }

        public static void login()
        {
            PluginCalls.Add("FacebookAndroid.login");
            Facebook graph = Facebook.instance;
            if (graph.appId == null || graph.loginId == null)
            {
                return;
            }
            if (graph.users.ContainsKey(graph.loginId))
            {
                graph.sessionUserId = graph.loginId;
                FacebookManager.OnLoginSucceeded();
            }
            else
            {
                FacebookManager.OnLoginFailed("The user refused the login.");
            }
        }

        public static void logout()
        {
            PluginCalls.Add("FacebookAndroid.logout");
            Facebook.instance.sessionUserId = null;
        }

        public static bool isSessionValid()
        {
            PluginCalls.Add("FacebookAndroid.isSessionValid");
            return Facebook.instance.sessionUserId != null;
        }
    }
}
