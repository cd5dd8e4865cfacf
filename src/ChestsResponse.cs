/// <summary>
/// Message carrying a list of chest items.
/// </summary>
public class ChestsResponse : GeneralWebSocketMessage {
  public System.Collections.Generic.List<ChestItem> chests;
}
