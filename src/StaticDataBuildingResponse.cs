/// <summary>
/// Static data lists, one for each building kind: armory, barracks, gold mine, gold storage,
/// inventory, lab, oil barracks, oil drill, oil storage and town hall. These mirror the per-kind
/// building lists that Town holds.
/// </summary>
public class StaticDataBuildingResponse {
  public System.Collections.Generic.List<armorySD> armorySD;
  public System.Collections.Generic.List<barracksSD> barracksSD;
  public System.Collections.Generic.List<goldMineSD> goldMineSD;
  public System.Collections.Generic.List<goldStorageSD> goldStorageSD;
  public System.Collections.Generic.List<inventorySD> inventorySD;
  public System.Collections.Generic.List<labSD> labSD;
  public System.Collections.Generic.List<oilBarracksSD> oilBarracksSD;
  public System.Collections.Generic.List<oilDrillSD> oilDrillsSD;
  public System.Collections.Generic.List<oilStorageSD> oilStorageSD;
  public System.Collections.Generic.List<townHallSD> townHallSD;
}
