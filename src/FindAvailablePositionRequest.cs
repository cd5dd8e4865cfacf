/// <summary>
/// Message carrying only a building type number.
/// </summary>
public class FindAvailablePositionRequest : GeneralWebSocketMessage {
  public int buildingType;
}
