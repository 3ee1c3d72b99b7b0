/*
 * Tests the Facebook wrapper, the post texts and ads against a fully built lasting scene. xUnit
 * creates a new instance for each test, so the constructor rebuilds the scene, seeds two users (7
 * has 8 as a friend) and subscribes to the wrapper's static events. Dispose unsubscribes them,
 * since handlers left attached would keep finished test instances alive and receiving events. Post
 * drives a whole post, then runs half a second so the login and post complete before assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class SocialTests : World
{
    /// <summary>
    /// Event names in arrival order, compared directly against expected arrays.
    /// </summary>
    List<string> m_Heard = new List<string>();

    public SocialTests()
    {
        Engine.BuildScene(Scenes.BuildLasting);
        Engine.Frame();
        Facebook.instance.users["7"] = new Hashtable { { "name", "Sam" }, { "gender", "female" }, { "locale", "en_GB" } };
        Facebook.instance.users["8"] = new Hashtable { { "name", "Alex" }, { "gender", "male" }, { "locale", "fr_FR" } };
        Facebook.instance.friends["7"] = new List<string> { "8" };
        FacebookWrapper.onPostSucceeded += PostSucceeded;
        FacebookWrapper.onPostFailed += PostFailed;
        FacebookWrapper.onPostAborted += PostAborted;
        FacebookWrapper.onLoginFailed += LoginFailed;
    }

    public override void Dispose()
    {
        FacebookWrapper.onPostSucceeded -= PostSucceeded;
        FacebookWrapper.onPostFailed -= PostFailed;
        FacebookWrapper.onPostAborted -= PostAborted;
        FacebookWrapper.onLoginFailed -= LoginFailed;
        base.Dispose();
    }

    void PostSucceeded() { m_Heard.Add("posted"); }
    void PostFailed(string error) { m_Heard.Add("post failed"); }
    void PostAborted() { m_Heard.Add("post aborted"); }
    void LoginFailed(string error) { m_Heard.Add("login failed"); }

    static void Post(string text, byte[] image)
    {
        FacebookWrapper.instance.textToPost = text;
        FacebookWrapper.instance.imageToPost = image;
        FacebookWrapper.instance.Post();
        Engine.Run(0.5f);
    }

    [Fact]
    public void FacebookPostLogsInThenPostsTextWithTheStoreLinkOrAnImageWithItsCaption()
    {
        Facebook.instance.loginId = "7";
        Post("Hello", null);
        Assert.True(FacebookAndroid.isSessionValid());
        // A text post carries the configured iTunesURL as its link.
        Assert.Equal("Hello", Facebook.instance.posts[0]["message"]);
        Assert.Equal(Dravevia.ConfigHandler.GetString("iTunesURL"), Facebook.instance.posts[0]["link"]);

        Post("Look", new byte[] { 1, 2, 3 });
        // With an image, the text becomes the caption and the bytes the picture.
        Assert.Equal("Look", Facebook.instance.posts[1]["caption"]);
        Assert.Equal(3, ((byte[])Facebook.instance.posts[1]["picture"]).Length);

        // Empty text with no image posts nothing and raises no event, so the count stays at 2.
        Post(string.Empty, null);
        Assert.Equal(2, Facebook.instance.posts.Count);
        Assert.Equal(new string[] { "posted", "posted" }, m_Heard);

        // Removing the logged-in user makes the next post fail, reported through onPostFailed.
        Facebook.instance.users.Remove("7");
        Post("Gone", null);
        Assert.Equal("post failed", m_Heard[2]);
    }

    [Fact]
    public void RefusedLoginPostsNothingAndUnansweredLoginAbortsAfterItsWait()
    {
        Facebook.instance.loginId = "nobody";
        Post("Hello", null);
        // A login refused for an unknown id raises only login failed, even after a further 7
        // seconds.
        Engine.Run(7f);
        Assert.Equal(new string[] { "login failed" }, m_Heard);

        Facebook.instance.loginId = null;
        Post("Hello", null);
        // With no login answer, nothing is heard 5.5 seconds after posting but the post is aborted
        // by 7.5 seconds, so the wait ends between the two.
        Engine.Run(5f);
        Assert.Single(m_Heard);
        Engine.Run(2f);
        Assert.Equal("post aborted", m_Heard[1]);
        Assert.Empty(Facebook.instance.posts);
    }

    [Fact]
    public void FacebookAccountGivesThePlayerInfoUsersAndFriends()
    {
        FacebookUser me = null;
        FacebookUser user = null;
        List<FacebookFriend> friends = null;
        List<string> failures = new List<string>();
        Action<FacebookUser> onMe = u => me = u;
        Action<FacebookUser> onUser = u => user = u;
        Action<List<FacebookFriend>> onFriends = f => friends = f;
        Action<string> onUserFailed = e => failures.Add("user");
        Action onMeAborted = () => failures.Add("me aborted");
        // Local handlers are attached here and detached in finally, since the events are static.
        FacebookWrapper.onGetMeSucceeded += onMe;
        FacebookWrapper.onGetUserSucceeded += onUser;
        FacebookWrapper.onGetFriendsSucceeded += onFriends;
        FacebookWrapper.onGetUserFailed += onUserFailed;
        FacebookWrapper.onGetMeAborted += onMeAborted;
        try
        {
            Facebook.instance.loginId = "7";
            FacebookWrapper.instance.GetMe();
            Engine.Run(0.5f);
            Assert.Equal("female", me.gender);
            // Fetching the player also passes gender and locale to analytics.
            Assert.Contains("AnalyticsService.SetUserInfo gender=female locale=en_GB", AnalyticsService.calls);

            FacebookWrapper.instance.GetUser("8");
            Engine.Run(0.5f);
            Assert.Equal("fr_FR", user.locale);
            // An unknown id raises onGetUserFailed, recorded as "user".
            FacebookWrapper.instance.GetUser("99");
            Engine.Run(0.5f);
            FacebookWrapper.instance.GetFriends();
            Engine.Run(0.5f);
            Assert.Equal("Alex", Assert.Single(friends).name);

            // After logout with no login answer, GetMe is aborted within 7 seconds.
            FacebookAndroid.logout();
            Facebook.instance.loginId = null;
            FacebookWrapper.instance.GetMe();
            Engine.Run(7f);
            Assert.Equal(new string[] { "user", "me aborted" }, failures);
        }
        finally
        {
            FacebookWrapper.onGetMeSucceeded -= onMe;
            FacebookWrapper.onGetUserSucceeded -= onUser;
            FacebookWrapper.onGetFriendsSucceeded -= onFriends;
            FacebookWrapper.onGetUserFailed -= onUserFailed;
            FacebookWrapper.onGetMeAborted -= onMeAborted;
        }
    }

    [Fact]
    public void PostTextTellsTheGoalOrTheStuntStageMedalAndPersonalBest()
    {
        Game.comp.selectedStunt = 1;
        Game.comp.selectedChallenge = 3;
        // Stunt 1 on stage 3 with 95 is expected to give a silver trophy on the pro stage; 100
        // then counts as a new personal record, and a failure gives the no-trophy text.
        RewardHandler.ChallengeCompleted(1, 3, 95f);
        string stuntName = StuntDataManager.GetStuntName(1);
        Assert.Equal("I just had a go at stunt school and won a silver trophy  on the pro stage of " + stuntName + ". Distance: "
            + PlayerProgress.GetCurrentPersonalBestString(1, 3) + ".", SocialHelper.GetTextToPostOnFacebook());

        RewardHandler.ChallengeCompleted(1, 3, 100f);
        Assert.StartsWith("I just set a new personal record at stunt school on the pro stage", SocialHelper.GetTextToPostOnTwitter());

        RewardHandler.ChallengeFailed(1, 3);
        Assert.StartsWith("No trophy for me this time", SocialHelper.GetTextToPostOnTwitter());

        // A completed goal switches the text to the goal's title.
        Game.comp.selectedGoal = 1;
        RewardHandler.GoalCompleted(1, 50f);
        Assert.Equal("I just beat the stunt school challenge: " + Goals.GetGoalTitleString(1) + ".", SocialHelper.GetTextToPostOnFacebook());
    }

    [Fact]
    public void AdsStayOffSoContinueGoesOnWithoutAnAd()
    {
        // Ads are off, so the modal ad reports it did not show and no interstitial call is made,
        // letting play continue.
        Assert.False(AdMob.instance.isEnabled);
        Assert.False(AdMob.instance.IsInterstitialReady());
        Assert.False(ModalAd.instance.Show());
        Assert.False(ModalAd.showResult.Value);
        Assert.DoesNotContain(PluginCalls.lines, line => line.StartsWith("AdMobBinding.showInterstitialAd"));
    }
}
