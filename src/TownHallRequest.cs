/*
 * Defines shapes for upgrading, shortening and finishing a town hall upgrade. Requests name the
 * town hall and its town.
 */
using UnityEngine;

public class DecreaseTownHallUpgradeRequest : GeneralWebSocketMessage
{
    public long townHallId;
    public int timeToDecreaseInSecond;
    public long townId;
}

public class FinishTownHallUpgradeRequest : GeneralWebSocketMessage
{
    public long townHallId;
    public long townId;
    public bool vipFinish; 
}

public class UpgradeTownHallRequest : GeneralWebSocketMessage
{
    public bool payWithGem;
    public long townHallId;
    public long townId;
}

/// <summary>
/// Declares its own status field, although DefaultResponse already has one, so this one hides the
/// inherited field.
/// </summary>
public class UpgradeTownHallResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
    public int nextLevel;
    public string status;
}
