/// <summary>
/// One league's loot bonus caps. Records of StaticDataLeagueResponse ("leaguePatch").
/// </summary>
public class leagueSD {
  public int maxGoldBonus;
  public int maxOilBonus;
}
