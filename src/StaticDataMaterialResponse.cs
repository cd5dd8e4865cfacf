/// <summary>
/// Static data for each castle material level.
/// </summary>
public class StaticDataMaterialResponse {
  public System.Collections.Generic.List<WoodStaticData> woodSD;
  public System.Collections.Generic.List<StoneStaticData> stoneSD;
  public System.Collections.Generic.List<SteelStaticData> steelSD;
  public System.Collections.Generic.List<DiamondStaticData> diamondSD;
  public System.Collections.Generic.List<RedDiamondStaticData> redDiamondSD;
}
