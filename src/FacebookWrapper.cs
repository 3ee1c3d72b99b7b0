/*
 * Wraps the Prime31 Facebook plugin for Android in a singleton component that other code drives
 * through its public request methods and static callback fields. Start waits for the config,
 * initialises the plugin with the configured app id and hooks the login events. Each public
 * request first stops every running coroutine, then runs a coroutine that tries to get a valid
 * session by logging in and polling for a few seconds, and only then issues a graph, friends or
 * post call. Completion handlers turn the plugin's Hashtable results into user or friend objects
 * and report through the matching succeeded, failed or aborted callback. A successful login also
 * starts a request for the current user, whose gender and locale go to analytics.
 */
using UnityEngine;
using Prime31;
using Dravevia;

public class FacebookWrapper : MonoBehaviour
{
	/// <summary>
	/// The pending post's text and image stay set after a post, so a later Post reuses them until
	/// they are replaced; a null image turns the post into a link post.
	/// </summary>
	string m_TextToPost = null;
	byte[] m_ImageToPost = null;
	/// <summary>
	/// Set only as the last step of Start, so StopRequests can tell whether an interrupted Start
	/// has to be begun again.
	/// </summary>
	bool m_Initialised = false;
	public string textToPost
	{
		set
		{
			m_TextToPost = value;
		}
	}
	public byte[] imageToPost
	{
		set
		{
			m_ImageToPost = value;
		}
	}
	/// <summary>
	/// Assigned in Awake, so it stays null until an instance has awoken and then holds the most
	/// recently awoken one.
	/// </summary>
	static FacebookWrapper m_Instance = null;
	public static FacebookWrapper instance
	{
		get
		{
			return m_Instance;
		}
	}
	void Awake()
	{
		m_Instance = this;

		// Turn Prime31 off in production builds because it logs javascript errors.
		if(!Debug.isDebugBuild)
		{
			FacebookEventListener listener = GetComponentInChildren<FacebookEventListener>();
			listener.enabled = false;
		}
	}
	System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine(ConfigHandler.WaitUntilReady());
		string appId = ConfigHandler.GetString("FacebookAppId");
		FacebookAndroid.init(appId);
		// The subscriptions and the flag follow init with no yield between them, so a stopped
		// Start never leaves the handlers hooked without m_Initialised set.
		FacebookManager.loginSucceededEvent += LoginSucceeded;
		FacebookManager.loginFailedEvent += LoginFailed;
		m_Initialised = true;
	}
	/// <summary>
	/// This runs for any successful login, including one started by TryToGetValidSession; the me
	/// request is started by name and so is also cancelled by StopAllCoroutines.
	/// </summary>
	void LoginSucceeded()
	{
		Dev.Log("Login Succeeded");
		onLoginSucceeded();
		StartCoroutine("MeRequestCoroutine");
	}
	void LoginFailed(string error)
	{
		Dev.Log("Login Failed");
		onLoginFailed(error);
		// Stopping all coroutines cancels a request still polling in TryToGetValidSession, so
		// after a failed login the caller hears only onLoginFailed and no aborted callback.
		StopAllCoroutines();
	}
	void Login()
	{
		Analytics.instance.NoGameEndOnApplicationPause();
		Dev.Log("FacebookAndroid.login");
		FacebookAndroid.login();
	}
	void Logout()
	{
		Dev.Log("FacebookAndroid.logout");
		FacebookAndroid.logout();
	}
	bool IsSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}
	void PostMessage(string message)
	{
		Dev.Log("Facebook.instance.postMessage: {0}", message);
		Facebook.instance.postMessage(message, PostCompletionHandler);
	}
	void PostMessageWithLink(string message, string link, string linkName)
	{
		Dev.Log("Facebook.instance.postMessageWithLink: {0} {1} {2}", message, link, linkName);
		Facebook.instance.postMessageWithLink(message, link, linkName, PostCompletionHandler);
	}
	void PostImage(byte[] bytes, string caption)
	{
		Dev.Log("Facebook.instance.postImage: {0}", caption);
		Facebook.instance.postImage(bytes, caption, PostCompletionHandler);
	}
	/// <summary>
	/// The static callbacks start as empty lambdas, so the handlers can invoke them without null
	/// checks until listeners assign their own.
	/// </summary>
	public static System.Action onLoginSucceeded = () => {};
	public static System.Action<string> onLoginFailed = (string a) => {};
	public static System.Action onPostSucceeded = () => {};
	public static System.Action<string> onPostFailed = (string a) => {};
	public static System.Action onPostAborted = () => {};
	public static System.Action<FacebookUser> onGetMeSucceeded = (FacebookUser a) => {};
	public static System.Action<string> onGetMeFailed = (string a) => {};
	public static System.Action onGetMeAborted = () => {};
	public static System.Action<System.Collections.Generic.List<FacebookFriend>> onGetFriendsSucceeded = (System.Collections.Generic.List<FacebookFriend> a) => {};
	public static System.Action<string> onGetFriendsFailed = (string a) => {};
	public static System.Action onGetFriendsAborted = () => {};
	public static System.Action<FacebookUser> onGetUserSucceeded = (FacebookUser a) => {};
	public static System.Action<string> onGetUserFailed = (string a) => {};
	public static System.Action onGetUserAborted = () => {};
	/// <summary>
	/// The result goes only to GraphRequestMeCompletionHandler for analytics and never reaches the
	/// public callbacks.
	/// </summary>
	System.Collections.IEnumerator MeRequestCoroutine()
	{
		yield return null;
		Facebook.instance.graphRequest("me", HTTPVerb.GET, GraphRequestMeCompletionHandler);
	}
	System.Collections.IEnumerator GetMeCoroutine()
	{
		// The polling can end on timeout without a session, so each request checks the session
		// again and reports aborted instead of calling the plugin.
		yield return StartCoroutine(TryToGetValidSession());

		if(IsSessionValid())
		{
			Dev.Log("Session Valid.  Calling Facebook.instance.graphRequest");
			Facebook.instance.graphRequest("me", GetMeCompletionHandler);
		}
		else
		{
			onGetMeAborted();
		}
	}
	System.Collections.IEnumerator GetUserCoroutine(string id)
	{
		yield return StartCoroutine(TryToGetValidSession());

		if(IsSessionValid())
		{
			Dev.Log("Session Valid.  Calling Facebook.instance.graphRequest");
			Facebook.instance.graphRequest(id, GetUserCompletionHandler);
		}
		else
		{
			onGetUserAborted();
		}
	}
	System.Collections.IEnumerator GetFriendsCoroutine()
	{
		yield return StartCoroutine(TryToGetValidSession());

		if(IsSessionValid())
		{
			Dev.Log("Session Valid.  Calling Facebook.instance.getFriends");
			Facebook.instance.getFriends(GetFriendsCompletionHandler);
		}
		else
		{
			onGetFriendsAborted();
		}
	}
	System.Collections.IEnumerator PostCoroutine()
	{
		yield return StartCoroutine(TryToGetValidSession());

		if(IsSessionValid())
		{
			// If we don't do this we get a "Cannot divide by zero in QTag.Check(uint"
			// error on the post pending dialogue in the Facebook IOS App on the IPAD.
			// Actually it happens when you press cancel then login even though the username is there...
			yield return null;

			Dev.Log("Posting message '" + m_TextToPost + "' to Facebook.");

			// Text alone is posted with the configured link, and text with an image becomes the
			// image's caption; a null text with an image posts nothing.
			if(m_TextToPost != null && m_ImageToPost == null)
			{
				string url = ConfigHandler.GetString("iTunesURL");
				PostMessageWithLink(m_TextToPost, url, "Top Gear: Stunt School Revolution");
			}
			else if(m_TextToPost != null && m_ImageToPost != null)
			{
				PostImage(m_ImageToPost, m_TextToPost);
			}
		}
		else
		{
			onPostAborted();
		}
	}
	/// <summary>
	/// Login is called only when the session is invalid, but the poll runs either way and ends as
	/// soon as the session becomes valid.
	/// </summary>
	System.Collections.IEnumerator TryToGetValidSession()
	{
		if(!IsSessionValid())
		{
			Dev.Log("Session not valid. Trying to login now.");
			Login();
		}

		float timeOut = 5.0f;

		while(!IsSessionValid())
		{
			Dev.Log("Still trying to log in to Facebook.");
			float wait = 1.0f;
			yield return new WaitForSeconds(wait);
			timeOut -= wait;
			// The timeout starts at 5 and drops by 1 after each one-second wait: 4, 3, 2, 1, 0,
			// -1, so the loop gives up after about six seconds, since 0 is not below zero.
			if(timeOut < 0)
			{
				Dev.Log("Timed out.");
				break;
			}
		}
	}
	void GetMeCompletionHandler(string error, object result)
	{
		Dev.Log("FacebookWrapper.GetMeCompletionHandler: error={0} result={1}", error, result);

		if(error == null)
		{
			Dev.Assert(result);

			if(Debug.isDebugBuild)
			{
				ResultLogger.logObject(result);
			}

			Dev.Assert(result is System.Collections.Hashtable);
			System.Collections.Hashtable userDict = result as System.Collections.Hashtable;
			// toClass maps the Hashtable's keys onto the FacebookUser fields.
			FacebookUser user = userDict.toClass<FacebookUser>();
			Dev.Log("user={0}", user);

			onGetMeSucceeded(user);
		}
		else
		{
			onGetMeFailed(error);
		}

	}
	void GetUserCompletionHandler(string error, object result)
	{
		Dev.Log("FacebookWrapper.GetUserCompletionHandler: error={0} result={1}", error, result);

		if(error == null)
		{
			Dev.Assert(result);

			if(Debug.isDebugBuild)
			{
				ResultLogger.logObject(result);
			}

			Dev.Assert(result is System.Collections.Hashtable);
			System.Collections.Hashtable userDict = result as System.Collections.Hashtable;
			FacebookUser user = userDict.toClass<FacebookUser>();
			Dev.Log("user={0}", user);

			onGetUserSucceeded(user);
		}
		else
		{
			onGetUserFailed(error);
		}
	}
	void GetFriendsCompletionHandler(string error, object result)
	{
		Dev.Log("FacebookWrapper.GetFriendsCompletionHandler: error={0} result={1}", error, result);

		if(error == null)
		{
			Dev.Assert(result);
			if(Debug.isDebugBuild)
			{
				ResultLogger.logObject(result);
			}

			System.Collections.Generic.List<FacebookFriend> friends = new System.Collections.Generic.List<FacebookFriend>();
			Dev.Assert(result is System.Collections.Hashtable);
			System.Collections.Hashtable data = result as System.Collections.Hashtable;
			Dev.Assert(data.ContainsKey("data"));
			object dataItem = data["data"];
			Dev.Assert(dataItem is System.Collections.ArrayList);
			System.Collections.ArrayList arrayList = dataItem as System.Collections.ArrayList;
			Dev.Log("arrayList size = {0}", arrayList.Count);
			foreach(var item in arrayList)
			{
				// Entries that are not Hashtables are skipped, and an empty data array still
				// reports success with an empty list.
				if(item is System.Collections.Hashtable)
				{
					data = item as System.Collections.Hashtable;
					FacebookFriend friend = data.toClass<FacebookFriend>();
					Dev.Log("friend={0}", friend);
					friends.Add(friend);
				}
			}

			onGetFriendsSucceeded(friends);
		}
		else
		{
			onGetFriendsFailed(error);
		}
	}
	void PostCompletionHandler(string error, object result)
	{
		Dev.Log("FacebookWrapper.PostCompletionHandler: error={0} result={1}", error, result);
		// A null error with a null result is reported as a failure, with null passed to
		// onPostFailed.
		if(error == null && result != null)
		{
			if(Debug.isDebugBuild)
			{
				// Just to see an example.
				ResultLogger.logObject(result);
			}

			onPostSucceeded();
		}
		else
		{
			onPostFailed(error);
		}
	}
	void GraphRequestMeCompletionHandler(string error, object result)
	{
		Dev.Log("FacebookWrapper.GraphRequestMeCompletionHandler: error={0} result={1}", error, result);
		// Errors here are only logged, and no callback is raised.
		if(error == null && result != null)
		{
			if(Debug.isDebugBuild)
			{
				// Just to see an example.
				ResultLogger.logObject(result);
			}

			// https://developers.facebook.com/docs/graph-api/reference/user/
			System.Collections.Hashtable data = result as System.Collections.Hashtable;
			FacebookUser user = data.toClass<FacebookUser>();
			Dev.Log("user={0}", user);
			string gender = user.gender;
			string locale = user.locale;

			Dev.Log("gender:{0} locale:{1}", gender, locale);
			Game.comp.analytics.PlayerInfo(gender,locale);
		}
	}
	/// <summary>
	/// StopAllCoroutines also stops a Start still waiting for the config, so that Start is begun
	/// again.
	/// </summary>
	void StopRequests()
	{
		StopAllCoroutines();
		if(!m_Initialised)
		{
			StartCoroutine(Start());
		}
	}
	/// <summary>
	/// An empty or null text still stops any running request but starts nothing and raises no
	/// callback.
	/// </summary>
	public void Post()
	{
		Dev.Log("Facebook.Post '" + m_TextToPost + "'");
		// Interrupt anything else we are doing.
		StopRequests();

		if(!string.IsNullOrEmpty(m_TextToPost))
		{
			Dev.Log("Starting PostCoroutine.");
			StartCoroutine(PostCoroutine());
		}
	}
	public void GetMe()
	{
		Dev.Log("Facebook.GetMe");
		// Interrupt anything else we are doing.
		StopRequests();

		// Each public request cancels the one before it, so only one runs at a time and the
		// interrupted one raises no callback.
		StartCoroutine(GetMeCoroutine());
	}
	public void GetUser(string id)
	{
		Dev.Log("Facebook.GetUser {0}", id);
		// Interrupt anything else we are doing.
		StopRequests();

		StartCoroutine(GetUserCoroutine(id));
	}
	public void GetFriends()
	{
		Dev.Log("Facebook.GetFriends");
		// Interrupt anything else we are doing.
		StopRequests();

		StartCoroutine(GetFriendsCoroutine());
	}
}
