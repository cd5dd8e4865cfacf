/// <summary>
/// One level of a castle material; the same record serves all five lists of
/// StaticDataMaterialResponse ("materialPatch").
/// </summary>
public class MaterialSD {
  public int health;
  public int researchTime;
  public int researchCost;
  public int labLevelRequired;
  public int townHallLevelRequired;
}
