/*
 * Holds the static-data version check and the command numbering for the socket protocol.
 * CheckVersionRequest sends one version int per static-data kind. StaticDataVersionResponse
 * returns version ints plus one payload object per kind. WebSocketCommand.Command gives every
 * command an explicit integer. StringListClass holds a string list and an int list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has one version int per kind, but no achievement version.
/// </summary>
public class CheckVersionRequest : GeneralWebSocketMessage
{
	public int blockVersion;
	public int buildingVersion;
	public int leagueVersion;
	public int materialVersion;
	public int rewardVersion;
	public int vipVersion;
	public int weaponVersion;
	public int avatarVersion;
	public int questVersion;


}

/// <summary>
/// The response calls the building version buildingVer, where the request says buildingVersion. It
/// also adds achievementVersion and a matching payload that the request never mentions.
/// </summary>
public class StaticDataVersionResponse : DefaultResponse
{
	public int buildingVer;
	public int weaponVersion;
	public int materialVersion;
	public int leagueVersion;
	public int rewardVersion;
	public int vipVersion;
	public int blockVersion;
	public int avatarVersion;
	public int achievementVersion;
	public int questVersion;
	/// <summary>
	/// Holds one payload object per static-data kind, in the same set as the version fields above,
	/// including achievements.
	/// </summary>
	public StaticDataBuildingResponse staticDataBuildingResponse;
	public StaticDataWeaponResponse staticDataWeaponResponse;
	public StaticDataMaterialResponse staticDataMaterialResponse;
	public StaticDataLeagueResponse staticDataLeagueResponse;
	public StaticDataRewardResponse staticDataRewardResponse;
	public StaticDataVIPResponse staticDataVIPResponse;
	public StaticDataBlockResponse staticDataBlockResponse;
	public StaticDataAvatarResponse staticDataAvatarResponse;
	public StaticDataAchievementResponse staticDataAchievementResponse;
	public StaticDataQuestResponse staticDataQuestResponse;
}

/// <summary>
/// Derives from MonoBehaviour, so it is a Unity component. Unity expects components to be added to
/// a GameObject rather than created with new.
/// </summary>
public class StringListClass : MonoBehaviour
{
	public List<string> strings;
	public List<int> integers;

}

/// <summary>
/// The enum is nested, so callers write WebSocketCommand.Command. The outer class is also a
/// MonoBehaviour with no members of its own.
/// </summary>
public class WebSocketCommand: MonoBehaviour {
	/// <summary>
	/// Because every member has an explicit value, inserting or reordering members leaves existing
	/// numbers unchanged. Values run 0 to 118 without gaps, then 150 to 152, then 1000 to 1006.
	/// </summary>
	public enum Command {
		PLAYER_PROFILE = 0,
		LITE_PLAYER_PROFILE = 1,
		UPDATE_PROFILE_INFORMATION = 2,
		CAFE_BAZAR_PURCHASE = 3,
		CAFE_BAZAR_PURCHASE_LIST = 4,
		CREATE_BARRACK = 5,
		UPGRADE_BARRACK = 6,
		FINISH_BARRACK_UPGRADE = 7,
		BOOST_BARRACK = 8,
		BARRACK_BUY_SLOT = 9,
		IN_BATTLE_REQUEST = 10,
		FIND_MATCH = 11,
		START_BATTLE = 12,
		END_BATTLE = 13,
		ATTACKS_LIST = 14,
		DEFENCES_LIST = 15,
		SCOUT_FOR_REVENGE = 16,
		UPDATE_CASTLE_INFORMATION = 17,
		GET_DAILY_MISSIONS = 18,
		CREATE_GOLD_MINE = 19,
		UPGRADE_GOLD_MINE = 20,
		COLLECT_GOLD_MINE = 21,
		BOOST_GOLD_MINE = 22,
		FINISH_GOLD_MINE_UPGRADE = 23,
		DECREASE_GOLD_MINE_UPGRADE = 24,
		CREATE_GOLD_STORAGE = 25,
		UPGRADE_GOLD_STORAGE = 26,
		FINISH_GOLD_STORAGE_UPGRADE = 27, 
		DECREASE_GOLD_STORAGE_UPGRADE = 28,
		CREATE_INVENTORY = 29,
		UPGRADE_INVENTORY = 30,
		FINISH_INVENTORY_UPGRADE = 31,
		DECREASE_INVENTORY_UPGRADE = 32,
		CREATE_LAB = 33,
		UPGRADE_LAB = 34,
		FINISH_LAB_UPGRADE = 35,
		DECREASE_LAB_UPGRADE = 36,
		RESEARCH_MATERIAL = 37,
		FINISH_MATERIAL_UPGRADE = 38,
		DECREASE_MATERIAL_UPGRADE = 39,
		/// <summary>
		/// Keeps 40 between DECREASE_MATERIAL_UPGRADE and GET_PLAYER_MESSAGE, so the run from 0 to
		/// 118 has no gap.
		/// </summary>
		DEPRECATED1 = 40,
		GET_PLAYER_MESSAGE = 41,
		CLAIM_MESSAGE = 42,
		CLAIM_BATTLE_MESSAGE = 43,
		GET_NEWS = 44,
		CREATE_OIL_BARRACK = 45,
		UPGRADE_OIL_BARRACK = 46,
		FINISH_OIL_BARRACK_UPGRADE = 47,
		BOOST_OIL_BARRACK = 48,
		OIL_BARRACK_BUY_SLOT = 49,
		DECREASE_OIL_BARRACK_UPGRADE = 50,
		CREATE_OIL_DRILL = 51,
		UPGRADE_OIL_DRILL = 52,
		COLLECT_OIL_DRILL = 53,
		BOOST_OIL_DRILL = 54,
		FINISH_OIL_DRILL_UPGRADE = 55,
		DECREASE_OIL_DRILL_UPGRADE = 56,
		CREATE_OIL_STORAGE = 57,
		UPGRADE_OIL_STORAGE = 58,
		FINISH_OIL_STORAGE_UPGRADE = 59,
		DECREASE_OIL_STORAGE_UPGRADE = 60,
		SUBMIT_ONLINE = 61,
		PURCHASE_SHIELD = 62,
		CHECK_STATIC_DATA_VERSION = 63,
		GET_SERVER_TIME = 64,
		GET_QUESETS = 65,
		UPGRADE_TOWN_HALL = 66,
		FINISH_TOWN_HALL_UPGRADE = 67,
		PROCESS_WEAPON_QUEUE = 68,
		GET_WEAPON_LIST = 69,
		RESEARCH_WEAPON = 70,
		FINISH_WEAPON_BUILD = 71,
		FINISH_ALL_WEAPON_BUILD = 72,
		FINISH_WEAPON_IMPROVE = 73,
		CANCEL_WEAPON_BUILD = 74,
		DECREASE_WEAPON_BUILD = 75,
		GET_TICKETS = 76,
		USE_TICKET = 77,
		GET_LAST_CHAT_MESSAGES = 78,
		CHAT_MESSAGE = 79,
		USE_GEM_FOR_VIP = 80,
		CREATE_ARMORY = 81,
		UPGRADE_ARMORY = 82,
		FINISH_ARMORY_UPGRADE = 83,
		CREATE_NEW_BLOCK = 84,
		UPGRADE_BLOCK = 85,
		LEAGUE_LEADER_BOARD_LIST = 86,
		LEADER_BOARD_ITEM = 87,
		TOP_DEFENDERS = 88,
		TOP_ATTACKERS = 89,
		TOP_ROBBERS = 90,
		TOP_OIL_ROBBERS = 91,
		TOP_RATING_PLAYERS = 92,
		GET_CHESTS = 93,
		CREATE_BAZAAR = 94,
		UPGRADE_BAZAAR = 95,
		FINISH_BAZAR_UPGRADE = 96,
		PURCHASE_WORKER = 97,
		PURCHASE_CHEST = 98,
		GET_SHARDS = 99,
		GET_BLOCKS = 100,
		GET_SALABLE_AVATARS = 101,
		PURCHASE_AVATAR = 102,
		GET_PLAYER_AVATARS = 103,
		SET_PLAYER_ACTIVE_AVATAR = 104,
		RENEW_MISSION = 105,
		ADD_BUILDING = 106,
		MOVE_BUILDING = 107,
		ADD_BLOCK = 108,
		MOVE_BLOCK = 109,
		REMOVE_BLOCK = 110,
		ADD_PLUNK = 111,
		MOVE_PLUNK = 112,
		CHANGE_PLUNK = 113,
		REMOVE_PLUNK = 114,
		REMOVE_ALL_PLUNKS = 115,
		GET_CASTLE_DATA =  116,
		FIRST_VALID_POS = 117,
		FIRST_VALID_POS_BLOCK = 118,

		/// <summary>
		/// Google Play commands start at 150, leaving 119 to 149 unassigned in this enum.
		/// </summary>
		GET_GOOGLE_PLAY_PRODUCTS = 150,
		PURCHASE_GOOGLE_PLAY_PRODUCT = 151,
		
		/// <summary>
		/// Takes 152, directly after the two Google Play commands.
		/// </summary>
		DECREASE_TIME_WITH_ADS = 152,
		 
		/// <summary>
		/// Members from 1000 up carry a PUSH_ prefix, which keeps them well apart from the
		/// lower-numbered commands.
		/// </summary>
		PUSH_PLAYER_LEVEL_UP = 1000,
		PUSH_PLAYER_HAS_NEW_MESSAGE = 1001,
		PUSH_PLAYER_HAS_NEW_MISSION = 1002,
		PUSH_WEAPON_BUILD_FINISHED = 1003,
		PUSH_WEAPON_QUEUE_FINISHED = 1004,
		PUSH_WEAPON_UPGRADE_FINISHED = 1005,
		PUSH_BUILDING_BUILD_UPGRADE_FINISHED = 1006,
	}
}
