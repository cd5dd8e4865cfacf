/*
 * Defines shapes for creating, upgrading, shortening and finishing an oil storage upgrade.
 * Requests name the storage and its town.
 */
using UnityEngine;



public class CreateOilStorageResponse : DefaultPlayerMoneyGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}

public class DecreaseOilStorageRequest : GeneralWebSocketMessage
{
    public long oilStorageId;
    public int timeToDecreaseInSecond;
    public long townId;
}

public class FinishOilStorageUpgradeRequest : GeneralWebSocketMessage
{
    public long oilStorageId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeOilStorageRequest : GeneralWebSocketMessage
{
    public long oilStorageId;
    public bool payWithGem;
    public long townId;
}

/// <summary>
/// Carries currentLevel but no nextLevel, the reverse of UpgradeGoldStorageResponse.
/// </summary>
public class UpgradeOilStorageResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
}
