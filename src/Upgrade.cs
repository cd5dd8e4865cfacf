/// <summary>
/// A running upgrade: endTime is a server time in milliseconds, duration its length in seconds.
/// </summary>
public class Upgrade {
  public long endTime;
  public int duration;
}
