/// <summary>
/// Header of every socket request and reply: the command code (a WebSocketCommand.Command value),
/// the send time in milliseconds, the id that pairs a reply with its request, and a payload.
/// </summary>
public class GeneralWebSocketMessage {
  public int command;
  public long sendTime;
  public int wsMessageId;
  public string payload;
}
