/*
 * Defines request and response shapes for creating, upgrading, boosting, shortening and finishing
 * a barrack upgrade. Requests name the target by barrackId and townId. Responses inherit the
 * player's new totals and the amounts spent from their Default base types.
 */
using UnityEngine;

public class BarracksBaseRequest : GeneralWebSocketMessage
{
    public long barrackId;
    public int boostTime;
    public bool payWithGem;
    public long townId;
}

/// <summary>
/// Derives from the money-and-gem base, so unlike UpgradeBarrackResponse it carries no oil totals.
/// </summary>
public class CreateBarrackResponse : DefaultPlayerMoneyGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
    public bool payWithGem;
}

/// <summary>
/// Gives the time cut as timeToDecreaseInSecond, an int count named in seconds.
/// </summary>
public class DecreaseBarrackUpgradeRequest : GeneralWebSocketMessage
{
    public long barrackId;
    public int timeToDecreaseInSecond;
    public long townId;
}

public class FinishBarrackUpgradeRequest : GeneralWebSocketMessage
{
    public long barrackId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeBarrackRequest : GeneralWebSocketMessage
{
    public long barrackId;
    public bool payWithGem;
    public long townId;
}

public class UpgradeBarrackResponse : DefaultPlayerMoneyOilGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
    public int nextLevel;
    public string status;
}
