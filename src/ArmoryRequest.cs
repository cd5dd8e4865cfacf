/*
 * Defines the message shapes for creating, upgrading and finishing an armory upgrade. Requests
 * name the armory and its town. Responses inherit the money, oil and gem totals from
 * DefaultPlayerMoneyOilGemUsedResponse.
 */
using UnityEngine;

public class CreateArmoryResponse : DefaultPlayerMoneyOilGemUsedResponse
{
    public long id;
    public int location;
    public int nextLevel;
    public bool payWithGem;
    public string status;
}

public class FinishArmoryUpgradeRequest : GeneralWebSocketMessage
{
    public long armoryId;
    public long townId;
    public bool vipFinish;
}

public class UpgradeArmoryRequest : GeneralWebSocketMessage
{
    public long armoryId;
    public bool payWithGem;
    public long townId;
}

/// <summary>
/// Besides nextLevel, it also returns currentLevel, which CreateArmoryResponse does not carry.
/// </summary>
public class UpgradeArmoryResponse : DefaultPlayerMoneyOilGemUsedResponse
{
    public int currentLevel;
    public long id;
    public int location;
    public int nextLevel;
    public string status;
}
