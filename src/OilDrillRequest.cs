/*
 * Defines shapes for creating, upgrading, collecting, shortening and finishing an oil drill.
 * Requests name the drill by oilDrillId and its townId.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectOilDrillRequest : GeneralWebSocketMessage
{
    public long townId;
    public long oilDrillId;
}

/// <summary>
/// Mirrors CollectGoldMineResponse for oil: the drill's remaining oil, the player's new oil, the
/// amount produced, the collect time and a string list of shards.
/// </summary>
public class CollectOilDrillResponse : DefaultResponse
{
    public long id;
    public long lastCollectTime;
    public int oilDrillCurrentOil;
    public int playerCurrentOil;
    public int producedOil;
    public List<string> shards;

}

/// <summary>
/// Inherits the money-and-gem base, so creating a drill reports money spent. It adds currentOil, as
/// the upgrade response does.
/// </summary>
public class CreateOilDrillResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentOil;
    public long id;
    public int location;
    public int nextLevel;
}

public class DecreaseOilDrillUpgradeRequest : GeneralWebSocketMessage
{
    public long oilDrillId;
    public int timeToDecreaseInSecond;
    public long townId;
}

/// <summary>
/// Keeps vipFinish, which the oil barrack finish request lacks.
/// </summary>
public class FinishOilDrillUpgradeRequest : GeneralWebSocketMessage
{
    public long oilDrillId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeOilDrillRequest : GeneralWebSocketMessage
{
    public int boostTime;
    public long oilDrillId;
    public bool payWithGem;
    public long townId;
}

public class UpgradeOilDrillResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentOil;
    public long id;
    public int location;
    public int nextLevel;
}
