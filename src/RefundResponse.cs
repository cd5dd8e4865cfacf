/// <summary>
/// Response with the player's money and oil and a refunded cost.
/// </summary>
public class RefundResponse : DefaultResponse {
  public int playerMoney;
  public int playerOil;
  public int refundedCost;
}
