/// <summary>
/// Gem-used response that also reports a barracks slot count.
/// </summary>
public class BuyBarracksSlotResponse : DefaultPlayerGemUsedResponse {
  public int slotCount;
}
