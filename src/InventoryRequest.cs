/*
 * Defines shapes for creating, upgrading, shortening and finishing an inventory upgrade. Requests
 * name the inventory and its town.
 */
using UnityEngine;

/// <summary>
/// Carries currentLevel, while every other create response in these files carries nextLevel.
/// </summary>
public class CreateInventoryResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
}

public class DecreaseInventoryRequest : GeneralWebSocketMessage
{
    public long inventoryId;
    public int timeToDecreaseInSecond;
    public long townId;
}

public class FinishInventoryUpgradeRequest : GeneralWebSocketMessage
{
    public long inventoryId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeInventoryRequest : GeneralWebSocketMessage
{
    public long inventoryId;
    public bool payWithGem;
    public long townId;
}

/// <summary>
/// Carries nextLevel without currentLevel.
/// </summary>
public class UpgradeInventoryResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int nextLevel;
    public long id;
    public int location;
}
