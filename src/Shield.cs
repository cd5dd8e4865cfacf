/// <summary>
/// Shield state: in-shield and in-cooldown flags, each with its own start and end times.
/// </summary>
public class Shield {
  public long coolDownEndTime;
  public long coolDownStartTime;
  public long endTime;
  public bool inCoolDown;
  public bool inShield;
  public long startTime;
}
