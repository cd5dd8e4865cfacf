/// <summary>
/// One VIP level: cost is the gems to reach it, instantFinishUpgradeTime the seconds left below
/// which an upgrade can be finished at once, and the bonus fields are percentages. Records of
/// StaticDataVIPResponse ("vipPatch").
/// </summary>
public class VIPStaticData {
  public int level;
  public int cost;
  public int instantFinishUpgradeTime;
  public int bonusGoldProductionRate;
  public int bonusOilProductionRate;
  public int bonusXp;
  public int researchCostReduction;
}
