/// <summary>
/// The player's shard stock, one count per colour.
/// </summary>
public class Shard {
  public int blueCount;
  public int redCount;
  public int yellowCount;
  public int greenCount;
  public int brownCount;
  public int cyanCount;
  public int purpleCount;
}
