/// <summary>
/// Player profile response made only of scalar fields. It holds account identity (id, device,
/// email, nickname, locale, login token), money and oil with their capacities, gems purchased and
/// used, and level, XP, rating and league. It also carries worker counts, daily and starter login
/// award state, game statistics and VIP data. Unlike PlayerProfileResponse, it nests no castle,
/// town, weapons or other objects.
/// </summary>
public class LitePlayerProfileResponse : DefaultResponse {
  public int avatarId;
  public string advisingCode;
  public bool dailyLoginAwardAvailable;
  public int dailyLoginCounter;
  public long dailyLoginNextAwardTime;
  public string deviceId;
  public string email;
  public int gemsPurchased;
  public int gemsUsed;
  public int goldCapacity;
  public long id;
  public string locale;
  public int lastDayOfMonth;
  public int leagueLevel;
  public int level;
  public string loginToken;
  public int money;
  public string nickName;
  public int oil;
  public int oilCapacity;
  public int rating;
  public bool registered;
  public bool rewardAvailable;
  public int maxWorkerCount;
  public int busyWorkerCount;
  public bool specialPurchaseAvailable;
  public bool starterDailyLoginAwardAvailable;
  public int starterDailyLoginCounter;
  public long starterDailyLoginNextAwardTime;
  public int totalGamesPlayed;
  public long totalLoot;
  public int totalWins;
  public long weekLeagueEndTime;
  public int winDefences;
  public int xp;
  public int vipGemUsed;
  public int vipLevel;
}
