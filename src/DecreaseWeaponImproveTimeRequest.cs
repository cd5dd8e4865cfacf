/// <summary>
/// Message with a lab id, a town id and a time decrease in seconds.
/// </summary>
public class DecreaseWeaponImproveTimeRequest : GeneralWebSocketMessage {
  public long labId;
  public int timeToDecreaseInSecond;
  public long townId;
}
