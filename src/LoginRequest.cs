/// <summary>
/// Login message that is not derived from GeneralWebSocketMessage. It carries its own command, send
/// time and message id, plus the payload, token, app version and device id.
/// </summary>
public class LoginRequest {
  public int command;
  public long sendTime;
  public int webSocketMessageId;
  public string payload;
  public string gpLoginToken;
  public int appVersion;
  public string deviceId;
}
