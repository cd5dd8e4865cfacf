/*
 * Defines shapes for creating, upgrading, shortening and finishing a gold storage upgrade.
 * Requests name the storage and its town.
 */
using UnityEngine;

public class CreateGoldStorageResponse : DefaultPlayerMoneyGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}

/// <summary>
/// Uses timeToDecrease, where the other building types' decrease requests use
/// timeToDecreaseInSecond.
/// </summary>
public class DecreaseGoldStorageRequest : GeneralWebSocketMessage
{
    public long goldStorageId;
    public int timeToDecrease;
    public long townId;
}

public class FinishGoldStorageUpgradeRequest : GeneralWebSocketMessage
{
    public long goldStorageId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeGoldStorageRequest : GeneralWebSocketMessage
{
    public long goldStorageId;
    public bool payWithGem;
    public long townId;
}

/// <summary>
/// Carries nextLevel but no currentLevel.
/// </summary>
public class UpgradeGoldStorageResponse : DefaultPlayerMoneyGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}
