// Stand-in for the Prime31 Facebook plug-in's graph requests, over an in-memory graph that the
// host or a test fills. Requests answer at once through their completion handler, from the
// graph and the session that FacebookAndroid opens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb
    {
        GET
    }

    public class Facebook
    {
        public static Facebook instance { get; private set; }

        static Facebook()
        {
            instance = new Facebook();
            Engine.onReset += () => instance = new Facebook();
        }

        /// <summary>
        /// Users by id, with the fields that the graph answers for them.
        /// </summary>
        public readonly Dictionary<string, Hashtable> users = new Dictionary<string, Hashtable>();

        /// <summary>
        /// The ids of each user's friends, by the user's id.
        /// </summary>
        public readonly Dictionary<string, List<string>> friends = new Dictionary<string, List<string>>();

        /// <summary>
        /// What was posted, oldest first: the poster's id under "from" and the fields given.
        /// </summary>
        public readonly List<Hashtable> posts = new List<Hashtable>();

        /// <summary>
        /// The id of the user who logs in at the login dialog; the login is refused while it names
        /// no user of the graph, and gets no answer while it is null.
        /// </summary>
        public string loginId;

        internal string appId;
        internal string sessionUserId;

        public void graphRequest(string graphPath, Action<string, object> completionHandler)
        {
            graphRequest(graphPath, HTTPVerb.GET, completionHandler);
        }

        public void graphRequest(string graphPath, HTTPVerb verb, Action<string, object> completionHandler)
        {
            PluginCalls.Add("Facebook.graphRequest {0} {1}", graphPath, verb);
            Hashtable user;
            string error = Find(graphPath == "me" ? sessionUserId : graphPath, out user);
            completionHandler(error, error == null ? new Hashtable(user) : null);
        }

        public void postMessage(string message, Action<string, object> completionHandler)
        {
            PluginCalls.Add("Facebook.postMessage {0}", message);
            Post(new Hashtable { { "message", message } }, completionHandler);
        }

        public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
        {
            PluginCalls.Add("Facebook.postMessageWithLink {0} {1} {2}", message, link, linkName);
            Post(new Hashtable { { "message", message }, { "link", link }, { "name", linkName } }, completionHandler);
        }

        public void postImage(byte[] image, string caption, Action<string, object> completionHandler)
        {
            PluginCalls.Add("Facebook.postImage {0} bytes, {1}", image.Length, caption);
            Post(new Hashtable { { "picture", image }, { "caption", caption } }, completionHandler);
        }

        /// <summary>
        /// Answers { "data": [ { "id", "name" }, ... ] } for the session's user.
        /// </summary>
        public void getFriends(Action<string, object> completionHandler)
        {
            PluginCalls.Add("Facebook.getFriends");
            Hashtable user;
            string error = Find(sessionUserId, out user);
            ArrayList data = new ArrayList();
            List<string> ids;
            if (error == null && friends.TryGetValue(sessionUserId, out ids))
            {
                foreach (string id in ids)
                {
                    if (users.TryGetValue(id, out user))
                    {
                        data.Add(new Hashtable { { "id", id }, { "name", user["name"] } });
                    }
                }
            }
            completionHandler(error, error == null ? new Hashtable { { "data", data } } : null);
        }

        void Post(Hashtable post, Action<string, object> completionHandler)
        {
            Hashtable user;
            string error = Find(sessionUserId, out user);
            if (error == null)
            {
                post["from"] = sessionUserId;
                posts.Add(post);
            }
            completionHandler(error, error == null ? new Hashtable { { "id", sessionUserId + "_" + posts.Count } } : null);
        }

        string Find(string id, out Hashtable user)
        {
            user = null;
            if (sessionUserId == null)
            {
                return "An active access token must be used.";
            }
            if (id == null || !users.TryGetValue(id, out user))
            {
                return "Unknown id: " + id;
            }
            return null;
        }
    }
}
