/// <summary>
/// Message carrying only a barracks id and a barracks type.
/// </summary>
public class CancelWeaponBuildRequest : GeneralWebSocketMessage {
  public long barrackId;
  public int barrackType;
}
