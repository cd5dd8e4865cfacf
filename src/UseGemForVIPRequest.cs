/// <summary>
/// Message carrying a gem amount for VIP.
/// </summary>
public class UseGemForVIPRequest : GeneralWebSocketMessage {
  public int gemForVIP;
}
