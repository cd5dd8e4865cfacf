/// <summary>
/// Static data lists for five materials: wood, stone, steel, diamond and red diamond. All five use
/// MaterialSD and match Castle's five material levels.
/// </summary>
public class StaticDataMaterialResponse {
  public System.Collections.Generic.List<MaterialSD> woodSD;
  public System.Collections.Generic.List<MaterialSD> stoneSD;
  public System.Collections.Generic.List<MaterialSD> steelSD;
  public System.Collections.Generic.List<MaterialSD> diamondSD;
  public System.Collections.Generic.List<MaterialSD> redDiamondSD;
}
