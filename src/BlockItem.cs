/// <summary>
/// One forged block the player owns; type is a BlockHandler.BlockType value.
/// </summary>
public class BlockItem {
  public long id;
  public int type;
  public int level;
}

public class BlockListResponse : DefaultResponse {
  public System.Collections.Generic.List<BlockItem> blockItems;
}
