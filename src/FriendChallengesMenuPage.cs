/*
 * Menu page whose content is an empty root container under m_Root. It listens for popup and
 * widget-bar broadcasts, sets up the screen overlay while enabled and restores its saved state on
 * Disable, and goes back on the Back broadcast.
 */
using UnityEngine;

public class FriendChallengesMenuPage : NewMenuPage {

  public NuiControlRenderer m_GothicFontRenderer;
  public NuiControlRenderer m_StencilFontRenderer;

  NuiContainer m_RootContainer;

  ScreenOverlay.State m_ScreenOverlayState;

  protected override void Start() {
    // The listener is created before CreatePage and base.Start run.
    m_BroadcastListenerHelper = new BroadcastListenerHelper(BroadcastManager.comp, this,
      new string[] { "PopupBoxBroadcast", "WidgetBarBroadcast" });
    CreatePage();
    base.Start();
  }

  /// <summary>
  /// Only forwards to the base update.
  /// </summary>
  protected override void Update() {
    base.Update();
  }

  void CreatePage() {
    m_RootContainer = NuiContainer.Create("root container", Vector2.zero);
    m_RootContainer.parent = m_Root;
  }

  /// <summary>
  /// Empty; Enable calls it last.
  /// </summary>
  void RefreshPage() {

  }

  public override void Enable() {
    // Saved before the overlay is changed, so Disable can restore it.
    m_ScreenOverlayState = Game.comp.screenOverlay.currentState;
    Game.comp.screenOverlay.depth = Dravevia.UIDEPTH.W;
    Game.comp.screenOverlay.cameraDepth = 45;
    Game.comp.screenOverlay.colour = ScreenOverlay.DefaultColour;
    Game.comp.screenOverlay.hidden = false;
    base.Enable();
    RefreshPage();
  }

  public override void Disable() {
    base.Disable();
    Game.comp.screenOverlay.currentState = m_ScreenOverlayState;
  }

  /// <summary>
  /// A popup disables input on the page until it closes, and Back goes to the previous page; the
  /// method returns false in every case.
  /// </summary>
  public override bool Listen(IBroadcast broadcast) {
    if(broadcast.name == "PopupBoxBroadcast") {
      PopupBoxBroadcast.Content content = (PopupBoxBroadcast.Content)broadcast.content;
      if(content.action == PopupBoxBroadcast.Action.Created) {
        //Disable input
        m_Root.disabledRecursive = true;
      }
      else if(content.action == PopupBoxBroadcast.Action.Closed) {
        //Enable input
        m_Root.disabledRecursive = false;
      }
    }
    else if(broadcast.name == "WidgetBarBroadcast") {
      WidgetBarBroadcast.Content content = (WidgetBarBroadcast.Content)broadcast.content;
      if(content == WidgetBarBroadcast.Content.Back) {
        PreviousPage();
      }
    }

    return false;
  }

}
