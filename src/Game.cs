using System.Text;
using UnityEngine;

/// <summary>
/// The hub of the game, in the menu scene. Its Awake loads the config, the text strings and the player's progress; it
/// keeps the player's selections, the analytics and the screen overlay.
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// The PlayerPrefs keys under which the versions of the text files last requested and last
    /// downloaded are kept.
    /// </summary>
    public class TextFiles
    {
        public string prefsKey_LastRequested { get { return "TextFilesLastRequested"; } }
        public string prefsKey_LastDownloaded { get { return "TextFilesLastDownloaded"; } }
    }

    /// <summary>
    /// The width of one eastern glyph at the menus' text scales.
    /// </summary>
    const float EasternGlyphWidth = 30f;

    /// <summary>
    /// The device's language, by its English name, set from the device when Game wakes.
    /// </summary>
    public static string systemLanguage = "English";

    public ScreenOverlay m_ScreenOverlay;

    public uint selectedStunt { get; set; }
    public uint selectedChallenge { get; set; }
    public uint selectedCar { get; set; }
    public uint selectedGroup { get; set; }
    /// <summary>
    /// -1 while no goal is being played.
    /// </summary>
    public int selectedGoal { get; set; } = -1;

    static Game m_Component;

    Analytics m_Analytics;
    TextFiles m_TextFiles = new TextFiles();

    public static Game comp { get { return m_Component; } }

    public Analytics analytics { get { return m_Analytics; } }

    public ScreenOverlay screenOverlay { get { return m_ScreenOverlay; } }

    public TextFiles textFiles { get { return m_TextFiles; } }

    public static bool isChinese { get { return systemLanguage == "Chinese"; } }

    public static bool isJapanese { get { return systemLanguage == "Japanese"; } }

    public static bool isKorean { get { return systemLanguage == "Korean"; } }

    void Awake()
    {
        m_Component = this;
        m_Analytics = new Analytics();

        systemLanguage = Application.systemLanguage.ToString();
        Dravevia.ConfigHandler.Init(null);
        Dravevia.TextHandler.Init();
        PlayerProgress.LoadPlayerProgress();
    }

    /// <summary>
    /// The game's start plays the splash movie, when its scene has one.
    /// </summary>
    void Start()
    {
        if (SplashMovie.instance != null)
        {
            SplashMovie.instance.Play();
        }
    }

    public bool IsPlayingGoal()
    {
        return selectedGoal != -1;
    }

    /// <summary>
    /// True when there is an alternate font for the language.
    /// </summary>
    public static bool UsingAlternateFont()
    {
        return AlternateFonts.instance != null && AlternateFonts.instance.Find(systemLanguage) != null;
    }

    /// <summary>
    /// Eastern text has no spaces to wrap at, so this breaks it into lines of as many glyphs as
    /// fit the width. Newlines already there start a new line.
    /// </summary>
    public static string FixEasternWrappingText(string text, float width)
    {
        int glyphsPerLine = System.Math.Max(1, (int)(width / EasternGlyphWidth));
        StringBuilder wrapped = new StringBuilder();
        int count = 0;
        foreach (char c in text)
        {
            if (c == '\n')
            {
                count = 0;
            }
            else if (count == glyphsPerLine)
            {
                wrapped.Append('\n');
                count = 1;
            }
            else
            {
                count++;
            }
            wrapped.Append(c);
        }
        return wrapped.ToString();
    }
}
