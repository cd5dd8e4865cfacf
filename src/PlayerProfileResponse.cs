/// <summary>
/// Full player profile response. It has the scalar account, currency, level, rating, league and
/// login-award fields also found in LitePlayerProfileResponse. It adds the player's Castle, Town,
/// Shield and Shard objects, and lists of achievements, block items, daily missions, tickets and
/// weapons. Further fields cover VAS subscription and reward state, the quests flag, mission
/// timing, seven-day award times, the month league end time, the reward reset time, upgrade start
/// and end times, and a single-player data string. It lacks the lite response's gold and oil
/// capacities and worker counts; the worker counts are held on Town instead.
/// </summary>
public class PlayerProfileResponse : DefaultResponse {
  public int avatarId;
  public bool vasSubscribed;
  public bool vasRewardAvailable;
  public int vasCounter;
  public System.Collections.Generic.List<Achievement> achievements;
  public string advisingCode;
  public System.Collections.Generic.List<BlockItem> blockItems;
  public Castle castle;
  public bool dailyLoginAwardAvailable;
  public long dailyLoginAwardTime;
  public int dailyLoginCounter;
  public long dailyLoginNextAwardTime;
  public int dailyMissionCount;
  public System.Collections.Generic.List<DailyMission> dailyMissions;
  public string deviceId;
  public string email;
  public int gemsPurchased;
  public int gemsUsed;
  public long id;
  public string locale;
  public bool questsEnabled;
  public long dailyLoginRewardsResetTime;
  public int lastDayOfMonth;
  public int leagueLevel;
  public int level;
  public string loginToken;
  public int money;
  public long monthLeagueEndTime;
  public long nextMissionAvailableTime;
  public string nickName;
  public int oil;
  public int rating;
  public bool registered;
  public bool rewardAvailable;
  public bool sevenDayAwardAvailable;
  public long sevenDayAwardTime;
  public long sevenDayNextAvailableRewardTime;
  public Shard shard;
  public Shield shield;
  public string singlePlayerData;
  public bool specialPurchaseAvailable;
  public bool starterDailyLoginAwardAvailable;
  public int starterDailyLoginCounter;
  public long starterDailyLoginNextAwardTime;
  public System.Collections.Generic.List<Ticket> tickets;
  public int totalGamesPlayed;
  public long totalLoot;
  public int totalWins;
  public Town town;
  public long upgradeEnd;
  public long upgradeStart;
  public int vipGemUsed;
  public int vipLevel;
  public System.Collections.Generic.List<Weapon> weapons;
  public long weekLeagueEndTime;
  public int winDefences;
  public int xp;
}
