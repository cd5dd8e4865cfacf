/*
 * Defines the material research exchange: the request names a material by a string type, and the
 * response echoes it with an upgradeTime.
 */
using UnityEngine;

public class MaterialUpgradeRequest : GeneralWebSocketMessage
{
    public bool payWithGem;
    public string type;
}

public class MaterialUpgradeResponse : DefaultPlayerMoneyOilGemUsedResponse
{
    public string type;
    public int upgradeTime;
}
