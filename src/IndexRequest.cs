/*
 * Provides the shared base types and the ranking and visit shapes. DefaultResponse adds message
 * and status to GeneralWebSocketMessage. The DefaultPlayer bases extend it with the player's new
 * totals and the amounts spent, in combinations of money, oil and gems, and building responses in
 * other files derive from whichever combination they use. Each leaderboard and top-player response
 * wraps a list of one item type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries only a location and a payment choice; no building type or town id appears in it.
/// </summary>
public class CreateBuildingWithLocationRequest : GeneralWebSocketMessage
{
    public int location;
    public bool payWithGem;
}

public class DefaultPlayerGemUsedResponse : DefaultResponse
{
    public int playerPurchasedGem;
    public int playerUsedGem;
    public int usedGem;
}

/// <summary>
/// Reports the totals after the action (playerNewMoney, playerPurchasedGem, playerUsedGem) and what
/// it cost (usedMoney, usedGem).
/// </summary>
public class DefaultPlayerMoneyGemUsedResponse : DefaultResponse
{
    public int playerNewMoney;
    public int playerPurchasedGem;
    public int playerUsedGem;
    public int usedGem;
    public int usedMoney;
}

public class DefaultPlayerMoneyOilGemUsedResponse : DefaultResponse
{
    public int playerNewMoney;
    public int playerNewOil;
    public int playerPurchasedGem;
    public int playerUsedGem;
    public int usedGem;
    public int usedMoney;
    public int usedOil;
}

/// <summary>
/// Holds the new money total and the amount returned, with no gem fields.
/// </summary>
public class DefaultPlayerMoneyRefundResponse : DefaultResponse
{
    public int playerNewMoney;
    public int refundedMoney;
}

public class DefaultPlayerOilGemUsedResponse : DefaultResponse
{
    public int playerNewOil;
    public int playerPurchasedGem;
    public int playerUsedGem;
    public int usedGem;
    public int usedOil;
}

/// <summary>
/// Serves as the root of the response types here. Because status and message are strings, any
/// status check compares text.
/// </summary>
public class DefaultResponse : GeneralWebSocketMessage
{
    public string message;
    public string status;
}

/// <summary>
/// Reuses DefenderProfile from the battle messages, so one entry has the same shape as a matched
/// defender.
/// </summary>
public class LeaderBoardItemResponse : DefaultResponse
{
    public DefenderProfile profile;
}

public class LeaderBoardListItem
{
    public long id;
    public int avatarId;
    public int leagueLevel;
    public int level;
    public string nickName;
    public int rank;
    public int rating;
}

public class LeaderBoardListResponse : DefaultResponse
{
    public List<LeaderBoardListItem> players;
}

/// <summary>
/// The Top item types share avatarId, id, leagueLevel, level, nickName and rating. Each adds its
/// own stat: totalWins, winDefences, or gold and oil loot totals typed long.
/// </summary>
public class TopAttackerItem
{
    public int avatarId;
    public long id;
    public int leagueLevel;
    public int level;
    public string nickName;
    public int rating;
    public int totalWins;
}

public class TopAttackersResponse : DefaultResponse
{
    public List<TopAttackerItem> topAttackers;
}

public class TopDefenderItem
{
    public int avatarId;
    public long id;
    public int leagueLevel;
    public int level;
    public string nickName;
    public int rating;
    public int winDefences;
}

public class TopDefendersResponse : DefaultResponse
{
    public List<TopDefenderItem> topDefenders;
}

public class TopRatingPlayersItem
{
    public int avatarId;
    public long id;
    public int leagueLevel;
    public int level;
    public string nickName;
    public int rating;
}

public class TopRatingPlayersResponse : DefaultResponse
{
    public List<TopRatingPlayersItem> topRatingPlayers;
}

public class TopRobberItem
{
    public int avatarId;
    public long id;
    public int leagueLevel;
    public int level;
    public string nickName;
    public int rating;
    public long totalGoldLoot;
    public long totalOilLoot;
}

public class TopRobbersResponse : DefaultResponse
{
    public List<TopRobberItem> topRobbers;
}

/// <summary>
/// Names the player to look at by requestedPlayerId only.
/// </summary>
public class VisitRequest : GeneralWebSocketMessage
{
    public long requestedPlayerId;
}
