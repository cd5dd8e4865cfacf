/// <summary>
/// Reward static data grouped by source: daily login, starter daily login, VAS daily login, week
/// league and month league rewards. It also holds a general rewards list.
/// </summary>
public class StaticDataRewardResponse {
  public System.Collections.Generic.List<DailyLoginStaticData> dailyLoginRewards;
  public System.Collections.Generic.List<MonthLeagueStaticData> monthLeagueRewards;
  public System.Collections.Generic.List<RewardSD> rewards;
  public System.Collections.Generic.List<StarterDailyLoginStaticData> starterDailyLoginRewards;
  public System.Collections.Generic.List<WeekLeagueStaticData> weekLeagueRewards;
  public System.Collections.Generic.List<VasDailyLoginStaticData> vasDailyLoginRewards;
}
