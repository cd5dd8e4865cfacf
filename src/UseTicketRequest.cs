/// <summary>
/// Message naming a ticket, a target by id and type, and a town.
/// </summary>
public class UseTicketRequest : GeneralWebSocketMessage {
  public long targetId;
  public int targetType;
  public long ticketId;
  public long townId;
}
