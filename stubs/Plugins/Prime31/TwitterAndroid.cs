// Stand-in for the Prime31 Twitter plug-in for Android. It can post once init has a consumer key
// and secret; the login dialog logs in the account that the host or a test sets, at once; posts
// go through only with a login and are kept.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class TwitterAndroid
    {
        /// <summary>
        /// The account that logs in at the login dialog; none refuses the login.
        /// </summary>
        public static string account;

        /// <summary>
        /// Each status posted, as "account: status", with " [n bytes]" when it has an image; the
        /// image may be null.
        /// </summary>
        public static readonly List<string> posts = new List<string>();

        static bool s_Initialized;
        static string s_LoggedInAccount;

        static TwitterAndroid()
        {
            Engine.onReset += () =>
            {
                account = null;
                posts.Clear();
                s_Initialized = false;
                s_LoggedInAccount = null;
            };
        }

        public static void init(string consumerKey, string consumerSecret)
        {
            PluginCalls.Add("TwitterAndroid.init {0} {1}", consumerKey, consumerSecret);
            s_Initialized = !string.IsNullOrEmpty(consumerKey) && !string.IsNullOrEmpty(consumerSecret);
        }

        public static bool isInitialized()
        {
            PluginCalls.Add("TwitterAndroid.isInitialized");
            return s_Initialized;
        }

        public static bool isLoggedIn()
        {
            PluginCalls.Add("TwitterAndroid.isLoggedIn");
            return s_LoggedInAccount != null;
        }

        public static void showLoginDialog()
        {
            PluginCalls.Add("TwitterAndroid.showLoginDialog");
            if (s_Initialized)
            {
                s_LoggedInAccount = account;
            }
        }

        public static void postStatusUpdate(string status, byte[] image)
        {
            string post = s_LoggedInAccount + ": " + status + (image != null ? " [" + image.Length + " bytes]" : "");
            PluginCalls.Add("TwitterAndroid.postStatusUpdate {0}", post);
            if (s_LoggedInAccount != null)
            {
                posts.Add(post);
            }
        }
    }
}
