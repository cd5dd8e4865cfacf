/// <summary>
/// Wraps the league static data list.
/// </summary>
public class StaticDataLeagueResponse {
  public System.Collections.Generic.List<leagueSD> leagueStaticData;
}
