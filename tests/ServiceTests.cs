/*
 * Checks service wrappers by the plugin calls they make, as recorded in PluginCalls.lines,
 * Handheld.movies and Application.openedURLs, and by what ends up posted. The Twitter tests share
 * a start-up helper. Timed behaviour is driven with Engine.Run so that waits and give-ups can be
 * measured in seconds. Static flags are restored in finally blocks because they outlive a single
 * test.
 */
using Dravevia;
using Prime31;
using UnityEngine;
using Xunit;

public class ServiceTests : World
{
    /// <summary>
    /// Creates the wrapper with default config and checks that it becomes the singleton yet cannot
    /// post until one frame has run its startup.
    /// </summary>
    TwitterWrapper StartTwitter()
    {
        ConfigHandler.Init(null);
        TwitterWrapper twitter = null;
        Engine.BuildScene(() => twitter = Add<TwitterWrapper>("Twitter"));
        Assert.Same(twitter, TwitterWrapper.instance);
        Assert.False(twitter.CanPost());
        Engine.Frame();
        return twitter;
    }

    [Fact]
    public void TwitterPostsTextAndImageAfterLoggingIn()
    {
        TwitterWrapper twitter = StartTwitter();
        Assert.True(twitter.CanPost());
        // With an account set, both posts go through, and the image adds its byte count to the
        // recorded post.
        TwitterAndroid.account = "player";

        twitter.textToPost = "First";
        twitter.Post();
        twitter.textToPost = "Second";
        twitter.imageToPost = new byte[3];
        twitter.Post();

        Assert.Equal(new string[] { "player: First", "player: Second [3 bytes]" }, TwitterAndroid.posts);
        // The login dialog is shown only once across both posts.
        Assert.Single(PluginCalls.lines, "TwitterAndroid.showLoginDialog");
    }

    [Fact]
    public void TwitterPostsNothingWithoutLoginOrText()
    {
        TwitterWrapper twitter = StartTwitter();
        twitter.textToPost = "Refused";
        twitter.Post();
        // Without an account the wrapper keeps checking for a login, but by 7 seconds it has
        // stopped, since the next 2 seconds add no plugin calls.
        Engine.Run(7f);
        int checks = PluginCalls.lines.Count;
        Engine.Run(2f);
        // The wrapper has given up waiting for the login.
        Assert.Equal(checks, PluginCalls.lines.Count);

        TwitterAndroid.account = "player";
        // Even with an account, empty text posts nothing and shows no second login dialog.
        twitter.textToPost = "";
        twitter.Post();
        Assert.Empty(TwitterAndroid.posts);
        Assert.Single(PluginCalls.lines, "TwitterAndroid.showLoginDialog");
    }

    [Fact]
    public void AchievementServiceIsGameCircleOnAmazonAndOpenFeintElsewhere()
    {
        bool amazon = AndroidUtils.isAmazonBuild;
        try
        {
            // Each pass creates and destroys the component under one build flag: the Amazon pass
            // must produce the GameCircle init and ready calls, the other the OpenFeint init and
            // destroy.
            foreach (bool isAmazon in new bool[] { true, false })
            {
                AndroidUtils.isAmazonBuild = isAmazon;
                Object.Destroy(Add<InitOpenFeint>("Achievements").gameObject);
            }
            Assert.True(AndroidUtils.isGameCircleReady);
        }
        finally
        {
            // Both flags are static, so they are put back for later tests.
            AndroidUtils.isAmazonBuild = amazon;
            AndroidUtils.isGameCircleReady = false;
        }
        Assert.Equal(new string[] { "GameCircleWrapper.init False", "GameCircleWrapper.serviceReadyEvent", "OpenFeint.InitAndroid", "OpenFeint.Destroy" }, PluginCalls.lines);
    }

    [Fact]
    public void SpinnerShowsAndHidesTheProgressDialog()
    {
        Spinner.Show();
        // The expected log has no entry for ShowBezeled, only one show and one hide.
        Spinner.ShowBezeled("Posting");
        Spinner.Hide();
        Assert.Equal(new string[] { "EtceteraAndroid.showProgressDialog '' 'Loading'", "EtceteraAndroid.hideProgressDialog" }, PluginCalls.lines);
    }

    [Fact]
    public void SplashMoviePlaysTheMovieThatFitsOrElseTheSecondThenDisablesItself()
    {
        SplashMovie splash = Add<SplashMovie>("Splash");
        foreach (string name in new string[] { "first.mp4", "second.mp4", "fits.mp4" })
        {
            splash.m_MovieList.Add(new SplashMovie.Movie { m_Platform = RuntimePlatform.Android, m_ScreenWidth = 800, m_ScreenHeight = 480, m_Name = name });
        }
        // No movie fits the screen on the first call, so the second list entry plays; once the
        // third is given the screen size it is chosen instead.
        SplashMovie.instance.Play();
        splash.m_MovieList[2].m_ScreenWidth = Screen.width;
        splash.m_MovieList[2].m_ScreenHeight = Screen.height;
        SplashMovie.instance.Play();
        Assert.Equal(new string[] { "second.mp4 CancelOnInput None", "fits.mp4 CancelOnInput None" }, Handheld.movies);
        // Playing leaves the component disabled.
        Assert.False(splash.enabled);
    }

    [Fact]
    public void TheGameStartsByPlayingTheSplashMovieOfItsFirstScene()
    {
        Engine.BuildScene(Scenes.BuildLasting);
        Engine.Run(1f);
        Assert.Equal(new string[] { "Splash_1280x800.mp4 CancelOnInput None" }, Handheld.movies);
    }

    [Fact]
    public void CoreLocationIsTheLatestAndTakesItsCallbacks()
    {
        Add<CoreLocation>("First");
        CoreLocation latest = Add<CoreLocation>("Latest");
        Assert.Same(latest, CoreLocation.instance);
        // The update sets the location, and the failure message that follows leaves it untouched.
        latest.SendMessage("LocationServicesDidUpdate", new CoreLocationData { latitude = 51.5f, longitude = -0.1f });
        latest.SendMessage("DidFailWithError", "denied");
        Assert.Equal(-0.1f, latest.location.longitude);
        Assert.Equal(51.5f, latest.location.latitude);
    }

    [Fact]
    public void LocalNotificationIsScheduled()
    {
        Add<LocalNotifications>("Notifications");
        LocalNotifications.instance.CreateNew(30, "Come back");
        Assert.Equal(new string[] { "EtceteraAndroid.scheduleNotification 30 Come back" }, PluginCalls.lines);
    }

    [Fact]
    public void RateAndMoreGamesOpenTheirPagesFromTheConfig()
    {
        ConfigHandler.Init(null);
        Add<RateThisApp>("Rate");
        Add<MoreFromTheEVLEDEX>("More");
        RateThisApp.instance.RateNow();
        MoreFromTheEVLEDEX.instance.Show();
        // Both URLs are read back from the config loaded by Init rather than written here.
        Assert.Equal(new string[] { ConfigHandler.GetString("RateThisAppURL"), ConfigHandler.GetString("MoreGamesURL") }, Application.openedURLs);
        Assert.StartsWith("http", Application.openedURLs[1]);
    }
}
