/// <summary>
/// Block static data, as a general data list and a physics data list.
/// </summary>
public class StaticDataBlockResponse {
  public System.Collections.Generic.List<BlockStaticData> blockStaticData;
  public System.Collections.Generic.List<BlockPhysicStaticData> blockPhysicStaticData;
}
