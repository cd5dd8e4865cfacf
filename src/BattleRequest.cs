/*
 * Defines the message shapes for the battle flow: finding a match, scouting for revenge, starting
 * and finishing a battle, and listing past attacks and defences. DefenderItem and
 * StartBattleResponse both carry a battleToken, the same field that StartBattleRequest and
 * FinishBattleRequest send. FindMatchRequest and FindMatchResponse share a matchMakingToken field.
 * The defender's town nests from DefenderItem through DefenderProfile down to
 * DefenderNewTowerData, whose buildings, blocks and plunks lists give the layout. The types hold
 * public fields only and do no work themselves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both this and DefencesListResponse hold a List&lt;Battle&gt;, not a list of the BattleItem type
/// declared below.
/// </summary>
public class AttacksListResponse : DefaultResponse
{
    public List<Battle> battles;
}

/// <summary>
/// Splits loot by source (gold mine, gold storage, oil drill, oil storage) and keeps totalGoldLoot
/// and totalOilLoot as separate fields. It also holds both rating outcomes and the start and end
/// times as long values.
/// </summary>
public class BattleItem
{
    public long attackerId;
    public long defenderId;
    public long endTime;
    public int goldMineLoot;
    public int goldStorageLoot;
    public long id;
    public int oilDrillLoot;
    public int oilStorageLoot;
    public int ratingForLose;
    public int ratingForWin;
    public long revengeBattleId;
    public long startTime;
    public int totalGoldLoot;
    public int totalOilLoot;
    public int type;
}

public class DefencesListResponse : DefaultResponse
{
    public List<Battle> battles;
}

/// <summary>
/// Holds the same loot and rating fields as BattleItem, plus the battleToken and the defender's
/// profile. It has no ids or times.
/// </summary>
public class DefenderItem
{
    public string battleToken;
    public int goldMineLoot;
    public int goldStorageLoot;
    public int oilDrillLoot;
    public int oilStorageLoot;
    public DefenderProfile profile;
    public int ratingForLose;
    public int ratingForWin;
    public int totalGoldLoot;
    public int totalOilLoot;
}
/// <summary>
/// Holds a level and an updating flag for each of wood, stone, steel, diamond and redDiamond, next
/// to the building, block and plunk lists.
/// </summary>
public class DefenderNewTowerData
{
    public long playerId;
    public int weight;
    public List<NewBuildingsData> buildings;
    public List<NewBlocksData> blocks;
    public List<NewPlunksData> plunks;
    public long castleId;
    public bool woodUpdating;
    public bool stoneUpdating;
    public bool steelUpdating;
    public bool diamondUpdating;
    public bool redDiamondUpdating;
    public int woodLevel;
    public int stoneLevel;
    public int steelLevel;
    public int diamondLevel;
    public int redDiamondLevel;
    public Upgrade upgrade;
}

/// <summary>
/// Describes the defender. towerData holds the layout, and buildingItems gives each building's
/// type, level and currentValue as MatchMakingBuildingItem entries.
/// </summary>
public class DefenderProfile
{
    public int avatarId;
    public DefenderNewTowerData towerData;
    public int diamondLevel;
    public List<BlockItem> blockItems;
    public long id;
    public List<MatchMakingBuildingItem> buildingItems;
    public int leagueLevel;
    public int level;
    public string nickName;
    public int rating;
}

public class FindMatchRequest : GeneralWebSocketMessage
{
    public string matchMakingToken;
    public bool payWithGem;
}

public class FindMatchResponse : DefaultPlayerMoneyGemUsedResponse
{
    public DefenderItem defender;
    public string matchMakingToken;
}

public class FinishBattleDestructionItem
{
    public long id;
    public int percent;
}

/// <summary>
/// destructionPercent is a string, while the gold and oil storage percents are ints. Mines and
/// drills each get a list of FinishBattleDestructionItem id and percent pairs. battleData is a raw
/// byte array.
/// </summary>
public class FinishBattleRequest : GeneralWebSocketMessage
{
    public string battleToken;
    public long endTime;
    public string destructionPercent;
    public long townId;
    public int goldStoragePercent;
    public List<FinishBattleDestructionItem> goldMinesPercent;
    public int oilStoragePercent;
    public List<FinishBattleDestructionItem> oilDrillsPercent;
    public byte[] battleData;
    public List<WeaponBuildItem> usedWeapons;
}

/// <summary>
/// Returns the battle's own gains (loot, bonus, gameXp, gameRating) alongside the player's totals
/// (playerMoney, playerOil, playerXp, playerRating, playerLeagueLevel, games played and wins).
/// </summary>
public class FinishBattleResponse : DefaultResponse
{
    public int gameRating;
    public int gameXp;
    public int goldBonus;
    public int goldLoot;
    public int oilBonus;
    public int oilLoot;
    public int playerLeagueLevel;
    public int playerMoney;
    public int playerOil;
    public int playerRating;
    public int playerXp;
    public int totalGamesPlayed;
    public int totalWins;
    public List<ShardReward> shardRewards;
}

public class MatchMakingBuildingItem
{
    public long id;
    public int type;
    public int level;
    public int currentValue;
}

public class RevengeScoutRequest : GeneralWebSocketMessage
{
    public long battleId;
    public bool payWithGem;
}

public class RevengeScoutResponse : DefaultResponse
{
    public DefenderItem defender;
}

public class StartBattleRequest : GeneralWebSocketMessage
{
    public string battleToken;
}

public class StartBattleResponse : DefaultResponse
{
    public string battleToken;
    public long endTime;
    public long startTime;
}
