/// <summary>
/// Message queued by StuntUI to request the next screen or action.
/// </summary>
public class StuntUIBroadcast : GenericBroadcast<StuntUIBroadcast.Content> {
  public StuntUIBroadcast (Content content) : base(content) {
  }

  public enum Content {
    None,
    SkipIntro,
    Play,
    PlayAgain,
    NextChallenge,
    Garage,
    MainMenu,
    /// <summary>
    /// Sent so the player can view the newly opened stunt.
    /// </summary>
    NewStunt//for player who has jsut beaten a metal, and there is no NewlyOpenedStunt, put them on the NewlyOpenedStunt button so they can nview what they may have previousl missed.
  }
}
