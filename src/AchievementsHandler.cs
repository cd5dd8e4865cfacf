/*
 * Turns game events into achievement IDs and reports each one as complete through Unity's Social
 * API. Upgrade checks a building type and its new level against fixed milestone levels. Battle
 * compares an amount for a named category against three rising thresholds. GoodStartAchievement
 * reports one ID with no condition. All three pass their IDs to setAchievement. No state is kept
 * between calls, so an achievement is reported again every time its condition holds.
 */
using UnityEngine;

public class AchievementsHandler : MonoBehaviour
{
    /// <summary>
    /// A milestone fires only when level is exactly equal to it. If a gold mine jumps from level 4
    /// to level 6, nothing is reported for level 5. Building types not listed in the switch report
    /// nothing.
    /// </summary>
    public static void Upgrade(BuildingHandler.BuildingTypes type, int level)
    {
        switch (type)
        {
            case BuildingHandler.BuildingTypes.goldMine:
                if (level == 2)
                    setAchievement("ACHIEVEMENT_ID_GOLD_MINE_2");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_GOLD_MINE_5");
                if (level == 10)
                    setAchievement("ACHIEVEMENT_ID_GOLD_MINE_10");
                break;

            case BuildingHandler.BuildingTypes.townHall:
                if (level == 3)
                    setAchievement("ACHIEVEMENT_ID_TOWN_HALL_3");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_TOWN_HALL_5");
                if (level == 8)
                    setAchievement("ACHIEVEMENT_ID_TOWN_HALL_8");
                break;

            case BuildingHandler.BuildingTypes.barracks:
                if (level == 2)
                    setAchievement("ACHIEVEMENT_ID_BARRACKS_2");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_BARRACKS_5");
                if (level == 8)
                    setAchievement("ACHIEVEMENT_ID_BARRACKS_8");
                break;

            case BuildingHandler.BuildingTypes.lab:
                if (level == 2)
                    setAchievement("ACHIEVEMENT_ID_LAB_2");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_LAB_5");
                if (level == 8)
                    setAchievement("ACHIEVEMENT_ID_LAB_8");
                break;

            case BuildingHandler.BuildingTypes.oilDrill:
                if (level == 2)
                    setAchievement("ACHIEVEMENT_ID_OIL_DRILL_2");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_OIL_DRILL_5");
                if (level == 10)
                    setAchievement("ACHIEVEMENT_ID_OIL_DRILL_10");
                break;

            case BuildingHandler.BuildingTypes.oilStorage:
                if (level == 3)
                    setAchievement("ACHIEVEMENT_ID_OIL_STORAGE_3");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_OIL_STORAGE_5");
                if (level == 8)
                    setAchievement("ACHIEVEMENT_ID_OIL_STORAGE_8");
                break;

            case BuildingHandler.BuildingTypes.oilBarracks:
                if (level == 2)
                    setAchievement("ACHIEVEMENT_ID_OIL_BARRACKS_2");
                if (level == 5)
                    setAchievement("ACHIEVEMENT_ID_OIL_BARRACKS_5");
                if (level == 10)
                    setAchievement("ACHIEVEMENT_ID_OIL_BARRACKS_10");
                break;
        }

    }

    /// <summary>
    /// The checks are separate ifs, not else-ifs, so one call can report several tiers. For
    /// example, "Gold" with amount 1,500,000 meets the 20,000 and 1,000,000 thresholds and reports
    /// tiers 1 and 2, but not tier 3. The string match is exact and case-sensitive, so "gold" or
    /// any unlisted category reports nothing.
    /// </summary>
    public static void Battle(string itemType, long amount)
    {
        switch (itemType)
        {
            case "Gold":
                // The thresholds rise within each case. Any amount that meets a higher tier has
                // already met every lower one in the same call.
                if (amount >= 20000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_GOLD_1");
                if (amount >= 1000000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_GOLD_2");
                if (amount >= 100000000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_GOLD_3");
                break;
            case "Medal":
                if (amount >= 1075L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_MEDAL_1");
                if (amount >= 1750L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_MEDAL_2");
                if (amount >= 2500L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_MEDAL_3");
                break;
            case "Oil":
                if (amount >= 5000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_OIL_1");
                if (amount >= 50000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_OIL_2");
                if (amount >= 5000000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_OIL_3");
                break;
            case "Defend":
                if (amount >= 10L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_DEFEND_1");
                if (amount >= 250L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_DEFEND_2");
                if (amount >= 5000L)
                    setAchievement("ACHIEVEMENT_ID_BATTLE_DEFEND_3");
                break;
        }
    }
    /// <summary>
    /// There is no condition or guard here, so every call reports the same ID again.
    /// </summary>
    public static void GoodStartAchievement()
    {
        setAchievement("ACHIEVEMENT_ID_GOOD_START");
    }
    
    static System.Action<bool> sv;
    /// <summary>
    /// The value 100 is the progress percentage, which the Social API treats as fully completing
    /// the achievement. The ID must match an achievement set up on the active social platform. The
    /// method is public, so other code can report any ID directly.
    /// </summary>
    public static void setAchievement(string ID)
    {
        Social.ReportProgress(ID, 100, (bool success) => { success = true; });
    }
}
