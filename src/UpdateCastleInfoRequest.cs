/*
 * Sends a whole town update in one message: towerData as raw bytes with its weight and town id,
 * and one list of update-info entries per building kind.
 */
using UnityEngine;

public class UpdateCastleInfoRequest : GeneralWebSocketMessage
{
    public byte[] towerData;
    public int weight;
    public long townId;
    /// <summary>
    /// Lists use full System.Collections.Generic names because the file imports only UnityEngine.
    /// </summary>
    public System.Collections.Generic.List<TownHallUpdateInfo> townHalls;
    public System.Collections.Generic.List<BarrackUpdateInfo> barracks;
    public System.Collections.Generic.List<LabUpdateInfo> labs;
    public System.Collections.Generic.List<OilBarrackUpdateInfo> oilBarracks;
    public System.Collections.Generic.List<OilDrillUpdateInfo> oilDrills;
    public System.Collections.Generic.List<GoldStorageUpdateInfo> goldStorages;
    public System.Collections.Generic.List<OilStorageUpdateInfo> oilStorages;
    public System.Collections.Generic.List<GoldMineUpdateInfo> goldMines;
    public System.Collections.Generic.List<ArmoryUpdateInfo> armories;
    public System.Collections.Generic.List<InventoryUpdateInfo> inventories;
    public System.Collections.Generic.List<TowerUpdateInfo> towers;
}
