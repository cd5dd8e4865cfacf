/// <summary>
/// One VAS daily login reward: a day number and a reward name.
/// </summary>
public class VasDailyLoginStaticData {
  public int day;
  public string rewardName;
}
