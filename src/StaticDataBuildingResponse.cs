/// <summary>
/// Static data per building kind, one list each.
/// </summary>
public class StaticDataBuildingResponse {
  /// <summary>
  /// Each list follows the same naming pattern of a building kind plus SD.
  /// </summary>
  public System.Collections.Generic.List<ArmoryStaticData> armorySD;
  public System.Collections.Generic.List<BarracksStaticData> barracksSD;
  public System.Collections.Generic.List<GoldMineStaticData> goldMineSD;
  public System.Collections.Generic.List<GoldStorageStaticData> goldStorageSD;
  public System.Collections.Generic.List<InventoryStaticData> inventorySD;
  public System.Collections.Generic.List<LabStaticData> labSD;
  public System.Collections.Generic.List<OilBarracksStaticData> oilBarracksSD;
  /// <summary>
  /// This list is named oilDrillsSD, plural, unlike the other lists.
  /// </summary>
  public System.Collections.Generic.List<OilDrillStaticData> oilDrillsSD;
  public System.Collections.Generic.List<OilStorageStaticData> oilStorageSD;
  public System.Collections.Generic.List<TownHallStaticData> townHallSD;
}
