/*
 * Defines shapes for creating, upgrading, boosting, shortening and finishing an oil barrack. Its
 * responses inherit the oil-and-gem base, so they report oil spent rather than money.
 */
using UnityEngine;

public class CreateOilBarrackResponse : DefaultPlayerOilGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}

public class DecreaseOilBarracksRequest : GeneralWebSocketMessage
{
    public long oilBarrackId;
    public int timeToDecreaseInSecond;
    public long townId;
}

/// <summary>
/// Has no vipFinish flag, unlike the finish requests for the other building types.
/// </summary>
public class FinishOilBarrackUpgradeRequest : GeneralWebSocketMessage
{
    public long townId;
    public long oilBarrackId;
}

/// <summary>
/// Carries boostTime with the barrack and town ids, but no payWithGem flag, unlike
/// BarracksBaseRequest.
/// </summary>
public class OilBarracksBaseRequest : GeneralWebSocketMessage
{
    public int boostTime;
    public long oilBarrackId;
    public long townId;
}

public class UpgradeOilBarrackRequest : GeneralWebSocketMessage
{
    public long oilBarrackId;
    public bool payWithGem;
    public long townId;
}

public class UpgradeOilBarrackResponse : DefaultPlayerOilGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}
