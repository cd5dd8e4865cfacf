/*
 * Defines shapes for creating, upgrading, collecting, shortening and finishing a gold mine. Each
 * request names the mine by goldMineId with its townId.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectGoldMineRequest : GeneralWebSocketMessage
{
    public long goldMineId;
    public long townId;
}

/// <summary>
/// Reports the mine's remaining amount, the player's new money, the amount just produced and the
/// collect time. shards is a list of strings.
/// </summary>
public class CollectGoldMineResponse : DefaultResponse
{
    public int goldMineCurrentMoney;
    public long id;
    public long lastCollectTime;
    public int playerCurrentMoney;
    public int producedMoney;
    public List<string> shards;

}

public class CreateGoldMineResponse : DefaultPlayerMoneyGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
}

public class DecreaseGoldMineUpgradeRequest : GeneralWebSocketMessage
{
    public long goldMineId;
    public int timeToDecreaseInSecond;
    public long townId;
}

public class FinishGoldMineUpgradeRequest : GeneralWebSocketMessage
{
    public long goldMineId;
    public long townId;
    public bool vipFinish;
}

/// <summary>
/// Unlike the gold storage upgrade request, this one carries a boostTime int as well as payWithGem.
/// </summary>
public class UpgradeGoldMineRequest : GeneralWebSocketMessage
{
    public int boostTime;
    public long goldMineId;
    public bool payWithGem;
    public long townId;
}

public class UpgradeGoldMineResponse : DefaultPlayerMoneyGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
    public int nextLevel;
}
