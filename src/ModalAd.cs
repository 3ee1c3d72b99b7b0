#define ENABLED

using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen ad over the game: AdMob's interstitial, when AdMob has one ready. The ad pauses
/// the game while it shows, so the first frame after it is the player having dismissed it.
/// </summary>
public class ModalAd : MonoBehaviour
{
	public delegate void EventHandler();

	public static event EventHandler onDismiss = delegate{};

	static ModalAd m_Instance;
	static bool? m_ShowResult;
	static bool m_Showing;

	public static ModalAd instance { get { return m_Instance; } }

	/// <summary>
	/// Whether the last Show put an ad on screen; null until that is known.
	/// </summary>
	public static bool? showResult { get { return m_ShowResult; } }

	void Awake()
	{
		m_Instance = this;
	}

	void Update()
	{
		if( m_Showing )
		{
			m_Showing = false;
			onDismiss();
		}
	}

	/// <summary>
	/// Answers whether an ad shows; false when AdMob has none ready.
	/// </summary>
	public bool Show()
	{
		m_ShowResult = AdMob.instance.IsInterstitialReady();
		if( m_ShowResult.Value )
		{
			AdMob.instance.ShowInterstitial();
			m_Showing = true;
		}
		return m_ShowResult.Value;
	}

	public void Hide()
	{
		m_Showing = false;
	}

	public static IEnumerator WaitUntilShowResultKnown()
	{
		while( !m_ShowResult.HasValue )
		{
			yield return null;
		}
	}

	public static IEnumerator WaitUntilModalAdDismissed()
	{
		while( m_Showing )
		{
			yield return null;
		}
	}
}
