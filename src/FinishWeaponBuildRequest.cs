/// <summary>
/// Message carrying a barracks id and a barracks type.
/// </summary>
public class FinishWeaponBuildRequest : GeneralWebSocketMessage {
  public long barrackId;
  public int barrackType;
}
