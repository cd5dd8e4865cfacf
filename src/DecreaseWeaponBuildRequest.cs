/// <summary>
/// Message with a barracks id, a town id and a time decrease in seconds.
/// </summary>
public class DecreaseWeaponBuildRequest : GeneralWebSocketMessage {
  public long barrackId;
  public int timeToDecreaseInSecond;
  public long townId;
}
