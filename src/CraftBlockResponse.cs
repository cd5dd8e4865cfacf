/// <summary>
/// Money, oil and gem response that adds a block's id, type and level.
/// </summary>
public class CraftBlockResponse : DefaultPlayerMoneyOilGemUsedResponse {
  public long blockId;
  public int blockType;
  public int blockLevel;
}
