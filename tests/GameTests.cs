/*
 * Checks the Game component's startup and its language helpers. Building Game should load the
 * config and the localized strings, and every string key named in the source should resolve. The
 * tests also check how alternate fonts and language flags follow Game.systemLanguage, and how
 * Eastern text wraps to a width. systemLanguage is static, so Dispose sets it back to English for
 * later tests.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests : World
{
    public override void Dispose()
    {
        Game.systemLanguage = "English";
        base.Dispose();
    }

    [Fact]
    public void GameLoadsTheConfigAndTheStringsThatEveryFileAsksFor()
    {
        Game game = null;
        Engine.BuildScene(() => game = Add<Game>("Game"));

        Assert.Same(game, Game.comp);
        Assert.Same(Analytics.instance, game.analytics);
        Assert.True(Dravevia.ConfigHandler.isReady);
        Assert.Equal("PLAY", Dravevia.TextHandler.GetString("playMess"));
        // A missing key comes back unchanged from GetString; the source scan below relies on this
        // to spot unknown keys.
        Assert.Equal("noSuchMess", Dravevia.TextHandler.GetString("noSuchMess"));

        // Walks four directories up from the test output folder to reach src.
        string src = Path.Combine(System.AppContext.BaseDirectory, "..", "..", "..", "..", "src");
        foreach (string file in Directory.GetFiles(src, "*.cs"))
        {
            // Only literal keys made of word characters match. Keys built at run time are checked
            // separately below.
            foreach (Match key in Regex.Matches(File.ReadAllText(file), "TextHandler\\.GetString\\(\"(\\w+)\"\\)"))
            {
                Assert.NotEqual(key.Groups[1].Value, Dravevia.TextHandler.GetString(key.Groups[1].Value));
            }
        }
        // The stunt group title keys are built from a number, so the regex scan above cannot find
        // them.
        for (int group = 1; group <= 4; group++)
        {
            Assert.NotEqual("stuntgroup" + group + "Mess", Dravevia.TextHandler.GetString("stuntgroup" + group + "Mess"));
        }
        Assert.False(game.IsPlayingGoal());
    }

    [Fact]
    public void AlternateFontsFollowTheLanguage()
    {
        AlternateFontAsset japanese = ScriptableObject.CreateInstance<AlternateFontAsset>();
        japanese.name = "Japanese";
        Engine.BuildScene(() => Add<AlternateFonts>("Fonts").m_AlternateFonts.Add(japanese));

        // Find matches font names without regard to case.
        Assert.Same(japanese, AlternateFonts.instance.Find("JAPANESE"));
        Assert.Null(AlternateFonts.instance.Find("Korean"));

        Assert.False(Game.UsingAlternateFont());
        Game.systemLanguage = "Japanese";
        Assert.True(Game.UsingAlternateFont());
        Assert.True(Game.isJapanese);
        Assert.False(Game.isChinese || Game.isKorean);
        Game.systemLanguage = "Korean";
        Assert.True(Game.isKorean);
        // Korean sets its own flag, but no Korean font is registered, so no alternate font is
        // used.
        Assert.False(Game.UsingAlternateFont());
    }

    [Fact]
    public void EasternTextBreaksIntoLinesThatFitTheWidth()
    {
        // At width 90 three characters fit on a line, so seven characters become lines of 3, 3 and
        // 1. A newline already in the text restarts the count. A width narrower than one character
        // still puts one character on each line.
        Assert.Equal("\u3042\u3044\u3046\n\u3048\u304a\u304b\n\u304d", Game.FixEasternWrappingText("\u3042\u3044\u3046\u3048\u304a\u304b\u304d", 90f));
        Assert.Equal("\u3042\n\u3044\u3046\u3048\n\u304a", Game.FixEasternWrappingText("\u3042\n\u3044\u3046\u3048\u304a", 90f));
        Assert.Equal("\u3042\n\u3044", Game.FixEasternWrappingText("\u3042\u3044", 10f));
    }
}
