/// <summary>
/// Response with a ticket id, boost and decrease times, money and oil totals, and upgrade state.
/// </summary>
public class UseTicketResponse : DefaultResponse {
  public long boostTime;
  public long decreaseTime;
  public long ticketId;
  public int totalMoney;
  public int totalOil;
  public Upgrade upgrade;
}
