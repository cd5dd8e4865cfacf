/*
 * Holds the game's static definitions (weapons, materials, buildings, blocks, avatars, VIP levels,
 * quests and rewards) as one long-lived component and answers price, time, level and name lookups
 * from them. PreInitiationTime is the entry point. It may reset the stored version numbers and
 * copy bundled text resources into PlayerPrefs, then calls InitiationTime. InitiationTime reads
 * each JSON string back from PlayerPrefs, converts it with LitJson into the public lists and
 * dictionaries, and passes the league rewards to GameManager. The lookup methods read those
 * collections, so they are only usable after InitiationTime has finished.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using LitJson;



/// <summary>
/// Loads static game definitions, then manages them
/// </summary>
public class PatchManager : MonoBehaviour
{

    /// <summary>
    /// Backing field for the singleton; Awake sets it for the first component and the Instance
    /// getter fills it lazily if Awake has not run yet.
    /// </summary>
    private static PatchManager instance = null;

    private String fileName;


    /// <summary>
    /// Outer index is a WeaponManager.WeaponType cast to int and inner index is a level, so rows
    /// must be grouped in the same order as that enum.
    /// </summary>
    public List<List<WeaponSD>> weaponSDs;
    /// <summary>
    /// Keyed by weapon name plus level; a second row with the same pair makes Dictionary.Add throw
    /// during loading.
    /// </summary>
    public Dictionary<Tuple<string, int>, WeaponPhysicalSD> weaponPhysicalSDs;
    /// <summary>
    /// Five inner lists in the fixed order wood, stone, steel, diamond, red diamond, indexed by
    /// getMaterialUpdatePrice's index argument.
    /// </summary>
    public List<List<MaterialSD>> materialSDs;
    public List<townHallSD> townHallSDs;
    public List<barracksSD> barracksSDs;
    public List<oilBarracksSD> oilbarracksSDs;
    public List<goldMineSD> goldMineSDs;
    public List<goldStorageSD> GoldStorageSDs;
    public List<oilDrillSD> OilDrillSDs;
    public List<oilStorageSD> OilStorageSDs;
    public List<labSD> labSDs;
    public List<armorySD> armorySDs;
    public List<leagueSD> leagueSDs;
    public List<inventorySD> inventorySDs;
    /// <summary>
    /// Keyed by reward name; the daily, league and string-based reward conversions all resolve
    /// names through this map, so it must be filled first.
    /// </summary>
    public Dictionary<string, RewardSD> RewardSDs;
    /// <summary>
    /// One entry per daily login row, with index taken from the row's day value.
    /// </summary>
    public List<RewardManager.Reward> DailyRewardSds;
    public List<RewardManager.Reward> vasDailyRewardSds;
    /// <summary>
    /// One inner list per league level, in ascending leagueLevel order, each holding that level's
    /// rank bands.
    /// </summary>
    public List<List<RewardManager.LeagueReward>> LeagueRewardSds;
    /// <summary>
    /// Maps a weapon type to the barracks or oil barracks level at which it first becomes
    /// available, built while the barracks rows are parsed.
    /// </summary>
    public Dictionary<WeaponManager.WeaponType, int> firstAvailablerBarracks;
    public List<BlockStaticData> blockSDs;
    public List<BlockPhysicStaticData> blockPhysicalSDs;

    public List<AvatarStaticData> avatarSDs;

    public List<VIPStaticData> vipSDs;

    public List<QuestStaticData> questSDs;

    
    /// <summary>
    /// Protected so callers cannot create the manager with new; the instance comes from the
    /// component on the scene object.
    /// </summary>
    protected PatchManager(){}

 


    /// <summary>
    /// Gets The singleton PatchManager instance.
    /// </summary>
    public static PatchManager Instance
    {
        get
        {
            // Falls back to searching the scene for the object named GameManager, so the component
            // must be attached there; if that object is absent, Find returns null and the
            // GetComponent call throws.
            return instance ?? (instance = GameObject.Find("GameManager").GetComponent<PatchManager>());
        }
    }

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later duplicate's whole
    /// GameObject, so only one manager's data survives.
    /// </summary>
    void Awake() {
    
        if (instance == null) {
        //if not, set instance to this
             DontDestroyOnLoad(gameObject);
             instance = this;
   }
        else if (instance != this)
         {
             //Destroy this gameObject. Enforces our singleton pattern so there can only be one instance.
             
             Destroy(gameObject);
         }
    }


    /// <summary>
    /// Writes the content under the given key and flushes PlayerPrefs at once; the version argument
    /// is not read here.
    /// </summary>
    public static void savePatchFile(int version, String fileContent, String fileName)
    {
        PlayerPrefs.SetString(fileName, fileContent);
        PlayerPrefs.Save();
    }

    #region versions

    /// <summary>
    /// Each version getter returns -1 when its key has never been stored, and -1 is the value
    /// PreInitiationTime treats as needing the bundled data.
    /// </summary>
    public static int getBuildingVer()
    {
        return PlayerPrefs.GetInt("BuildingVer", -1);
    }
    public static int getBlockVer()
    {
        return PlayerPrefs.GetInt("BlockVer", -1);
    }
    /// <summary>
    /// Each setter saves PlayerPrefs immediately, so a crash right after still keeps the new
    /// version.
    /// </summary>
    public static void setBlockVer(int i)
    {
        PlayerPrefs.SetInt("BlockVer", i);
        PlayerPrefs.Save();
    }
    public static int getWeaponVer()
    {
        return PlayerPrefs.GetInt("WeaponVer", -1);
    }
    public static int getMaterialVer()
    {
        return PlayerPrefs.GetInt("MaterialVer", -1);
    }
    public static int getQuestVer()
    {
        return PlayerPrefs.GetInt("QuestVer", -1);
    }
    public static int getVIPVer()
    {
        return PlayerPrefs.GetInt("VIPVer", -1);
    }
    public static int getAvatarVer()
    {
        return PlayerPrefs.GetInt("AvatarVer", -1);
    }
    public static int getRewardVer()
    {
        return PlayerPrefs.GetInt("RewardVer", -1);
    }
    public static int getLeagueVer()
    {
        return PlayerPrefs.GetInt("LeagueVer", -1);
    }

    public static void setBuildingVer(int i)
    {
        PlayerPrefs.SetInt("BuildingVer", i);
        PlayerPrefs.Save();
    }
    public static void setWeaponVer(int i)
    {
        PlayerPrefs.SetInt("WeaponVer", i);
        PlayerPrefs.Save();
    }
    public static void setMaterialVer(int i)
    {
        PlayerPrefs.SetInt("MaterialVer", i);
        PlayerPrefs.Save();
    }
    public static void setVIPVer(int i)
    {
        PlayerPrefs.SetInt("VIPVer", i);
        PlayerPrefs.Save();
    }
    public static void setQuestVer(int i)
    {
        PlayerPrefs.SetInt("QuestVer", i);
        PlayerPrefs.Save();
    }
    public static void setAvatarVer(int i)
    {
        PlayerPrefs.SetInt("AvatarVer", i);
        PlayerPrefs.Save();
    }
    public static void setLeagueVer(int i)
    {
        PlayerPrefs.SetInt("LeagueVer", i);
        PlayerPrefs.Save();
    }
    public static void setRewardVer(int i)
    {
        PlayerPrefs.SetInt("RewardVer", i);
        PlayerPrefs.Save();
    }

    #endregion

    #region getSDs

    /// <summary>
    /// Each getter parses the stored string afresh on every call and returns a new JsonData tree;
    /// nothing is cached.
    /// </summary>
    public JsonData getWeaponSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("weaponPatch"));
    }
    public JsonData getBuildingSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("buildingPatch"));
    }
    public JsonData getMaterialSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("materialPatch"));
    }
    public JsonData getLeagueSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("leaguePatch"));
    }
    public JsonData getAvatarSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("avatarPatch"));
    }
    public JsonData getVIPSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("vipPatch"));
    }
    public JsonData getQuestSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("questPatch"));
    }
    public JsonData getBlockSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("blockPatch"));
    }
    public JsonData getRewardSDJson()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("rewardPatch"));
    }
    #endregion

    /// <summary>
    /// Must run before any lookup method, because it ends by calling InitiationTime, which fills
    /// every collection.
    /// </summary>
    public void PreInitiationTime()
    {
        // The flag defaults to 1 when absent, so on a fresh install this block runs once, clears
        // the flag and marks all nine categories as version -1.
        if (PlayerPrefs.GetInt("newUpdate7", 1) == 1)
        {
            PlayerPrefs.SetInt("newUpdate7", 0);
  
            // The flag is saved before the versions are reset, so the reset is not repeated on the
            // next launch even if it is interrupted partway.
            PlayerPrefs.Save();
            setRewardVer(-1);
            setBuildingVer(-1);
            setMaterialVer(-1);
            setLeagueVer(-1);
            setWeaponVer(-1);
            setBlockVer(-1);
            setAvatarVer(-1);
            setVIPVer(-1);
            setQuestVer(-1);
        }
        // Only the building version decides whether all nine bundled resources are copied in. This
        // block stores no version, so it repeats on each call until a building version other than
        // -1 is set.
        if (getBuildingVer() == -1)
        {
            // Resources.Load returns null for a missing asset, and the as cast then leaves text
            // null, so every one of these nine resources must exist.
            TextAsset text = Resources.Load("building") as TextAsset;
            string t = text.ToString();

            text = Resources.Load("weapon") as TextAsset;
            string w = text.ToString();
            
            text = Resources.Load("mat") as TextAsset;
            string m = text.ToString();
           
            text = Resources.Load("reward") as TextAsset;
            string r = text.ToString();
            
            text = Resources.Load("league") as TextAsset;
            string l = text.ToString();
           
            text = Resources.Load("block") as TextAsset;
            string b = text.ToString();
            
            text = Resources.Load("avatar") as TextAsset;
            string a= text.ToString();
            
            text = Resources.Load("vip") as TextAsset;
            string v = text.ToString();
           
            text = Resources.Load("quest") as TextAsset;
            string q = text.ToString();

            // Keys written here match exactly the keys the getSDs getters read, so renaming one
            // side breaks loading.
            savePatchFile(1, v, "vipPatch");
    
            savePatchFile(1, q, "questPatch");
   
            savePatchFile(1, a, "avatarPatch");
   
            savePatchFile(1, t, "buildingPatch");
            savePatchFile(1, w, "weaponPatch");
            savePatchFile(1, m, "materialPatch");
    
            savePatchFile(1, r, "rewardPatch");
            savePatchFile(1, l, "leaguePatch");

            savePatchFile(1, b, "blockPatch");
        }
       


        // Parsing always runs, whether the data came from the bundled resources just now or from
        // content stored earlier.
        InitiationTime();
        

        


    }

    /// <summary>
    /// Rebuilds every collection from the strings in PlayerPrefs, replacing any earlier instances.
    /// The reward section must come before daily and league rewards, and barracks before oil
    /// barracks, because later sections read what earlier ones built.
    /// </summary>
    public void InitiationTime()
    {
        
        questSDs = new List<QuestStaticData>();
        JsonData questSDJson = getQuestSDJson();
        JsonData quests = questSDJson["quests"];
        for (int i = 0; i < quests.Count; i++)
        {
            // Each JsonData node is written back to text and read again as the typed class, which
            // is how LitJson maps a sub-tree onto a specific type.
            QuestStaticData qsd = JsonMapper.ToObject<QuestStaticData>(JsonMapper.ToJson(quests[i]));
            questSDs.Add(qsd);

            
        }


        vipSDs = new List<VIPStaticData>();
        JsonData vipSDJson = getVIPSDJson();
        JsonData vipDatas = vipSDJson["vipStaticDatas"];
        for (int i = 0; i < vipDatas.Count; i++)
        {
            VIPStaticData vsd = JsonMapper.ToObject<VIPStaticData>(JsonMapper.ToJson(vipDatas[i]));
            this.vipSDs.Add(vsd);

           
        }


        avatarSDs = new List<AvatarStaticData>();
        JsonData avatarSDJson = getAvatarSDJson();
        JsonData avatarSD = avatarSDJson["avatarSD"];
        for (int i = 0; i < avatarSD.Count; i++)
        {
            AvatarStaticData avsd = JsonMapper.ToObject<AvatarStaticData>(JsonMapper.ToJson(avatarSD[i]));
            avatarSDs.Add(avsd);

        }

        // Both block lists come from the same JSON document, under two different arrays.
        blockSDs = new List<BlockStaticData>();
        blockPhysicalSDs = new List<BlockPhysicStaticData>();
        JsonData blockSDJson = getBlockSDJson();
        JsonData blSD = blockSDJson["blockStaticData"];
        for (int i = 0; i < blSD.Count; i++)
        {
            BlockStaticData bsd = JsonMapper.ToObject<BlockStaticData>(JsonMapper.ToJson(blSD[i]));
            blockSDs.Add(bsd);

        }
        JsonData pblSD = blockSDJson["blockPhysicStaticData"];
        for (int i = 0; i < pblSD.Count; i++)
        {
            BlockPhysicStaticData bsd = JsonMapper.ToObject<BlockPhysicStaticData>(JsonMapper.ToJson(pblSD[i]));
            blockPhysicalSDs.Add(bsd);

        }
        leagueSDs = new List<leagueSD>();
        JsonData leagueSDJson = getLeagueSDJson();
        JsonData lsd = leagueSDJson["leagueStaticData"];
        for (int i = 0; i < lsd.Count; i++)
        {
            leagueSD bsd = JsonMapper.ToObject<leagueSD>(JsonMapper.ToJson(lsd[i]));
            leagueSDs.Add(bsd);

        }
        // Reward definitions are keyed by name, so a repeated name makes Add throw and stops the
        // load.
        RewardSDs = new Dictionary<string, RewardSD>();

        JsonData rewardSDJson = getRewardSDJson();
        JsonData rewardsSD = rewardSDJson["rewards"];
        for (int i = 0; i < rewardsSD.Count; i++)
        {
            RewardSD rsd = JsonMapper.ToObject<RewardSD>(JsonMapper.ToJson(rewardsSD[i]));
            RewardSDs.Add(rsd.name, rsd);

        }
        DailyRewardSds = new List<RewardManager.Reward>();

        JsonData daily = rewardSDJson["dailyLoginRewards"];
        for (int i = 0; i < daily.Count; i++)
        {
            // The name field holds a JSON array encoded as a string. It is parsed again and only
            // its first element is used as the reward key. A key missing from RewardSDs throws
            // KeyNotFoundException.
            JsonData s=JsonMapper.ToObject((String)daily[i]["name"]);

            RewardSD rsd = RewardSDs[(String)s[0]];
            // The conversion sets rType and value; the display type and the day index are filled
            // in here from the row and the definition.
            RewardManager.Reward temp = PatchManager.convertRewardFromServerTypeToClient(rsd);
            temp.index = (int)daily[i]["day"];
            temp.tType = (RewardManager.Type)rsd.type;

            DailyRewardSds.Add(temp);
        }
        LeagueRewardSds = new List<List<RewardManager.LeagueReward>>();
        // Rows must arrive sorted by leagueLevel. A new inner list is opened and appended only
        // when a row's level rises above the last one seen. For example, with levels 2, 2, 3 and
        // the counter starting at 1, the rows form two lists, one holding two entries and one
        // holding one.
        List<RewardManager.LeagueReward> currentOneLevel = new List<RewardManager.LeagueReward>();
        int currLevel = 1; ;


        JsonData leagueReward = rewardSDJson["weekLeagueRewards"];
        for (int i = 0; i < leagueReward.Count; i++)
        {
            RewardManager.LeagueReward temp = new RewardManager.LeagueReward();

            int startRank = (int)leagueReward[i]["leagueLevel"];
            if (startRank > currLevel)
            {
                currentOneLevel = new List<RewardManager.LeagueReward>();
                LeagueRewardSds.Add(currentOneLevel);
                currLevel = startRank;
            }

            int startRank1 = (int)leagueReward[i]["startRank"];
            int endRank = (int)leagueReward[i]["endRank"];
            
            int id=(int)leagueReward[i]["id"];
            // rewardName is itself a JSON array in string form, so each element is one reward key
            // to look up.
            JsonData rewardsList = JsonMapper.ToObject((String)leagueReward[i]["rewardName"]);
            for (int j = 0; j < rewardsList.Count; j++)
            {
                try
                {
                    RewardSD rsd = RewardSDs[(String)rewardsList[j]];
                    RewardManager.Reward rewardTemp = PatchManager.convertRewardFromServerTypeToClient(rsd);
                    rewardTemp.tType = (RewardManager.Type)rsd.type;
                    temp.ListOfRewards.Add(rewardTemp);
                }catch(Exception)
                {
                    Debug.Log("Debug : "+ (String)rewardsList[j] + " id : "+ id);
                    RewardSD rsd = RewardSDs["tkt_t_5d"];
                    RewardManager.Reward rewardTemp = PatchManager.convertRewardFromServerTypeToClient(rsd);
                    rewardTemp.tType = (RewardManager.Type)rsd.type;
                    temp.ListOfRewards.Add(rewardTemp);
                    throw;
                }
            }



            // Every rank band keeps its league level and its inclusive start and end ranks, taken
            // straight from the row.
            temp.leagueLevel = startRank;
            temp.startRank = startRank1;

            temp.endRank = endRank;
            currentOneLevel.Add(temp);
        }
        // Hands the finished league reward lists to GameManager, so GameManager.Instance must
        // already exist at this point.
        GameManager.Instance.setLeagueRewards(LeagueRewardSds);
        weaponSDs = new List<List<WeaponSD>>();
        weaponPhysicalSDs = new Dictionary<Tuple<string, int>, WeaponPhysicalSD>();

        JsonData weaponSDJson = getWeaponSDJson();
        JsonData weaponsSD = weaponSDJson["weaponSD"];
        JsonData weaponsPSD = weaponSDJson["weaponPSD"];

        // The starting name only has to differ from the first row's name so that the first row
        // opens a new group. After that, each change of name between consecutive rows starts the
        // next weapon's list.
        string currName = "RICKY";
        List<WeaponSD> currWSDList = new List<WeaponSD>();
        for (int i = 0; i < weaponsSD.Count; i++)
        {
            WeaponSD w = JsonMapper.ToObject<WeaponSD>(JsonMapper.ToJson(weaponsSD[i]));

            if (w.name != currName)
            {
                currName = w.name;
                currWSDList = new List<WeaponSD>();
                weaponSDs.Add(currWSDList);
                currWSDList.Add(w);
            }
            currWSDList.Add(w);

        }

        // LitJson has no built-in float handling. These global registrations write floats as
        // doubles and read doubles into float fields, and they apply to every later JsonMapper
        // call, including the next time this method runs.
        JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(System.Convert.ToDouble(obj)));
        JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
        
        for (int i = 0; i < weaponsPSD.Count; i++)
        {
            WeaponPhysicalSD w = JsonMapper.ToObject<WeaponPhysicalSD>(JsonMapper.ToJson(weaponsPSD[i]));
            // The composite key lets lookups go straight to one weapon's stats at one level.
            Tuple<string, int> tuple = new Tuple<string, int>(w.name, w.level);
            this.weaponPhysicalSDs.Add(tuple, w);

        }
        materialSDs = new List<List<MaterialSD>>();

        JsonData materialSDJson = getMaterialSDJson();
        JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(System.Convert.ToDouble(obj)));
        JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);

        // The five material arrays are read in a fixed order, and that order gives the outer index
        // of materialSDs: wood 0, stone 1, steel 2, diamond 3, red diamond 4.
        JsonData mine = materialSDJson["woodSD"];
        List<MaterialSD> currMSDList = new List<MaterialSD>();
        for (int i = 0; i < mine.Count; i++)
        {
            MaterialSD w = JsonMapper.ToObject<MaterialSD>(JsonMapper.ToJson(mine[i]));
         
            currMSDList.Add(w);

        }
        materialSDs.Add(currMSDList);



        mine = materialSDJson["stoneSD"];
        currMSDList = new List<MaterialSD>();
        for (int i = 0; i < mine.Count; i++)
        {
            MaterialSD w = JsonMapper.ToObject<MaterialSD>(JsonMapper.ToJson(mine[i]));

            currMSDList.Add(w);

        }
        materialSDs.Add(currMSDList);

        mine = materialSDJson["steelSD"];
        currMSDList = new List<MaterialSD>();
        for (int i = 0; i < mine.Count; i++)
        {
            MaterialSD w = JsonMapper.ToObject<MaterialSD>(JsonMapper.ToJson(mine[i]));

            currMSDList.Add(w);

        }
        materialSDs.Add(currMSDList);

        mine = materialSDJson["diamondSD"];
        currMSDList = new List<MaterialSD>();
        for (int i = 0; i < mine.Count; i++)
        {
            MaterialSD w = JsonMapper.ToObject<MaterialSD>(JsonMapper.ToJson(mine[i]));

            currMSDList.Add(w);

        }
        materialSDs.Add(currMSDList);

        mine = materialSDJson["redDiamondSD"];
        currMSDList = new List<MaterialSD>();
        for (int i = 0; i < mine.Count; i++)
        {
            MaterialSD w = JsonMapper.ToObject<MaterialSD>(JsonMapper.ToJson(mine[i]));

            currMSDList.Add(w);

        }
        materialSDs.Add(currMSDList);

        // Each building list is indexed by level position in its array, which the price and time
        // lookups below rely on when they use level + 1.
        JsonData buildingSDJson = getBuildingSDJson();
        JsonData townHallSDJson = buildingSDJson["townHallSD"];
        townHallSDs = new List<townHallSD>();
        for (int i = 0; i < townHallSDJson.Count; i++)
        {
            townHallSD w = JsonMapper.ToObject<townHallSD>(JsonMapper.ToJson(townHallSDJson[i]));

            townHallSDs.Add(w);

        }
        JsonData goldMineSDJson = buildingSDJson["goldMineSD"];
         goldMineSDs = new List<goldMineSD>();
        for (int i = 0; i < goldMineSDJson.Count; i++)
        {
            goldMineSD w = JsonMapper.ToObject<goldMineSD>(JsonMapper.ToJson(goldMineSDJson[i]));

            goldMineSDs.Add(w);

        }
        JsonData goldStorageSDJson = buildingSDJson["goldStorageSD"];
        GoldStorageSDs = new List<goldStorageSD>();
        for (int i = 0; i < goldStorageSDJson.Count; i++)
        {
            goldStorageSD w = JsonMapper.ToObject<goldStorageSD>(JsonMapper.ToJson(goldStorageSDJson[i]));

            GoldStorageSDs.Add(w);

        }
        JsonData oilStorageSDJson = buildingSDJson["oilStorageSD"];
        OilStorageSDs = new List<oilStorageSD>();
        for (int i = 0; i < oilStorageSDJson.Count; i++)
        {
            oilStorageSD w = JsonMapper.ToObject<oilStorageSD>(JsonMapper.ToJson(oilStorageSDJson[i]));

            OilStorageSDs.Add(w);

        }
        JsonData oilDrillSDJson = buildingSDJson["oilDrillsSD"];
        OilDrillSDs = new List<oilDrillSD>();
        for (int i = 0; i < oilDrillSDJson.Count; i++)
        {
            oilDrillSD w = JsonMapper.ToObject<oilDrillSD>(JsonMapper.ToJson(oilDrillSDJson[i]));

            OilDrillSDs.Add(w);

        }
        JsonData barracksSDJson = buildingSDJson["barracksSD"];
        barracksSDs = new List<barracksSD>();
        firstAvailablerBarracks = new Dictionary<WeaponManager.WeaponType, int>();
        // Row 0 adds nothing to the map. Each later row maps the weapon at lastAvailableWeapon,
        // and the one before it if that is not yet present, to the row's level. For example, a row
        // with level 2 and lastAvailableWeapon 5 maps server types 5 and 4 to level 2.
        for (int i = 0; i < barracksSDJson.Count; i++)
        {
            barracksSD w = JsonMapper.ToObject<barracksSD>(JsonMapper.ToJson(barracksSDJson[i]));
            if (i != 0)
            {

                
                // Dictionary.Add throws on a repeated key, so the lastAvailableWeapon of every
                // barracks row after the first, and of the oil barracks rows, must map to a type
                // not already added.
                firstAvailablerBarracks.Add(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon), w.level);
                if (!firstAvailablerBarracks.ContainsKey(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon - 1)))
                {
                    firstAvailablerBarracks.Add(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon - 1), w.level);
                }
            }
            // From the fourth row onward, the weapon two steps back is also filled in when still
            // absent.
            if ((i > 2) && !firstAvailablerBarracks.ContainsKey(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon - 2)))
            {
                firstAvailablerBarracks.Add(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon - 2), w.level);
            }
            
            barracksSDs.Add(w);

        }
        JsonData oilBarracksSDJson = buildingSDJson["oilBarracksSD"];
        oilbarracksSDs = new List<oilBarracksSD>();
        for (int i = 0; i < oilBarracksSDJson.Count; i++)
        {
            oilBarracksSD w = JsonMapper.ToObject<oilBarracksSD>(JsonMapper.ToJson(oilBarracksSDJson[i]));
            if (i != 0)
            {
                // Oil barracks rows write into the same map as the normal barracks, so their
                // weapon types must not collide with those already added above.
                firstAvailablerBarracks.Add(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon), w.level);
                if (!firstAvailablerBarracks.ContainsKey(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon - 1)))
                {
                    firstAvailablerBarracks.Add(WeaponManager.getWeaponTypeByServerType(w.lastAvailableWeapon - 1), w.level);
                }
            }
         
            
            oilbarracksSDs.Add(w);

        }
        JsonData armorySDJson = buildingSDJson["armorySD"];
        armorySDs = new List<armorySD>();
        for (int i = 0; i < armorySDJson.Count; i++)
        {
            armorySD w = JsonMapper.ToObject<armorySD>(JsonMapper.ToJson(armorySDJson[i]));

            armorySDs.Add(w);

        }

        JsonData labSDJson = buildingSDJson["labSD"];
        labSDs = new List<labSD>();
        for (int i = 0; i < labSDJson.Count; i++)
        {
            labSD w = JsonMapper.ToObject<labSD>(JsonMapper.ToJson(labSDJson[i]));

            labSDs.Add(w);

        }
        JsonData inventorySDJson = buildingSDJson["inventorySD"];
        inventorySDs = new List<inventorySD>();
        for (int i = 0; i < inventorySDJson.Count; i++)
        {
            inventorySD w = JsonMapper.ToObject<inventorySD>(JsonMapper.ToJson(inventorySDJson[i]));

            inventorySDs.Add(w);

        }
    }

    /// <summary>
    /// The fields are checked in a fixed order, and each positive one overwrites the type and value
    /// set before it. Later checks therefore win, with weapon highest and gem lowest. For example,
    /// gold 100 with xp 50 yields rewardXP with value 50. If no field matches, rType and value keep
    /// their defaults.
    /// </summary>
    public static RewardManager.Reward convertRewardFromServerTypeToClient(RewardSD findedReward)
    {
        RewardManager.Reward returnReward = new RewardManager.Reward();
        if (findedReward.gemReward > 0)
        {
            returnReward.rType = RewardManager.RewardType.rewardGem;

            returnReward.value = findedReward.gemReward;
        }
        if (findedReward.goldReward > 0)
        {
            returnReward.rType = RewardManager.RewardType.ticketGold;
            returnReward.value = findedReward.goldReward;
        }
        if (findedReward.xpReward > 0)
        {
            returnReward.rType = RewardManager.RewardType.rewardXP;
            returnReward.value = findedReward.xpReward;
        }
        if (findedReward.oilReward > 0)
        {
            returnReward.rType = RewardManager.RewardType.ticketOil;
            returnReward.value = findedReward.oilReward;
        }
        if (findedReward.time > 0)
        {
            returnReward.rType = RewardManager.RewardType.ticketTime;
            returnReward.value = findedReward.time;
        }
        if (findedReward.boostTime > 0)
        {
            returnReward.rType = RewardManager.RewardType.ticketBoost;
            returnReward.value = findedReward.boostTime;
        }
        if (findedReward.weaponReward != null)
        {
            returnReward.rType = RewardManager.RewardType.rewardWeapon;
            // For weapon rewards the value is the weapon type's enum number, not an amount.
            returnReward.value = (int)WeaponManager.getWeaponTypeByName(findedReward.weaponReward);
        }
        // Every converted reward starts marked as past; callers that need another state set it
        // themselves.
        returnReward.available = RewardManager.RewardIndex.past;
        return returnReward;
    }

    /// <summary>
    /// These maximum levels are fixed numbers, separate from the lengths of the loaded lists; a
    /// type not listed returns 0.
    /// </summary>
    public int lastBuildingLevelByType(BuildingHandler.BuildingTypes type)
    {
        switch (type)
        {
            case BuildingHandler.BuildingTypes.armory:
                return 10;
            case BuildingHandler.BuildingTypes.barracks:
                return 8;
            case BuildingHandler.BuildingTypes.inventory:
                return 10;
            case BuildingHandler.BuildingTypes.lab:
                return 8;
            case BuildingHandler.BuildingTypes.oilDrill:
                return 12;
            case BuildingHandler.BuildingTypes.goldMine:
                return 12;
            case BuildingHandler.BuildingTypes.oilStorage:
                return 10;
            case BuildingHandler.BuildingTypes.oilBarracks:
                return 8;
            case BuildingHandler.BuildingTypes.goldStorage:
                return 10;
            case BuildingHandler.BuildingTypes.townHall:
                return 10;
            default:
                return 0;
        }
        
    }
    /// <summary>
    /// The price is read from the row after the given level, meaning the cost to reach the next
    /// level. For example, barracks at level 3 reads barracksSDs[4]. A level whose next row does
    /// not exist throws ArgumentOutOfRangeException. The armory reads buildGoldCost, while every
    /// other type reads buildCost.
    /// </summary>
    public int getBuildingupdatePrice(BuildingHandler.BuildingTypes type, int level)
    {
        switch (type)
        {
            case BuildingHandler.BuildingTypes.armory:
                // The armory row keeps its upgrade price in buildGoldCost instead of buildCost.
                return this.armorySDs[level + 1].buildGoldCost;
            case BuildingHandler.BuildingTypes.barracks:
                return this.barracksSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.inventory:
                return this.inventorySDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.lab:
                return this.labSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.oilDrill:
                return this.OilDrillSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.goldMine:
                return this.goldMineSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.oilStorage:
                return this.OilStorageSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.oilBarracks:
                return this.oilbarracksSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.goldStorage:
                return this.GoldStorageSDs[level + 1].buildCost;
            case BuildingHandler.BuildingTypes.townHall:
                return this.townHallSDs[level + 1].buildCost;
            default:
                return 0;
        }
    }

    public int getWeaponUpdatePrice(WeaponManager.WeaponType type, int level)
    {
        try
        {
            // The weapon type's number selects the weapon group and level + 1 selects the next
            // level's row. If either index is out of range, the type, level and last level are
            // printed and the exception is rethrown.
            return this.weaponSDs[(int)type][level + 1].researchCost;
        }catch(Exception)
        {
            print(type + " *******"  + level);
            print(type + " hal anke " + getWeaponLastLevel(type));

            throw;
        }
    }
    public int getWeaponLastLevel(WeaponManager.WeaponType type)
    {
      
        // The last level is the highest valid index in that weapon's group, so the group must not
        // be empty.
        return this.weaponSDs[(int)type].Count - 1;
    }
    /// <summary>
    /// Maps each building type to a fixed icon index, and any type not listed falls back to 0, the
    /// same index as the town hall.
    /// </summary>
    public int getBuildingIconById(BuildingHandler.BuildingTypes type)
    {
        switch (type)
        {
            case BuildingHandler.BuildingTypes.townHall:
                return 0;
            case BuildingHandler.BuildingTypes.goldMine:
                return 1;
            case BuildingHandler.BuildingTypes.inventory:
                return 2;
            case BuildingHandler.BuildingTypes.oilDrill:
                return 3;
            case BuildingHandler.BuildingTypes.barracks:
                return 4;
            case BuildingHandler.BuildingTypes.goldStorage:
                return 5;
            case BuildingHandler.BuildingTypes.oilBarracks:
                return 6;
            case BuildingHandler.BuildingTypes.oilStorage:
                return 7;
            case BuildingHandler.BuildingTypes.lab:
                return 8;
            case BuildingHandler.BuildingTypes.armory:
                return 9;
            default:
                break;

        }
        return 0;
    }
    /// <summary>
    /// Returns the English name when the current language is English and the alternative-language
    /// name otherwise; unlisted types get a generic building label.
    /// </summary>
    public string getBuildingNameByType(BuildingHandler.BuildingTypes type)
    {
        
        switch (type)
        {
            case BuildingHandler.BuildingTypes.townHall:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English?"Town Hall":"شهرداری";
            case BuildingHandler.BuildingTypes.goldMine:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Gold Mine" : "معدن طلا";
            case BuildingHandler.BuildingTypes.inventory:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Inventory" : "انبار اسلحه";
            case BuildingHandler.BuildingTypes.oilDrill:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Oil Drill" : "چاه نفت";
            case BuildingHandler.BuildingTypes.barracks:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Barracks" : "اسلحه خانه";
            case BuildingHandler.BuildingTypes.goldStorage:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Gold Storage" : "مخزن طلا";
            case BuildingHandler.BuildingTypes.oilBarracks:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Oil Barracks" : "اسلحه خانه آتشين";
            case BuildingHandler.BuildingTypes.oilStorage:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Oil Storage" : "مخزن نفت";
            case BuildingHandler.BuildingTypes.lab:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Labratory" : "آزمايشگاه";
            case BuildingHandler.BuildingTypes.armory:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Armory" : "آهنگری";
       
            default:
                break;
        }
        return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Building" : "ساختمان";
    }
    /// <summary>
    /// Unlisted block types get a generic block label in the same two languages.
    /// </summary>
    public string getBlockNameByType(BlockHandler.BlockType type)
    {

        switch (type)
        {

            case BlockHandler.BlockType.Blue:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Blue Block" : "بلوک آبی";
            case BlockHandler.BlockType.Red:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Red Block" : "بلوک قرمز";
            case BlockHandler.BlockType.Yellow:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Yellow Block" : "بلوک زرد";
            case BlockHandler.BlockType.Green:
                return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Green Block" : "بلوک سبز";
            default:
                break;
        }
        return LanguageManager.Instance.CurrentLanguage == LanguageManager.Language.English ? "Block" : "بلوک";
    }
    /// <summary>
    /// Unlike getBuildingupdatePrice, the current level is read from GameManager's state rather
    /// than passed in. index selects which copy of a building with several instances is meant, and
    /// it is ignored for the armory, inventory, lab and town hall.
    /// </summary>
    public int getBuildingUpdateTime(BuildingHandler.BuildingTypes type, int index)
    {
        switch (type)
        {
            case BuildingHandler.BuildingTypes.armory:
                return this.armorySDs[GameManager.Instance.ArmoryLevel + 1].buildTime;
            case BuildingHandler.BuildingTypes.barracks:
                return this.barracksSDs[GameManager.Instance.BarracksLevel[index] + 1].buildTime;
            case BuildingHandler.BuildingTypes.inventory:
                return this.inventorySDs[GameManager.Instance.inventoryLevel + 1].buildTime;
            case BuildingHandler.BuildingTypes.lab:
                return this.labSDs[GameManager.Instance.LabLevel + 1].buildTime;
            case BuildingHandler.BuildingTypes.oilDrill:
                return this.OilDrillSDs[GameManager.Instance.OilDrillLevels[index] + 1].buildTime;
            case BuildingHandler.BuildingTypes.goldMine:
                return this.goldMineSDs[GameManager.Instance.GoldMineLevels[index] + 1].buildTime;
            case BuildingHandler.BuildingTypes.oilStorage:
                return this.OilStorageSDs[GameManager.Instance.OilStorageLevels[index] + 1].buildTime;
            case BuildingHandler.BuildingTypes.oilBarracks:
                return this.oilbarracksSDs[GameManager.Instance.oilBarracksLevel[index] + 1].buildTime;
            case BuildingHandler.BuildingTypes.goldStorage:
                return this.GoldStorageSDs[GameManager.Instance.GoldStorageLevels[index] + 1].buildTime;
            case BuildingHandler.BuildingTypes.townHall:
                return this.townHallSDs[GameManager.Instance.townHallLevel + 1].buildTime;
            default:
                return 0 ;
        }
    }
    public int getWeaponBuildPriceByType(WeaponManager.WeaponType type, int level)
    {
        // Unlike the upgrade price, this reads the row at the given level itself, not the next
        // one.
        return this.weaponSDs[(int)type][level].buildingCost;
    }
    /// <summary>
    /// index selects the material list in load order, wood 0 through red diamond 4, and level + 1
    /// selects the next level's row.
    /// </summary>
    public int getMaterialUpdatePrice(int index, int level)
    {
        
        return this.materialSDs[index][level + 1].researchCost;
    }

    /// <summary>
    /// Goes through Instance, so InitiationTime must have filled RewardSDs first. A known name is
    /// converted from its definition, while any other string becomes a rewardShared reward that
    /// keeps the string as shardName.
    /// </summary>
    public static RewardManager.Reward convertRewardFromString(string reward)
    {
        RewardManager.Reward returnReward = new RewardManager.Reward();

        if (PatchManager.Instance.RewardSDs.ContainsKey(reward))
        {

            RewardSD findedReward = PatchManager.Instance.RewardSDs[reward];
            return PatchManager.convertRewardFromServerTypeToClient(findedReward);
            
        }
        returnReward.rType = RewardManager.RewardType.rewardShared;
        returnReward.shardName = reward;
        return returnReward;

    }
   
    /// <summary>
    /// An id of 0 is treated as 1. The first avatar with the matching id supplies a name, which is
    /// upper-cased before the sprite lookup. If no avatar has that id, indexing the empty result
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public int getAvatarSpriteId(tk2dSprite sprite, int id)
    {
        if (id == 0)
            id = 1;


        return sprite.GetSpriteIdByName((avatarSDs.Where(t => t.id == id).ToList())[0].name.ToUpper());
    }

}
