/// <summary>
/// Message carrying only a mission id.
/// </summary>
public class RenewMissionRequest : GeneralWebSocketMessage {
  public long missionId;
}
