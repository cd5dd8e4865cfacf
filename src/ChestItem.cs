/// <summary>
/// One chest: id, type, current and maximum values, and a cooldown flag with its end time.
/// </summary>
public class ChestItem {
  public long id;
  public int type;
  public int maxValue;
  public int currentValue;
  public bool inCoolDown;
  public long coolDownEndTime;
}
