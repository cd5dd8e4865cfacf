/// <summary>
/// New block entry: id, position and block type.
/// </summary>
public class NewBlocksData {
  public long id;
  public int position;
  public int blockType;
}
