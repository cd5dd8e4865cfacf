/// <summary>
/// One daily mission: cCount of tCount done; cdEndTime is a server time in milliseconds and only
/// counts while inCoolDown.
/// </summary>
public class DailyMission {
  public long id;
  public string desc;
  public int cCount;
  public int tCount;
  public int size;
  public bool inCoolDown;
  public long cdEndTime;
}

public class DailyMissionResponse : DefaultResponse {
  public System.Collections.Generic.List<DailyMission> dailyMissions;
  public int dailyMissionCount;
  public int missionsRenewCost;
}
