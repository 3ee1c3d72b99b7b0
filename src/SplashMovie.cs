using System.Collections.Generic;
using UnityEngine;

public class SplashMovie : MonoBehaviour
{
    [System.Serializable]
    public class Movie
    {
        public RuntimePlatform m_Platform;
        public int m_ScreenWidth;
        public int m_ScreenHeight;
        public string m_Name = string.Empty;
    };

    public List<Movie> m_MovieList = new List<Movie>();

    static SplashMovie m_Instance;
    public static SplashMovie instance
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

	// Use this for initialization
	void Start ()
    {
	
	}

    /// <summary>
    /// Scans for a movie matching platform and screen size; without a match the second list entry,
    /// where there is one, is played.
    /// </summary>
    public void Play()
    {
        RuntimePlatform platform = Application.platform;

        Movie movie = null;
        for (int i = 0; i < m_MovieList.Count; i++)
        {
            Movie m = m_MovieList[i];
            if (m.m_Platform == platform && m.m_ScreenWidth == Screen.width && m.m_ScreenHeight == Screen.height)
            {
                movie = m;
                break;
            }
        }
		// forced to correct size movie!
		// Falls down heavily otherwise!
		if (movie == null && m_MovieList.Count > 1)
		{
			movie = m_MovieList[1];
		}
		
        // Play correct movie
        if (movie != null)
        {
            string url = movie.m_Name;

            // The movie is played unscaled, and input cancels it.
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.None);
        }
        enabled = false;
    }

};
