/// <summary>
/// One reward by its unique name: type is a RewardManager.Type value, and the positive amount
/// fields (or weaponReward, a weapon name) say what it gives. Records of
/// StaticDataRewardResponse.rewards ("rewardPatch").
/// </summary>
public class RewardSD {
  public string name;
  public int type;
  public int gemReward;
  public int goldReward;
  public int xpReward;
  public int oilReward;
  public int time;
  public int boostTime;
  public string weaponReward;
}

/// <summary>
/// name is a JSON array of reward names inside a string; only its first name is used.
/// </summary>
public class DailyLoginStaticData {
  public int day;
  public string name;
}

public class StarterDailyLoginStaticData {
  public int day;
  public string name;
}

/// <summary>
/// Rewards for the ranks startRank to endRank of a league level; rewardName is a JSON array of
/// reward names inside a string.
/// </summary>
public class WeekLeagueStaticData {
  public int id;
  public int leagueLevel;
  public int startRank;
  public int endRank;
  public string rewardName;
}

public class MonthLeagueStaticData {
  public int id;
  public int leagueLevel;
  public int startRank;
  public int endRank;
  public string rewardName;
}
