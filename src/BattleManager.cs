/*
 * Tracks an attack on enemy buildings and turns its progress into stars, loot figures and
 * end-of-battle dialogs. battleInitiation resets the per-battle lists and flags, then
 * refreshBuildingsDamage copies health values from GameManager.Instance.enemyBuildings into
 * healthOfBuildings, which every damage and loot method reads. updateBattleUI refreshes that
 * snapshot through getTotalDamage, writes the percent and loot text, counts stars, and uses the
 * isSend flags so each end-battle request goes out only once per battle. Loot is storage loot
 * scaled by storage damage percent, plus each mine's or drill's loot scaled by its missing-health
 * fraction and matched by building id. callEndBattleDialog then picks a win or defeat dialog using
 * the star count saved by the last UI update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GeoLib;
using System;
using System.Linq;

public class BattleManager : MonoBehaviour
{

    /// <summary>
    /// Pairs of building id and loot amount, one per gold mine; goldLootCalculator matches Item1
    /// against buildingId and scales Item2 by that building's missing-health fraction.
    /// </summary>
    public List<Tuple<int, int>> goldMines = new List<Tuple<int, int>>();
 
    /// <summary>
    /// Same id and loot pairs for oil drills, read the same way by oilLootCalculator.
    /// </summary>
    public List<Tuple<int, int>> oilDrills = new List<Tuple<int, int>>();

    GameObject percentUi;
    public GameObject goldUi, oilUi;

    /// <summary>
    /// Star count from the most recent updateBattleUI call; callEndBattleDialog uses it to choose
    /// between the win and defeat dialogs, so it is only as current as the last UI update.
    /// </summary>
    private int totalStarsInBattle;
    private int totalDamage;
    /// <summary>
    /// Hold the last percentages computed by the storage damage methods; these keep their old
    /// values when no storage of that type exists, because those methods return 0 before assigning.
    /// </summary>
    public int totalGoldStorageDamage, totlaOilStorageDamage;
    public List<BuildingHealthManager> goldMineDamages;
    public List<BuildingHealthManager> oilDrillsDamages;

    public GameObject winDialog;
    public GameObject winDialog1;
    public GameObject defeatDialog;

    /// <summary>
    /// Storage amounts are multiplied by the storage damage percent in the loot calculators;
    /// storage plus mine or drill amounts form the "available" totals shown in the UI.
    /// </summary>
    public int goldStorageLootAvailable, oilStorageLootAvailable, goldMineLootAvailable, oilDrillLootAvailable;
    /// <summary>
    /// League indexes used to pick names from GameManager.Instance.sd in showLeagueUpDialog.
    /// </summary>
    public int thisLeague, nextLeague;

    public GameObject leagueUpDialog;

    public bool isLeagueUp = false;
    /// <summary>
    /// Each flag keeps one end-battle request from being sent twice in a battle; only the request
    /// guarded by isSend passes false, and it is skipped in testMode.
    /// </summary>
    public bool isSend = false;
    public bool isSend2 = false;
    public bool isSend3 = false;
    public bool isSend4 = false;

    /// <summary>
    /// Per-building health snapshot in the same order as GameManager.Instance.enemyBuildings;
    /// refreshBuildingsDamage updates it by index and relies on that alignment.
    /// </summary>
    public List<BuildingHealthManager> healthOfBuildings;
    private static BattleManager instance;

    /// <summary>
    /// Set the first time the non-victory path of callEndBattleDialog shows its dialog;
    /// battleInitiation does not reset it, so that path shows a dialog at most once for this
    /// component.
    /// </summary>
    public bool tut;




    /// <summary>
    /// Returns the cached instance, or on first access finds the object named "GameManager", caches
    /// its BattleManager component and returns it.
    /// </summary>
    public static BattleManager Instance
    {

        get
        {
            return instance ?? (instance = GameObject.Find("GameManager").GetComponent<BattleManager>());
        }
    }




    // Use this for initialization
    void Awake()
    {
        // The first instance survives scene loads and becomes the singleton; any later copy
        // destroys its own GameObject.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject); //singleton sort of dows
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// this function will refresh battle ui and reset all state variables of battle
    /// </summary>
    public void battleInitiation()
    {
        // All isSend flags are reset here so that each notification can fire again in this battle.
        isSend = false;
        isSend2 = false;
        isSend3 = false;
        isSend4 = false;

        // Fresh lists are needed here: an empty healthOfBuildings makes refreshBuildingsDamage
        // rebuild the snapshot from the current enemy buildings instead of updating old entries by
        // index.
        goldMineDamages = new List<BuildingHealthManager>();
        oilDrillsDamages = new List<BuildingHealthManager>();
        healthOfBuildings = new List<BuildingHealthManager>();
        WeaponManager.Instance.resetBattleWeapons();
        totalStarsInBattle = 0;
        refreshBuildingsDamage();
        // percentUi must be found before updateBattleUI, which writes the percentage text and star
        // sprites through it.
        percentUi = GameObject.Find("battlePercanteText");
        updateBattleUI();

    }

    /// <summary>
    /// check if Town hall destroied and return true or not
    /// </summary>
    /// <returns></returns>
    public bool isTownHallDestroyed()
    {
        // Decides on the first town hall entry alone: true only when its health is exactly 0;
        // false when it has any health left or when no town hall is in the list.
        for (int i = 0; i < healthOfBuildings.Count(); i++)
        {
            if (healthOfBuildings[i].buildingType == BuildingHandler.BuildingTypes.townHall)
            {
                if (healthOfBuildings[i].health == 0)
                {
                    return true;
                }
                return false;
            }

        }
        return false;
    }
    /// <summary>
    /// this function will update battle ui 
    /// </summary>
    public void updateBattleUI()
    {
        // During a tutorial all four loot texts show 0, and the method stops before the
        // percentage, stars or any end-battle request.
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial)
        {
            goldUi.transform.FindChild("battleGoldText").GetComponent<tk2dTextMesh>().text = "0";
            goldUi.transform.FindChild("battleGoldAvailableText").GetComponent<tk2dTextMesh>().text = "0";
            oilUi.transform.FindChild("battleOilText").GetComponent<tk2dTextMesh>().text = "0";
            oilUi.transform.FindChild("battleOilAvailableText").GetComponent<tk2dTextMesh>().text = "0";
            return;
        }
        if (GameManager.Instance.towerEditingMode)
        {
            return;
        }
        // getTotalDamage(true) refreshes the snapshot here, so goldLootCalculator and
        // oilLootCalculator below read current storage health even though they call the storage
        // damage methods without a refresh.
        percentUi.GetComponent<tk2dTextMesh>().text = getTotalDamage(true) + "%";
        goldUi.transform.FindChild("battleGoldText").GetComponent<tk2dTextMesh>().text = "" + goldLootCalculator() + "/";
        goldUi.transform.FindChild("battleGoldAvailableText").GetComponent<tk2dTextMesh>().text = "" + (goldStorageLootAvailable + goldMineLootAvailable);
        oilUi.transform.FindChild("battleOilText").GetComponent<tk2dTextMesh>().text = "" + oilLootCalculator() + "/";
        oilUi.transform.FindChild("battleOilAvailableText").GetComponent<tk2dTextMesh>().text = "" + (oilStorageLootAvailable + oilDrillLootAvailable);
            
        
        // One star for a destroyed town hall, one for damage above 49.9, one for damage of at
        // least 99.9; the 74.9 check only sends a request. Example: town hall down at 60% gives 2
        // stars, and 80% with the town hall standing gives 1.
        int totalStars = 0;
        if (isTownHallDestroyed())
        {
            if (!isSend2) {
                isSend2 = true;
                GameManager.Instance.sendEndBattleRequest(true);
            }
            totalStars++;
        }
        if (getTotalDamage(true) > 49.9f)
        {
            if (!isSend3) {
                isSend3 = true;
                GameManager.Instance.sendEndBattleRequest(true);
            }
            totalStars++;
        }
        if (getTotalDamage(true) > 74.9f)
        {
             if (!isSend4) {
                isSend4 = true;
                GameManager.Instance.sendEndBattleRequest(true);
            }
           
        }
        if (getTotalDamage(true) >= 99.9f)
        {
            totalStars++;
        }
        totalStarsInBattle = totalStars;
        // All three star sprites are reset to "star" before filling, so a lower count on a later
        // call shows fewer filled stars; sprite ids are looked up through child 0's sprite.
        for (int i = 0; i < 3; i++) { percentUi.transform.GetChild(i).GetComponent<tk2dSprite>().spriteId = percentUi.transform.GetChild(0).GetComponent<tk2dSprite>().GetSpriteIdByName("star"); }
        if (totalStars > 0)
        {
            percentUi.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = percentUi.transform.GetChild(0).GetComponent<tk2dSprite>().GetSpriteIdByName("star_fill");
            // Any star sends a true request once, under the same isSend3 flag used by the 49.9
            // threshold.
            if (!isSend3)
            {
                isSend3 = true;
                GameManager.Instance.sendEndBattleRequest(true);
            }
        }
        if (totalStars > 1)
        {
            percentUi.transform.GetChild(1).GetComponent<tk2dSprite>().spriteId = percentUi.transform.GetChild(0).GetComponent<tk2dSprite>().GetSpriteIdByName("star_fill");

            if (!isSend2)
            {
                isSend2 = true;
                GameManager.Instance.sendEndBattleRequest(true);
            }
        }
        if (totalStars > 2)
        {
            percentUi.transform.GetChild(2).GetComponent<tk2dSprite>().spriteId = percentUi.transform.GetChild(0).GetComponent<tk2dSprite>().GetSpriteIdByName("star_fill");
            // Three stars send the false request once, and only outside testMode.
            if (!GameManager.Instance.testMode && !isSend)
            {
                isSend = true;
                GameManager.Instance.sendEndBattleRequest(false);
            }

        }
    }



    public void addWeaponToBattle()
    {

    }

    public void refreshBuildingsDamage()
    {
        List<GameObject> enemyBuildings = GameManager.Instance.enemyBuildings;

        // An empty snapshot is built with one entry per enemy building, health and max health cast
        // to int; otherwise only health is updated by index, so enemyBuildings must keep the count
        // and order it had when the snapshot was built.
        if (healthOfBuildings.Count < 1)
        {

            for (int i = 0; i < enemyBuildings.Count; i++)
            {
                BuildingHealthManager buildingHealthManager = new BuildingHealthManager();
                buildingHealthManager.health = (int)enemyBuildings[i].GetComponent<chest_health_manager>().health;
                buildingHealthManager.maxHealth = (int)enemyBuildings[i].GetComponent<chest_health_manager>().maxHealth;
                buildingHealthManager.buildingId = enemyBuildings[i].GetComponent<BuildingHandler>().id;
                buildingHealthManager.buildingType = enemyBuildings[i].GetComponent<BuildingHandler>().type;
                healthOfBuildings.Add(buildingHealthManager);
            }

        }
        else
        {
            for (int i = 0; i < enemyBuildings.Count; i++)
            {
                healthOfBuildings[i].health = (int)enemyBuildings[i].GetComponent<chest_health_manager>().health;
            }
        }

    }

    public int getTotalDamage(bool refresh = true)
    {
        if (refresh) { refreshBuildingsDamage(); }
        int d = 0;
        for (int i = 0; i < healthOfBuildings.Count; i++)
        {
            // A building counts as destroyed when its int health is below 2. The result is
            // destroyed over total times 100, truncated: 7 of 20 gives 35.
            if (healthOfBuildings[i].health < 2)
            {
                d++;
            }
        }


       
        totalDamage = (int)(((float)d / (float)healthOfBuildings.Count) * 100);
        Debug.Log("totalDamage : " + totalDamage);
        return totalDamage;
    }

    public List<BuildingHealthManager> getEachBuildingDamage(bool refresh)
    {
        if (refresh) { refreshBuildingsDamage(); }
        return healthOfBuildings;
    }

    public int getTotalOilStorageDamage(bool refresh)
    {
        if (refresh) { refreshBuildingsDamage(); }
        int e = 0;
        int m = 0;
        for (int i = 0; i < healthOfBuildings.Count; i++)
        {
            if (healthOfBuildings[i].buildingType == BuildingHandler.BuildingTypes.oilStorage)
            {
                e += healthOfBuildings[i].health;
                m += healthOfBuildings[i].maxHealth;
            }
        }
        // With no storage of this type, both sums are 0 and the method returns 0 instead of
        // dividing by zero. Otherwise it returns 100 minus the remaining percentage: 250 of 1000
        // left gives 100 - 25 = 75.
        if ((e == m) && (m == 0))
        {
            return 0;
        }
        totlaOilStorageDamage = 100 - (int)(((float)e / m) * 100);
        return totlaOilStorageDamage;
    }

    /// <summary>
    /// returns an int which shows total damages of Gold storages 
    /// </summary>
    /// <param name="refresh"></param>
    /// <returns></returns>
    public int getTotalGoldStorageDamage(bool refresh)
    {
        if (refresh) { refreshBuildingsDamage(); }
        
        int e = 0;
        int m = 0;
        for (int i = 0; i < healthOfBuildings.Count; i++)
        {
            if (healthOfBuildings[i].buildingType == BuildingHandler.BuildingTypes.goldStorage)
            {
                e += healthOfBuildings[i].health;
                m += healthOfBuildings[i].maxHealth;
            }
        }

        // Same zero-storage guard and formula as the oil version, over gold storages.
        if ((e == m) && (m == 0))
        {
            return 0;
        }
        totalGoldStorageDamage = 100 - (int)(((float)e / m) * 100);

        return totalGoldStorageDamage;
    }





    public List<BuildingHealthManager> getGoldMineDamages(bool refresh)
    {
        if (refresh) { refreshBuildingsDamage(); }
        // The same list object is cleared and refilled on each call, so a list returned earlier
        // changes too; its entries are the shared objects in healthOfBuildings.
        goldMineDamages.Clear();
        for (int i = 0; i < healthOfBuildings.Count; i++)
        {
            if (healthOfBuildings[i].buildingType == BuildingHandler.BuildingTypes.goldMine)
            {
                goldMineDamages.Add(healthOfBuildings[i]);
            }
        }

        return goldMineDamages;
    }


    public List<BuildingHealthManager> getOilDrillsDamages(bool refresh)
    {
        if (refresh) { refreshBuildingsDamage(); }
        // Same reuse of one list as getGoldMineDamages, filtered to oil drills.
        oilDrillsDamages.Clear();
        for (int i = 0; i < healthOfBuildings.Count; i++)
        {
            if (healthOfBuildings[i].buildingType == BuildingHandler.BuildingTypes.oilDrill)
            {
                oilDrillsDamages.Add(healthOfBuildings[i]);
            }
        }

        return oilDrillsDamages;
    }

    public void showEndDialog(int rating, int gold, int bonusGold, int league)
    {

       

    }

    /// <summary>
    /// When victoryNLoos is false, a win dialog with fixed 3 stars, no loot and 100 percent is
    /// shown once, guarded by tut. When true, a positive totalStarsInBattle gives the win dialog
    /// with the passed values, and zero gives the defeat dialog.
    /// </summary>
    public void callEndBattleDialog(bool victoryNLoos, int goldLoots, int oilLoots, int cupsEarned, int goldLeague, int oilLeague, int leagueId, int percent, bool chest, bool tutorial = false)
    {
        GameManager.Instance.HideAttackUI();
        if (!victoryNLoos)
        {
            if (!tut)
            {
                tut = true;
                GameObject m = Instantiate(winDialog, Vector3.zero, Quaternion.identity) as GameObject;
                m.SetActive(true);
                int pikIndex = RewardManager.Instance.leagueToSpriteId(leagueId);
                m.GetComponent<WinDialogHandler>().showWinDialog(3, 0, 0, 0, 0, 0, 0, 100, false, 4, tutorial);

                m.GetComponent<positionHandler>().x = 0.5f;
                m.GetComponent<positionHandler>().y = 0.5f;
            }

            return;
        }
        else
        {

            if (totalStarsInBattle > 0)
            {
                // Counts shown win dialogs under the "comment" key, starting from 0 when the key
                // is absent.
                PlayerPrefs.SetInt("comment", PlayerPrefs.GetInt("comment", 0)+1);
                GameObject m = Instantiate(winDialog, Vector3.zero, Quaternion.identity) as GameObject;
                m.SetActive(true);
                m.GetComponent<WinDialogHandler>().showWinDialog(totalStarsInBattle, goldLoots, oilLoots, cupsEarned,
                     goldLeague, oilLeague, leagueId, percent, chest, 4, tutorial);
                m.GetComponent<positionHandler>().x = 0.5f;
                m.GetComponent<positionHandler>().y = 0.6f;
            }
            else
            {
                GameObject m = Instantiate(defeatDialog, Vector3.zero, Quaternion.identity) as GameObject;
                m.SetActive(true);
                m.GetComponent<DefeatDialogHandler>().showDefeatDialog(0, goldLoots, oilLoots, cupsEarned, percent, 4);
                m.GetComponent<positionHandler>().x = 0.5f;
                m.GetComponent<positionHandler>().y = 0.6f;
            }

        }

    }
    


    /// <summary>
    /// Storage part uses integer division after scaling: 10000 available at 70% damage gives 7000.
    /// A mine with loot 500, max health 400 and health 100 adds (int)(500 * 0.75) = 375, for a
    /// total of 7375.
    /// </summary>
    public int goldLootCalculator()
    {
        int d = getTotalGoldStorageDamage(false);
        d = (goldStorageLootAvailable * d) / 100;

        List<BuildingHealthManager> goldMineHealth = getGoldMineDamages(true);
        int gmd = 0;
        for (int j = 0; j < goldMineHealth.Count; j++)
        {
            // Every goldMines entry whose id matches adds its share, so a repeated id is counted
            // once per entry, and a mine with no entry adds nothing.
            for (int i = 0; i < goldMines.Count; i++)
            {
                if (goldMines[i].Item1 == goldMineHealth[j].buildingId)
                {
                    gmd += (int)(goldMines[i].Item2 * (((float)(goldMineHealth[j].maxHealth - goldMineHealth[j].health) / (float)goldMineHealth[j].maxHealth)));
                }
            }
        }

        int total = d + gmd;

        return total;
    }

    /// <summary>
    /// Same calculation as goldLootCalculator, using oil storage damage, oilStorageLootAvailable
    /// and the oilDrills pairs.
    /// </summary>
    public int oilLootCalculator()
    {
        int d = getTotalOilStorageDamage(false);
        d = (oilStorageLootAvailable * d) / 100;

        List<BuildingHealthManager> OilDrillsHealth = getOilDrillsDamages(true);
        int gmd = 0;
        for (int j = 0; j < OilDrillsHealth.Count; j++)
        {
            for (int i = 0; i < oilDrills.Count; i++)
            {
                if (oilDrills[i].Item1 == OilDrillsHealth[j].buildingId)
                {
                    gmd += (int)(oilDrills[i].Item2 * (((float)(OilDrillsHealth[j].maxHealth - OilDrillsHealth[j].health) / (float)OilDrillsHealth[j].maxHealth)));
                }
            }
        }

        int total = d + gmd;
        return total;
    }

    /// <summary>
    /// Coroutine: after 0.1 seconds it creates the league-up dialog, places and scales it, and
    /// passes the names of thisLeague and nextLeague from leagueNames when the language is RTL,
    /// otherwise from leagueNamesEN.
    /// </summary>
    public IEnumerator showLeagueUpDialog()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject league = Instantiate(leagueUpDialog, Vector3.zero, Quaternion.identity) as GameObject;
        league.GetComponent<positionHandler>().x = 0.66f; league.GetComponent<positionHandler>().y = 0.45f; league.GetComponent<positionHandler>().z = 65f;
        league.transform.localScale = 10 * Vector3.one;
        league.GetComponent<LeagueUpgradeDialogHandler>().showLeagueUpgradeDialog(LanguageManager.Instance.IsRTL() ? GameManager.Instance.sd.leagueNames[thisLeague] : GameManager.Instance.sd.leagueNamesEN[thisLeague],
            LanguageManager.Instance.IsRTL() ? GameManager.Instance.sd.leagueNames[nextLeague] : GameManager.Instance.sd.leagueNamesEN[nextLeague], thisLeague, nextLeague);
    }

    /// <summary>
    /// One entry of the health snapshot; damagePercent returns 100 minus the remaining health
    /// percentage, truncated, so 30 health of 120 gives 75.
    /// </summary>
    public class BuildingHealthManager
    {

        public int health;
        public int maxHealth;
        public int buildingId;
        public BuildingHandler.BuildingTypes buildingType;
       
        public int damagePercent() { return 100 - (int)(((float)health / (float)maxHealth) * 100); } 
    }
}
