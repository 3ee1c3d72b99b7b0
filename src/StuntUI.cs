/*
 * Drives the intro and results screens around a stunt run. It listens for stunt, popup and
 * scoreboard broadcasts, runs coroutines that time when the in-stunt UI's buttons appear, and
 * turns presses on that UI and its popups into queued StuntUIBroadcasts. A Completed or Failed
 * stunt broadcast starts SuccessCoroutine or FailCoroutine. The success path waits for
 * m_ScoreboardFinishedSequence, which Listen sets from the scoreboard broadcast.
 * SuccessShallWeOnlyShowContinue records AreAdvertsOnContinue and the newly opened stunt, which
 * ContinueCoroutine and ShouldKickStraightBackToMainMenu read later when Next is pressed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Start publishes this instance and its GameObject as static comp and go. A later Start on another
/// instance overwrites both, and OnDestroy on any instance clears them.
/// </summary>
public class StuntUI : CustomMonoBehaviour, IBroadcastListener {
  static StuntUI m_Component;
  static GameObject m_GameObject = null;
  /// <summary>
  /// Cleared by SuccessShallWeOnlyShowContinue when only Next is left visible, so the next
  /// ContinueCoroutine skips its interstitial. ContinueCoroutine sets it back to true after its ad
  /// step.
  /// </summary>
  bool AreAdvertsOnContinue = true;

  // IBroadcastListener implementation

  bool m_ScoreboardFinishedSequence;

  /// <summary>
  /// Dispatches on the broadcast's name string and casts its content to that broadcast's type.
  /// Names other than the three subscribed in Start do nothing, and the method returns false in
  /// every case.
  /// </summary>
  bool IBroadcastListener.Listen (IBroadcast broadcast) {
    if (broadcast.name == "ScoreboardBroadcast") {
      ScoreboardBroadcast.Content scoreboardBroadcastContent = (ScoreboardBroadcast.Content)broadcast.content;
      if (scoreboardBroadcastContent == ScoreboardBroadcast.Content.StartedSequence) {
      } else if (scoreboardBroadcastContent == ScoreboardBroadcast.Content.FinishedSequence) {
        // A latch for SuccessCoroutine's wait loop. That coroutine resets it to false before
        // waiting, so only a FinishedSequence that arrives after the reset ends the wait.
        m_ScoreboardFinishedSequence = true;
      }
    } else if (broadcast.name == "PopupBoxBroadcast") {
      PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;
      if (content.action == PopupBoxBroadcast.Action.Opened) {
        // The in-stunt UI stays disabled from a popup's Opened until the next Closed. This is a
        // single bool, not a count, so any Closed re-enables it.
        StuntCommon.comp.inStuntUI.disabled = true;
      } else if (content.action == PopupBoxBroadcast.Action.Closed) {
        StuntCommon.comp.inStuntUI.disabled = false;
      }
    } else if (broadcast.name == "StuntBroadcast") {
      StuntBroadcast.Content stuntBroadcastContent = (StuntBroadcast.Content)broadcast.content;
      Dev.Log("StuntUI listens to StuntBroadcast: {0}", stuntBroadcastContent);
      if (stuntBroadcastContent == StuntBroadcast.Content.Start) {
      } else if (stuntBroadcastContent == StuntBroadcast.Content.Intro) {
        StartCoroutine(IntroCoroutine());
      } else if (stuntBroadcastContent == StuntBroadcast.Content.Play) {
        StuntCommon.comp.inStuntUI.Hide();
      } else if (stuntBroadcastContent == StuntBroadcast.Content.Restart) {
        // Stops every coroutine on this component. Any pending intro, success, fail or continue
        // sequence halts part-way, and the button flags it had not yet set stay as they are.
        StopAllCoroutines();
      } else if (stuntBroadcastContent == StuntBroadcast.Content.Completed) {
        // While a goal is being played, a completed run counts as a fail unless the last reward is
        // R_BEATENSTANDARDGOAL. Outside goals, completion always starts SuccessCoroutine.
        if (Game.comp.IsPlayingGoal() && (RewardHandler.GetLastReward() != RewardHandler.rewardFlags.R_BEATENSTANDARDGOAL)) {
          StartCoroutine(FailCoroutine());
        } else {
          StartCoroutine(SuccessCoroutine());
        }
      } else if (stuntBroadcastContent == StuntBroadcast.Content.Failed) {
        StartCoroutine(FailCoroutine());
      }
    }
    return false;
  }

  public static GameObject go {
    get {
      return m_GameObject;
    }
  }

  public static StuntUI comp {
    get {
      return m_Component;
    }
  }

  /// <summary>
  /// Registers the singleton, subscribes to broadcasts, then attaches one delegate per button event
  /// on the in-stunt UI and the popups held by StuntCommon.comp, which must already exist here.
  /// Each press either switches which popup is open or queues a StuntUIBroadcast for other
  /// listeners to act on.
  /// </summary>
  protected virtual void Start () {
    m_GameObject = gameObject;
    m_Component = this;

    // These strings must match the broadcast.name values tested in Listen.
    broadcasts = new string[] { "StuntBroadcast", "PopupBoxBroadcast", "ScoreboardBroadcast" };
    listenToBroadcasts = true;

    // After the level-pass popup, the player goes to the main menu or to the end-of-stunt popup.
    // This is the same choice ContinueCoroutine makes after its ad step.
    StuntCommon.comp.levelPassUsedPopup.onOk += delegate () {
      StuntCommon.comp.levelPassUsedPopup.Close();
      if(ShouldKickStraightBackToMainMenu())
        BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.MainMenu));
      else
      {
        StuntCommon.comp.endOfStuntPopupBox.backButtonHidden = true;
        StuntCommon.comp.endOfStuntPopupBox.selectStageButtonHidden = false;
        StuntCommon.comp.endOfStuntPopupBox.Open();
      }
    };

    StuntCommon.comp.endOfStuntPopupBox.onPlayAgain += delegate () {
      StuntCommon.comp.endOfStuntPopupBox.Close();
      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.PlayAgain));
    };
    StuntCommon.comp.endOfStuntPopupBox.onSelectStage += delegate () {
      StuntCommon.comp.endOfStuntPopupBox.Close();
      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.NextChallenge));
    };
    StuntCommon.comp.endOfStuntPopupBox.onGarage += delegate () {
      StuntCommon.comp.endOfStuntPopupBox.Close();
      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.Garage));
    };
    StuntCommon.comp.endOfStuntPopupBox.onMainMenu += delegate () {
      StuntCommon.comp.endOfStuntPopupBox.Close();
      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.MainMenu));
    };
    StuntCommon.comp.endOfStuntPopupBox.onOK += delegate () {
        // While the second permits lesson is due, OK only flags the popup for a refresh and leaves
        // it open. Otherwise the popup closes and the results UI returns.
        if(PlayerProgress.ShouldWeShowSecondPermitsLesson())
        StuntCommon.comp.endOfStuntPopupBox.m_RefreshRequired = true;
      else
      {
      StuntCommon.comp.endOfStuntPopupBox.Close();

        // When a direct-to-new-stunt value is recorded, Play Again, Challenge and Special are
        // hidden on goals 1 to 3 and shown on any other goal. With 0 recorded, those flags keep
        // their earlier values.
        if (StuntRewards.GetDirectToNewlyOpenedStunt()!=0)
        {
            bool isjustbeginning=false;
            if (Goals.GetFirstActiveGoalNumber()==1) isjustbeginning=true;
            if (Goals.GetFirstActiveGoalNumber()==2) isjustbeginning=true;
            if (Goals.GetFirstActiveGoalNumber()==3) isjustbeginning=true;

            StuntCommon.comp.inStuntUI.playAgainButtonHidden = isjustbeginning;
            StuntCommon.comp.inStuntUI.challengeButtonHidden = isjustbeginning;
            StuntCommon.comp.inStuntUI.specialButtonHidden = isjustbeginning;
        }


        StuntCommon.comp.inStuntUI.Show();

        // Each lesson check stores the advanced lesson status before opening the permits popup.
        // The sixth-lesson check therefore runs after the fourth has already changed that status.
        if(PlayerProgress.ShouldWeShowFourthPermitsLesson())
        {
          PlayerProgress.SetPermitLessonStatus(PlayerProgress.permitLessonStatusEnum.premitsAnnoucment2DoneNeedingAnnouncment3);
          Store.comp.OpenPermitsPopup(false);
        }
        if(PlayerProgress.ShouldWeShowSixthPermitsLesson())
        {
          PlayerProgress.SetPermitLessonStatus(PlayerProgress.permitLessonStatusEnum.premitsAnnoucment3DoneNeedingAnnouncment4);
          Store.comp.OpenPermitsPopup(false);
        }
      }
    };
    StuntCommon.comp.endOfStuntPopupBox.onNewStunt += delegate () {
      StuntCommon.comp.endOfStuntPopupBox.Close();

      // Points the stunt groups bar at the group holding the newly opened stunt before NewStunt is
      // queued. The special button's NEWSTUNTBUTTON case repeats these steps.
      int grouptoshow = 0;
      int newstunttoshow=StuntRewards.GetDirectToNewlyOpenedStunt();
      grouptoshow = StuntDataManager.GetGroupNumForStunt ( newstunttoshow);
      StuntGroupsBar.SetGroupToShow(grouptoshow);

      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.NewStunt));
    };
    StuntCommon.comp.endOfStuntPopupBox.onBack += delegate () {
      StuntCommon.comp.endOfStuntPopupBox.Close();
      StuntCommon.comp.inStuntUI.Show();
    };
    StuntCommon.comp.inStuntUI.onPlay += delegate () {
      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.Play));
    };
    StuntCommon.comp.inStuntUI.onNext += delegate () {
      // Hiding first keeps the results buttons off screen while ContinueCoroutine may show an
      // interstitial and then decides between main menu and end-of-stunt popup.
      StuntCommon.comp.inStuntUI.Hide();
      StartCoroutine(ContinueCoroutine());
    };
    StuntCommon.comp.inStuntUI.onPlayAgain += delegate () {
      BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.PlayAgain));
    };
    StuntCommon.comp.inStuntUI.onOptions += delegate () {
      StuntCommon.comp.inStuntUI.Hide();

      // In a goal, the end-of-stunt popup opens only when no race permits are held and the first,
      // third or fifth permits lesson is due. Otherwise the player goes straight to the main menu.
      // Outside a goal the popup always opens.
      if (Game.comp.IsPlayingGoal())
      {
         bool needspermits=false;

        if (PlayerProgress.GetRacePermits() == 0)
        {
            if (PlayerProgress.ShouldWeShowFirstPermitsLesson())
              needspermits=true;
            if (PlayerProgress.ShouldWeShowThirdPermitsLesson())
                  needspermits=true;
            if (PlayerProgress.ShouldWeShowFifthPermitsLesson())
                  needspermits=true;
        }
        if (needspermits)
        {
            StuntCommon.comp.endOfStuntPopupBox.backButtonHidden = true;
            // IsPlayingGoal was true when this branch was entered, so select-stage normally ends
            // up hidden.
            StuntCommon.comp.endOfStuntPopupBox.selectStageButtonHidden = Game.comp.IsPlayingGoal();
            StuntCommon.comp.endOfStuntPopupBox.Open();
        }
        else
        {
            BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.MainMenu));
        }
      }
      else
      {
        StuntCommon.comp.endOfStuntPopupBox.backButtonHidden = true;
        // IsPlayingGoal was false when this branch was entered, so select-stage normally ends up
        // shown.
        StuntCommon.comp.endOfStuntPopupBox.selectStageButtonHidden = Game.comp.IsPlayingGoal();
        StuntCommon.comp.endOfStuntPopupBox.Open();
      }

    };
    StuntCommon.comp.inStuntUI.onChallengeFriends += delegate () {
      StuntCommon.comp.comingSoonPopupBox.Open();
    };
    StuntCommon.comp.inStuntUI.onSpecialButton += delegate () {
      // The action is queried again at each press. The three types are tested separately, and any
      // other type makes the press do nothing.
      StuntRewards.SpecialButtonType specialButtonType = StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen ();
      if (specialButtonType == StuntRewards.SpecialButtonType.GARAGEBUTTON) {
        BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.Garage));
      }
      if (specialButtonType == StuntRewards.SpecialButtonType.NEXTSTAGEBUTTON) {
        BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.NextChallenge));
      }
      if (specialButtonType == StuntRewards.SpecialButtonType.NEWSTUNTBUTTON) {

        int grouptoshow = 0;
        int newstunttoshow=StuntRewards.GetDirectToNewlyOpenedStunt();
        grouptoshow = StuntDataManager.GetGroupNumForStunt ( newstunttoshow);
        StuntGroupsBar.SetGroupToShow(grouptoshow);

        BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.NewStunt));
      }
    };
    StuntCommon.comp.inStuntUI.onFacebook += delegate () {
      string textToPost = SocialHelper.GetTextToPostOnFacebook();
      StuntCommon.comp.socialPostConfirmPopupBox.OpenForFacebook(textToPost);
    };
    StuntCommon.comp.inStuntUI.onTwitter += delegate () {
      string textToPost = SocialHelper.GetTextToPostOnTwitter();
      StuntCommon.comp.socialPostConfirmPopupBox.OpenForTwitter(textToPost);
    };
    StuntCommon.comp.comingSoonPopupBox.onOk += delegate () {
      StuntCommon.comp.comingSoonPopupBox.Close();
    };
    StuntCommon.comp.WonAMedalPopupBox.onBack += delegate () {
      StuntCommon.comp.WonAMedalPopupBox.Close();
    };
    // Posts the confirmed text with the snapshot camera's current bytes to the chosen site, then
    // hides that site's button on the results UI. The confirm popup closes for either site.
    StuntCommon.comp.socialPostConfirmPopupBox.onOk +=delegate(SocialPostConfirmPopupBox.Site site, string post) {
      if (site == SocialPostConfirmPopupBox.Site.Facebook) {
        FacebookWrapper.instance.textToPost = post;
        FacebookWrapper.instance.imageToPost = SocialSnapshotCamera.instance.imageBytes;
        FacebookWrapper.instance.Post();
        StuntCommon.comp.inStuntUI.facebookButtonHidden = true;
      } else if (site == SocialPostConfirmPopupBox.Site.Twitter) {
        TwitterWrapper.instance.textToPost = post;
        TwitterWrapper.instance.imageToPost = SocialSnapshotCamera.instance.imageBytes;
        TwitterWrapper.instance.Post();
        StuntCommon.comp.inStuntUI.twitterButtonHidden = true;
      }
      StuntCommon.comp.socialPostConfirmPopupBox.Close();
    };
    StuntCommon.comp.socialPostConfirmPopupBox.onBack += delegate () {
      StuntCommon.comp.socialPostConfirmPopupBox.Close();
    };
    StuntCommon.comp.inStuntUI.onRefresh += delegate() {
   //for player who has jsut beaten a metal, give them the newly opened stunt button if no newly opened stunt.
          if (Game.comp.IsPlayingGoal() == false)
          {
            // Acts only for a non-goal run that did not fail, with permits held, where a medal was
            // just beaten and none had been beaten before. In that case NEXTSTAGEBUTTON hides Play
            // Again and Next unless the challenge is 3, and NEWSTUNTBUTTON hides Play Again.
            if (StuntRewards.waslastplayafail == false)
            {
              if (PlayerProgress.GetRacePermits() != 0)
              {
                if ( (StuntRewards.haveyoujustBeatenBronze == true) ||
                     (StuntRewards.haveyoujustBeatenSilver == true) ||
                     (StuntRewards.haveyoujustBeatenGold == true) )
                {
                  if ( (StuntRewards.hadPreviouslyBeatenBronze == false) &&
                       (StuntRewards.hadPreviouslyBeatenSilver == false) &&
                       (StuntRewards.hadPreviouslyBeatenGold == false) )
                  {
                    StuntRewards.SpecialButtonType specialButtonType = StuntRewards.WhatToDoWithSpecialButtonOnResultsScreen ();
                    if ( (specialButtonType == StuntRewards.SpecialButtonType.NEXTSTAGEBUTTON)
                         && (Game.comp.selectedChallenge != 3))
                    {
                      StuntCommon.comp.inStuntUI.playAgainButtonHidden = true;
                      StuntCommon.comp.inStuntUI.nextButtonHidden = true;
                    }
                    if (specialButtonType == StuntRewards.SpecialButtonType.NEWSTUNTBUTTON)
                    {
                      StuntCommon.comp.inStuntUI.playAgainButtonHidden = true;
                    }
                  }
                }
              }
            }

          }
    };



  }

  protected virtual void OnDestroy () {
    // Runs for any destroyed instance, so comp and go return null afterwards even if another
    // instance had replaced them.
    listenToBroadcasts = false;
    m_GameObject = null;
    m_Component = null;
  }

  void ModalAdOnDismiss()
  {
    // Unsubscribes itself before hiding, so each subscription made in ContinueCoroutine handles
    // only one dismissal.
    ModalAd.onDismiss -= ModalAdOnDismiss;
    ModalAd.instance.Hide ();
  }

    /// <summary>
    /// The ad step runs only when the network is reachable and AreAdvertsOnContinue is set. If Show
    /// returns true, it waits for the show result, then waits for dismissal or hides the ad at
    /// once, and pauses one second. The flag is then restored and the main menu or end-of-stunt
    /// choice is made.
    /// </summary>
    IEnumerator ContinueCoroutine() {

      // ** INTERSTITIAL AD **
      if ( (Application.internetReachability != NetworkReachability.NotReachable) && AreAdvertsOnContinue)
      {
        if (ModalAd.instance.Show())
        {
          yield return StartCoroutine( ModalAd.WaitUntilShowResultKnown() );
          // Value is read only after WaitUntilShowResultKnown has finished. A true result hooks
          // ModalAdOnDismiss before waiting, so the ad is hidden when dismissed.
          if (ModalAd.showResult.Value) {
            ModalAd.onDismiss += ModalAdOnDismiss;
            yield return StartCoroutine( ModalAd.WaitUntilModalAdDismissed() );
          } else {
            ModalAd.instance.Hide();
          }
          yield return new WaitForSeconds(1.0f);
        }
      }
      AreAdvertsOnContinue=true;//set back to normal

      if(ShouldKickStraightBackToMainMenu())
        BroadcastManager.comp.QueueBroadcast(new StuntUIBroadcast(StuntUIBroadcast.Content.MainMenu));
      else
      {
        StuntCommon.comp.endOfStuntPopupBox.backButtonHidden = true;
        StuntCommon.comp.endOfStuntPopupBox.selectStageButtonHidden = false;
        StuntCommon.comp.endOfStuntPopupBox.Open();
      }

      yield return null;
    }

    /// <summary>
    /// True while playing a goal or on goals 1 to 3, unless a newly opened stunt is recorded (any
    /// value but 0, the -1 of the chain's end too), in which case the end-of-stunt popup is shown.
    /// </summary>
    bool ShouldKickStraightBackToMainMenu()
    {
        // Examples: outside a goal, with first active goal 2 and newly opened stunt 0, this
        // returns true (main menu). The same state with stunt 7 returns false. In a goal with
        // stunt -1 it also returns false.
        bool isjustbeginning=false;
        if (Game.comp.IsPlayingGoal()) isjustbeginning=true;
        if (Goals.GetFirstActiveGoalNumber()==1) isjustbeginning=true;
        if (Goals.GetFirstActiveGoalNumber()==2) isjustbeginning=true;
        if (Goals.GetFirstActiveGoalNumber()==3) isjustbeginning=true;//if they finished goal 3 it goes back to the main menu not an endofstuntmenu only if there is no new stunt open
        if (StuntRewards.GetNewlyOpenedStunt()!=0) isjustbeginning=false;
        return isjustbeginning;
    }


  /// <summary>
  /// Hides all buttons, then waits for the scoreboard's finish, 2 s, no open popup and 0.5 s more
  /// before setting button flags and showing the results UI. After that it may keep Play Again
  /// locked, then opens the medal, XP-level and viewer-reward popups in turn, each waiting until no
  /// popup is open.
  /// </summary>
  IEnumerator SuccessCoroutine () {
    StuntCommon.comp.inStuntUI.AllButtonsHidden();
    m_ScoreboardFinishedSequence = false;
    while (!m_ScoreboardFinishedSequence) {
      yield return null;
    }
    yield return new WaitForSeconds(2.0f);
    yield return StartCoroutine( PopupBox.WaitUntilNoActivePopupBox() );

    yield return new WaitForSeconds(0.5f);
    // In a goal, only Next and possibly the social buttons stay visible. Outside a goal Play
    // Again, Challenge and Special are shown here, but SuccessShallWeOnlyShowContinue may hide
    // them again.
    StuntCommon.comp.inStuntUI.playAgainButtonHidden = Game.comp.IsPlayingGoal();
    StuntCommon.comp.inStuntUI.nextButtonHidden = false;
    StuntCommon.comp.inStuntUI.challengeButtonHidden = Game.comp.IsPlayingGoal();
    StuntCommon.comp.inStuntUI.specialButtonHidden = Game.comp.IsPlayingGoal();
    // Facebook needs a reachable network and Game.isChinese false. Twitter also needs
    // TwitterWrapper.CanPost to return true.
    if ( (Application.internetReachability == NetworkReachability.NotReachable) || Game.isChinese ) {
      StuntCommon.comp.inStuntUI.facebookButtonHidden = true;
      StuntCommon.comp.inStuntUI.twitterButtonHidden = true;
    } else {
      StuntCommon.comp.inStuntUI.facebookButtonHidden = false;
      if ( (TwitterWrapper.instance.CanPost() == false) || Game.isChinese ) {
        StuntCommon.comp.inStuntUI.twitterButtonHidden = true;
      } else {
        StuntCommon.comp.inStuntUI.twitterButtonHidden = false;
      }
    }


    // Called before Show, so the reduced button set is what first appears.
    SuccessShallWeOnlyShowContinue ();
    StuntCommon.comp.inStuntUI.Show();
    //do not allow retry if no permits
    bool specialButtonHidden = StuntCommon.comp.inStuntUI.specialButtonHidden;
    // Polls every 0.5 s while the current stunt and challenge need a permit and none are held.
    // Special is hidden during each wait and restored to its earlier state afterwards. The loop
    // ends only when permits become nonzero or the need disappears.
    while ( (PlayerProgress.IsPermitNeeded(Game.comp.selectedStunt, Game.comp.selectedChallenge)) && (PlayerProgress.GetRacePermits() == 0) ) {
      StuntCommon.comp.inStuntUI.playAgainButtonLocked = true;
      StuntCommon.comp.inStuntUI.specialButtonHidden = true;
      yield return new WaitForSeconds(0.5f);
      StuntCommon.comp.inStuntUI.specialButtonHidden = specialButtonHidden;
    }
    StuntCommon.comp.inStuntUI.playAgainButtonLocked = false;

    // Outside goals, a just-beaten gold or silver raises zero permits to one. The medal popup is
    // then awaited only if Open reports that it opened.
    if (!Game.comp.IsPlayingGoal()) {
        if (StuntRewards.haveyoujustBeatenGold || StuntRewards.haveyoujustBeatenSilver)
      {

        if (PlayerProgress.GetRacePermits() == 0)
        {
            PlayerProgress.SetRacePermits(1);
        }

        StuntCommon.comp.WonAMedalPopupBox.showWheel = true;
        if (StuntCommon.comp.WonAMedalPopupBox.Open()) {
          yield return StartCoroutine( PopupBox.WaitUntilNoActivePopupBox() );
        }
     }
    }


    //if they just shifted up a level, then give them the reward screen
    if (PlayerProgress.newxplevelJustReached==true)
    {
      // The level-up flag is cleared only after its popup has been handled. LastViewerRewardGiven
      // is reset to -1 the same way, so each reward popup appears once per success.
      WidgetBar.comp.m_XpPopupBox.SetShowingAsReward(true);
      WidgetBar.comp.m_XpPopupBox.showWheel = true;
      if (WidgetBar.comp.m_XpPopupBox.Open()) {
        yield return StartCoroutine( PopupBox.WaitUntilNoActivePopupBox() );
      }
      PlayerProgress.newxplevelJustReached=false;
    }
    if (PlayerProgress.LastViewerRewardGiven != -1)
    {
      WidgetBar.comp.m_ViewerRewardsPopupBox.SetShowingAsReward(true);
      WidgetBar.comp.m_ViewerRewardsPopupBox.showWheel = true;
      if (WidgetBar.comp.m_ViewerRewardsPopupBox.Open()) {
        yield return StartCoroutine( PopupBox.WaitUntilNoActivePopupBox() );
      }
      PlayerProgress.LastViewerRewardGiven = -1;
    }

    yield return null;
  }


  /// <summary>
  /// Decides whether the results screen shrinks to Next only, and records the stunt to unlock next.
  /// Outside goals it first clears the newly opened stunt to 0. On challenge 3, a first medal in
  /// the chain grants one permit if none are held and records the current stunt's successor.
  /// </summary>
  void SuccessShallWeOnlyShowContinue () {
    bool shouldmakeonlycontinuevisible=false;
    AreAdvertsOnContinue = true;//reset to allow regular ads.
    if (PlayerProgress.IsItAppropriateToShowUpgradeLesson()==true)
    {
        shouldmakeonlycontinuevisible = true;
    }

    if (!Game.comp.IsPlayingGoal()) {
      StuntRewards.SetNewlyOpenedStunt(0);
      if (Game.comp.selectedChallenge == 3) {//only for gold times

        bool haveyoujustBeatenaMetal=false;
        if (StuntRewards.haveyoujustBeatenBronze)
        {
          haveyoujustBeatenaMetal=true;
        }
        // Example: with bronze held earlier and silver just beaten, this test fails on
        // hadPreviouslyBeatenBronze. No metal counts unless haveyoujustBeatenBronze is also set.
        if ( (StuntRewards.haveyoujustBeatenSilver) && (!StuntRewards.hadPreviouslyBeatenBronze) )
        {
           haveyoujustBeatenaMetal=true;
        }
        if ( (StuntRewards.haveyoujustBeatenGold) && (!StuntRewards.hadPreviouslyBeatenBronze) && (!StuntRewards.hadPreviouslyBeatenSilver) )
        {
           haveyoujustBeatenaMetal=true;
        }

        if (haveyoujustBeatenaMetal)
        {
        //give 1 permit
         if (PlayerProgress.GetRacePermits() == 0)
         {
            PlayerProgress.SetRacePermits(1);
         }

          // Each listed stunt maps to a fixed successor, and the chain ends at -1. These ifs are
          // not else-chained, but only the newly opened stunt is written and selectedStunt never
          // changes, so at most one fires. A stunt outside the eight leaves the value at 0.
          if (Game.comp.selectedStunt == 0)  {
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(4);//toktok
          }
          if (Game.comp.selectedStunt == 4)  { //tokwhoppa
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(1);//tiptopdiu
          }
          if (Game.comp.selectedStunt == 1)  { //tiptopdiu
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(7);//dashaway
          }
          if (Game.comp.selectedStunt == 7)  { //dashaway
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(5);//fastlap
          }
          if (Game.comp.selectedStunt == 5)  {     //fastlap
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(9);//winningarun
          }
          if (Game.comp.selectedStunt == 9)  { //winningarun
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(6);//throwitaround
          }
          if (Game.comp.selectedStunt == 6)  { //throwitaround
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(3);//topalopshop
          }
          if (Game.comp.selectedStunt == 3)  { //topalopshop
            shouldmakeonlycontinuevisible = true;
            StuntRewards.SetNewlyOpenedStunt(-1);//no more
          }
        }
      }
    }
    // Besides hiding everything but Next, this turns off the interstitial for the next
    // ContinueCoroutine only, because that coroutine sets the flag back to true.
    if (shouldmakeonlycontinuevisible) {
      StuntCommon.comp.inStuntUI.playAgainButtonHidden = true;
      StuntCommon.comp.inStuntUI.challengeButtonHidden = true;
      StuntCommon.comp.inStuntUI.specialButtonHidden = true;
      AreAdvertsOnContinue = false;//disallow ads here so they are not there when they return
    }
  }

  /// <summary>
  /// Static, so the long first-intro delay in IntroCoroutine happens once across all instances
  /// while the value lives.
  /// </summary>
  static bool havedelayedshowingplaybutton=false;

  /// <summary>
  /// Records the fail, waits 2 s, then shows only Options and Play Again. Play Again stays locked,
  /// polled every 0.5 s, while this stunt and challenge need a permit and none are held.
  /// </summary>
  IEnumerator FailCoroutine() {
    StuntCommon.comp.inStuntUI.AllButtonsHidden();

    StuntRewards.SetLastPlayWasAFail();

    yield return new WaitForSeconds(2.0f);
    StuntCommon.comp.inStuntUI.optionsButtonHidden = false;
    StuntCommon.comp.inStuntUI.playAgainButtonHidden = false;
    StuntCommon.comp.inStuntUI.Show();

    while ( (PlayerProgress.IsPermitNeeded(Game.comp.selectedStunt, Game.comp.selectedChallenge)) && (PlayerProgress.GetRacePermits() == 0) ) {
      StuntCommon.comp.inStuntUI.playAgainButtonLocked = true;
      yield return new WaitForSeconds(0.5f);
    }
    StuntCommon.comp.inStuntUI.playAgainButtonLocked = false;
  }

  /// <summary>
  /// Example: the first intro of stunt 0, challenge 0 waits 9 s plus 1 s, then until no popup is
  /// open, before Play appears. Every later intro waits 1 s plus popups. Restart's
  /// StopAllCoroutines can cut this short before the flag is set.
  /// </summary>
  IEnumerator IntroCoroutine() {
    StuntCommon.comp.inStuntUI.AllButtonsHidden();

    if ( (havedelayedshowingplaybutton==false) && (Game.comp.selectedStunt==0) && (Game.comp.selectedChallenge==0) )
    {
        yield return new WaitForSeconds(9.0f);//from start for tok tok
    }
    havedelayedshowingplaybutton = true;
    yield return new WaitForSeconds(1.0f);
    yield return StartCoroutine( PopupBox.WaitUntilNoActivePopupBox() );
    StuntCommon.comp.inStuntUI.playButtonHidden = false;
    StuntCommon.comp.inStuntUI.Show();
  }
}
