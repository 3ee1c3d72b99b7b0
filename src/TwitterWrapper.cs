using UnityEngine;
using Prime31;
using Dravevia;

public class TwitterWrapper : MonoBehaviour
{
	string m_TextToPost = null;
	byte[] m_ImageToPost = null;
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
	static TwitterWrapper m_Instance = null;
	public static TwitterWrapper instance
	{
		get
		{
			return m_Instance;
		}
	}
	void Awake()
	{
		m_Instance = this;
	}
	System.Collections.IEnumerator Start()
	{
		// The consumer key and secret come from config, so init must wait until config is ready.
		yield return StartCoroutine(ConfigHandler.WaitUntilReady());
		TwitterAndroid.init(ConfigHandler.GetString("TwitterConsumerKey"), ConfigHandler.GetString("TwitterConsumerSecret"));
	}
	/// <summary>
	/// False until the plug-in has been initialised with the keys from config.
	/// </summary>
	public bool CanPost()
	{
		return TwitterAndroid.isInitialized();
	}
	System.Collections.IEnumerator PostCoroutine()
	{
		// Logs in only when needed, then polls once a second for up to about six seconds, as
		// FacebookWrapper does.
		if(!TwitterAndroid.isLoggedIn())
		{
			Dev.Log("Not logged in to Twitter. Trying to login now.");
			TwitterAndroid.showLoginDialog();
		}

		float timeOut = 5.0f;

		while(!TwitterAndroid.isLoggedIn() && timeOut >= 0)
		{
			float wait = 1.0f;
			yield return new WaitForSeconds(wait);
			timeOut -= wait;
		}

		if(TwitterAndroid.isLoggedIn())
		{
			Dev.Log("Posting '" + m_TextToPost + "' to Twitter.");
			// The image may be null, which posts the text alone.
			TwitterAndroid.postStatusUpdate(m_TextToPost, m_ImageToPost);
		}
	}
	public void Post()
	{
		Dev.Log("Twitter.Post '" + m_TextToPost + "'");
		// Interrupt anything else we are doing.
		StopAllCoroutines();

		// Nothing is posted when the text is null or empty.
		if(!string.IsNullOrEmpty(m_TextToPost))
		{
			StartCoroutine(PostCoroutine());
		}
	}
}
