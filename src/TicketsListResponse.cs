/// <summary>
/// Response wrapping a list of tickets.
/// </summary>
public class TicketsListResponse : DefaultResponse {
  public System.Collections.Generic.List<Ticket> tickets;
}
