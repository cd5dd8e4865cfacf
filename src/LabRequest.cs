/*
 * Defines shapes for creating, upgrading, shortening and finishing a lab upgrade. Requests name
 * the lab and its town, and responses inherit the money and gem totals.
 */
using UnityEngine;

public class CreateLabResponse : DefaultPlayerMoneyGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}

public class DecreaseLabUpgradeRequest : GeneralWebSocketMessage
{
    public long labId;
    public int timeToDecreaseInSecond;
    public long townId;
}

public class FinishLabUpgradeRequest : GeneralWebSocketMessage
{
    public long labId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeLabRequest : GeneralWebSocketMessage
{
    public long labId;
    public bool payWithGem;
    public long townId;
}

/// <summary>
/// Returns both currentLevel and nextLevel, while CreateLabResponse returns only nextLevel.
/// </summary>
public class UpgradeLabResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
    public int nextLevel;
}
