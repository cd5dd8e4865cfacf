/*
 * Builds the quest list dialog and steers the player toward the current quest's target. Started
 * takes the quest definitions from PatchManager and the done-quest records from RewardManager,
 * finds the template row, and arrangQuests clones up to six rows for unclaimed quests. setQuestBar
 * styles each row and stores the first row's id in currentQuestId. claimReward then either sends a
 * claim for the quest-chest message matching that id after a 1.5 second delay, or closes dialogs
 * and calls trainerHandler, which runs gotoBuilding (a camera glide plus an arrow) or setArrow (an
 * arrow beside a HUD button). Started must run before claimReward or arrangQuests, because both
 * read the fields it fills.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public class QuestHandler : MonoBehaviour {

    /// <summary>
    /// Hidden template row under "Quest Holder"; every displayed row is a clone of it, parented
    /// beside it.
    /// </summary>
    GameObject questGameObj;
    /// <summary>
    /// Quest definitions in display order; this order decides which quests get rows and which one
    /// becomes current.
    /// </summary>
    List<QuestStaticData> questsList;
    /// <summary>
    /// Server records carrying done and claimed flags, matched to definitions through
    /// questStaticDataId.
    /// </summary>
    List<QuestItem> serverSentQuests;

    /// <summary>
    /// The camera glide most recently started by gotoBuilding, kept so it can be stopped when the
    /// arrow timer ends.
    /// </summary>
    IEnumerator smoothCamera;

    /// <summary>
    /// Id of the first displayed row, set in setQuestBar; claimReward compares its decimal string
    /// with message titles. It stays 0 until a row has been drawn.
    /// </summary>
    public int currentQuestId = 0;
    

    /// <summary>
    /// Persian row texts keyed by a definition's description; setQuestBar indexes it directly, so
    /// in RTL mode a description missing here throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, string> questFADescription = new Dictionary<string, string> { 
       {"quest_gold_mine_up_2","معدن طلا را به سطح ۲ ارتقا دهید"},
       {"quest_townhall_up_2","شهرداری را به سطح ۲ ارتقا دهید"},
       {"quest_oil_drill_build","چاه نفت بسازید"},
       {"quest_oil_storage_build","مخزن نفت بسازید"},
       {"quest_gold_storage_up_2","مخزن طلا را به سطح ۲ ارتقا دهید"},
       {"quest_gold_mine_up_3","معدن طلا را به سطح ۳ ارتقا دهید"},
       {"quest_barracks_up_2","اسلحه سازی را به سطح ۲ ارتقا دهید"},
       {"quest_oil_drill_up_2","چاه نفت را به سطح ۲ ارتقا دهید"},
       {"quest_oil_storage_up_2","مخزن نفت را به سطح ۲ ارتقا دهید"},
       {"quest_3_successful_attacks","۳ بار حمله کنید و پیروز شوید!"},
       {"quest_townhall_up_3","شهرداری را به سطح ۳ ارتقا دهید"},
       {"quest_lab_build","آزمایشگاه بسازید"},
       {"quest_weapon_up_2","یک اسلحه را به سطح ۲ ارتقا دهید"},
       {"quest_oil_barracks_build","اسلحه سازی آتشین بسازید"},
       {"quest_gold_mine_build","دومین معدن طلا را بسازید"},
       {"quest_gold_storage_build","دومین مخزن طلا را بسازید"},
       {"quest_vip_up","سطح VIP را افزایش دهید"},
       {"quest_armory_build","آهنگری بسازید"},
       {"quest_craft_block","اولین بلوک خود را بسازید"}
    };

    /// <summary>
    /// English row texts under the same keys, used when the language is not RTL; a description must
    /// be present in both dictionaries.
    /// </summary>
    public Dictionary<string, string> questENDescription = new Dictionary<string, string> { 
       {"quest_gold_mine_up_2","Upgrade Your Goldmine to Level 2"},
       {"quest_townhall_up_2","Upgrade Your Townhall to Level 2"},
       {"quest_oil_drill_build","Build An Oil Drill"},
       {"quest_oil_storage_build","Build An Oil Storage"},
       {"quest_gold_storage_up_2","Upgrade Your Gold Storage to Level 2"},
       {"quest_gold_mine_up_3","Upgrade Your Goldmine to Level 3"},
       {"quest_barracks_up_2","Upgrade Your Barracks to Level 2"},
       {"quest_oil_drill_up_2","Upgrade Your Oil Drill to Level 2"},
       {"quest_oil_storage_up_2","Upgrade Your Oil Storage to Level 2"},
       {"quest_3_successful_attacks","Attack 3 Times and WIN!"},
       {"quest_townhall_up_3","Upgrade Your Townhall to Level 3"},
       {"quest_lab_build","Build Your Laboratory"},
       {"quest_weapon_up_2","Upgrade a Weapon to Level 2"},
       {"quest_oil_barracks_build","Build Your Oil Barracks"},
       {"quest_gold_mine_build","Build Your Second Goldmine"},
       {"quest_gold_storage_build","Build Your Second Gold Storage"},
       {"quest_vip_up","Level Up Your VIP"},
       {"quest_armory_build","Build Your Armory"},
       {"quest_craft_block","Craft Your First Block"}
    };

    public enum quests {
        gold_mine_up_2,
        townhall_up_2,
        oil_drill_build,
        oil_storage_build,
        gold_storage_up_2,
        gold_mine_up_3,
        barracks_up,
        oil_drill_up_2,
        oil_storage_up_2,
        three_successful_attacks,
        townhall_up_3,
        lab_build,
        weapon_up_2,
        oil_barracks_build,
        gold_mine_build,
        gold_storage_build,
        vip_up,
        armory_build,
        craft_block
    
    }


    /// <summary>
    /// Keyboard shortcuts: m removes the rows, t rebuilds the list, g runs the lab camera guide,
    /// and b shows the VIP arrow.
    /// </summary>
    void Update() {

        if (Input.GetKeyDown("m")) {
            clearQuests();
        }

        if (Input.GetKeyDown("t")) {
            Started();

        }

        if (Input.GetKeyDown("g")) {
            StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.lab));
        }

        if (Input.GetKeyDown("b")) {
            StartCoroutine(setArrow("vip"));
        }
    
    }

    /// <summary>
    /// Can be called again to rebuild the rows from fresh manager data.
    /// </summary>
    public void Started()
    {
        questsList = PatchManager.Instance.questSDs;
        serverSentQuests = RewardManager.Instance.doneQuestsList;
        // If this path no longer matches the hierarchy, Find returns null and reading .gameObject
        // throws.
        questGameObj = transform.Find("QuestDialog/Scrollable/Quest Holder/quest").gameObject;
        arrangQuests();
    }

    /// <summary>
    /// Called from the current row's button. If a quest-chest message exists for the current quest,
    /// it plays the claim effects and sends the claim; otherwise it opens the trainer guide.
    /// </summary>
    public void claimReward()
    {
        message msg = null;
        // Messages match by title, for example currentQuestId 7 matches a message titled "7".
        if(RewardManager.Instance.questChestmsg.Any(t=>t.title == currentQuestId + string.Empty)){
            msg = RewardManager.Instance.questChestmsg.First(t=>t.title == currentQuestId + string.Empty);
        }
        if(msg != null){
            Camera.main.GetComponent<soundHandler>().runEffect("claimQuest");
            // Path lookup by the name "quest(Clone)" returns the first clone, which is the current
            // row because arrangQuests creates it first. Turning off its collider blocks further
            // clicks while the claim is pending.
            transform.Find("QuestDialog/Scrollable/Quest Holder/quest(Clone)/qbtn").GetComponent<BoxCollider>().enabled = false;
            transform.Find("QuestDialog/Scrollable/Quest Holder/quest(Clone)/white_no_glow").gameObject.SetActive(true);
            transform.Find("QuestDialog/Scrollable/Quest Holder/quest(Clone)/glowParticles").GetComponent<ParticleSystem>().Play();
            // The delayed send gives the glow and particle effect time to play before the request
            // goes out.
            StartCoroutine(SendClaimChestCoroutine(msg));    
        }else{
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideAllDialogs();
            // Only records with done set count here; the claimed flag is ignored.
            List<QuestItem> donedQuestItems = serverSentQuests.Where(m => m.done == true).ToList();
            // Picks the first definition in list order with no done record. First throws
            // InvalidOperationException when every definition is done.
            trainerHandler(questsList.First(t => donedQuestItems.All(m=> m.questStaticDataId != t.id)).code);
        }
    }

    /// <summary>
    /// Static, so it relies on no instance state: after 1.5 seconds it sends the claim request for
    /// the message id as the questChest type.
    /// </summary>
    private static IEnumerator SendClaimChestCoroutine(message msg){
        yield return new WaitForSeconds(1.5f);
        WebServiceUtil.sendClaimMessageRequest(GameManager.Instance,msg.messageId,RewardManager.messageType.questChest,msg);
    }


    /// <summary>
    /// Maps a quest code to a guide: upgrade quests glide the camera to a building with
    /// gotoBuilding, while build, attack and VIP quests point at a HUD button with setArrow. Codes
    /// without a case do nothing.
    /// </summary>
    void trainerHandler(string questName)
    {
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        
        switch (questName)
        {
            case "gold_mine_up_2":
            {
                // One gotoBuilding coroutine starts for each gold mine below level 2, and none
                // start if every mine has reached it. gotoBuilding itself targets the first gold
                // mine it finds, whatever that mine's level.
                foreach (GameObject building in buildings)
                {
                    if (building.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.goldMine && building.GetComponent<BuildingHandler>().level<2)
                    {
                        StartCoroutine( gotoBuilding(BuildingHandler.BuildingTypes.goldMine));
                    }
                }
            }
            break;

            case "townhall_up_2":
            {
                StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.townHall));
                
            }
            break;

            case "oil_drill_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "oil_storage_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "gold_storage_up_2":
            {
                foreach (GameObject building in buildings)
                {
                    if (building.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.goldStorage && building.GetComponent<BuildingHandler>().level < 2)
                    {
                        StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.goldStorage));
                    }
                }
            }
            break;

            case "gold_mine_up_3":
            {
                foreach (GameObject building in buildings)
                {
                    // Same pattern as the level-2 case, but with a level-3 threshold.
                    if (building.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.goldMine && building.GetComponent<BuildingHandler>().level < 3)
                    {
                        StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.goldMine));
                    }
                }
            }
            break;

            case "barracks_up_2":
            {
                StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.barracks));
            }
            break;

            case "oil_drill_up_2":
            {
                foreach (GameObject building in buildings)
                {
                    if (building.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.oilDrill && building.GetComponent<BuildingHandler>().level < 2)
                    {
                        StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.oilDrill));
                    }
                }
            }
            break;

            case "oil_storage_up_2":
            {
                foreach (GameObject building in buildings)
                {
                    if (building.GetComponent<BuildingHandler>().type == BuildingHandler.BuildingTypes.oilStorage && building.GetComponent<BuildingHandler>().level < 2)
                    {
                        StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.oilStorage));
                    }
                }
            }
            break;

            case "3_successful_attacks":
            {
                StartCoroutine(setArrow("attack"));
            }
            break;

            case "townhall_up_3":
            {
                StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.townHall));
            }
            break;

            case "lab_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "weapon_up_2":
            {
                // The weapon upgrade guide points at the lab, not at a weapon.
                StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.lab));
            }
            break;

            case "oil_barracks_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "gold_mine_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "gold_storage_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "vip_up":
            {
                StartCoroutine(setArrow("vip"));
            }
            break;

            case "armory_build":
            {
                StartCoroutine(setArrow("build"));
            }
            break;

            case "craft_block":
            {
                // The block crafting guide points at the armory.
                StartCoroutine(gotoBuilding(BuildingHandler.BuildingTypes.armory));
            }
            break;

            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the rows. It first removes every earlier clone and then lays out new ones from
    /// questsList, skipping claimed quests.
    /// </summary>
    void arrangQuests() {
        Transform questParent = questGameObj.transform.parent.transform;
        foreach (Transform child in questParent)
        {
            if (child.name.Equals("quest(Clone)")) {
                // Destroy only takes effect at the end of the frame, so the old clones stay in the
                // hierarchy for the rest of this call.
                Destroy(child.gameObject);
            }

        }

        int yPos = 0;
        // Example: with definitions 1 to 8 and quests 1 and 2 claimed, rows are drawn for 3 to 8
        // at yPos 0 to 5. The loop then stops at yPos 6, and quest 3 becomes the current row.
        for (int i = 0; i < questsList.Count; i++) {
            if (yPos > 5) {
                break;
            }
            
            // A quest that is done but not claimed still gets a row, so its reward can be claimed.
            if(serverSentQuests.Any(t=> questsList[i].id == t.questStaticDataId && t.claimed == true)){
                continue;
            }
            GameObject questObj = (GameObject) Instantiate(questGameObj);
            questObj.transform.SetParent(questGameObj.transform.parent);
            // Each row sits 10 units below the previous one; the two-argument Vector3 constructor
            // sets z to 0.
            questObj.transform.position = new Vector3(questGameObj.transform.position.x, questGameObj.transform.position.y - yPos * 10);
            questObj.SetActive(true);

            setQuestBar(questObj,questsList[i], yPos == 0);

            yPos++;
        }

        // Hides the quest button by scaling it to zero, but only when no row was drawn and the
        // server sent more than one record.
        if (yPos == 0 && serverSentQuests.Count > 1) {
            GameManager.Instance.questButton.transform.localScale = Vector3.zero;
        }

    }

    /// <summary>
    /// Sets a row's text and style. The current row keeps an active button, and every other row is
    /// greyed out with its button collider turned off.
    /// </summary>
    void setQuestBar(GameObject questObj, QuestStaticData questDataObj, bool current) {


        // The lambda is called right after it is defined, so it behaves like inline code.
        Action setQuestAction = () =>
        {
            questObj.transform.Find("qtext").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian(questFADescription[questDataObj.description]) : questENDescription[questDataObj.description];

            if (current)
            {
                currentQuestId = questDataObj.id;

                // True when no quest-chest message carries this id as its title. The button then
                // reads Training with sprite 14 and leads to trainerHandler; otherwise it reads
                // Claim with sprite 6 and a glow.
                var questConditionsDone = RewardManager.Instance.questChestmsg.All(t => t.title != currentQuestId + string.Empty);

                if (questConditionsDone)
                {
                    questObj.transform.Find("qbtn/glow").gameObject.SetActive(false);
                    questObj.transform.Find("qbtn").GetComponent<tk2dSprite>().SetSprite(14);
                    questObj.transform.Find("qbtn").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f);
                    questObj.transform.Find("qbtn/qbtntext").GetComponent<tk2dTextMesh>().color = new Color(1f,1f,1f);
                    questObj.transform.Find("qtext").GetComponent<tk2dTextMesh>().color = new Color(1f,1f,1f);
					questObj.transform.Find("qbtn/qbtntext").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("آموزش") : "Training";
                    questObj.GetComponent<tk2dSlicedSprite>().color = new Color32(76,130,219,255);
                    
                }
                else
                {
                    questObj.transform.Find("qbtn/glow").gameObject.SetActive(true);
                    questObj.transform.Find("qbtn").GetComponent<tk2dSprite>().SetSprite(6);
                    questObj.transform.Find("qbtn").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f);
                    questObj.transform.Find("qbtn/qbtntext").GetComponent<tk2dTextMesh>().color = new Color(1f,1f,1f);
                    questObj.transform.Find("qtext").GetComponent<tk2dTextMesh>().color = new Color(1f,1f,1f);
                    questObj.transform.Find("qbtn/qbtntext").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("دریافت") : "Claim";
                    questObj.GetComponent<tk2dSlicedSprite>().color = new Color32(76,130,219,255);

                }
            }
            else
            {
                // Non-current rows cannot be clicked, and their colours use alpha 127, about half
                // opacity.
                questObj.transform.Find("qbtn").GetComponent<BoxCollider>().enabled = false;
                questObj.transform.Find("qbtn/glow").gameObject.SetActive(false);
                questObj.transform.Find("qbtn").GetComponent<tk2dSprite>().SetSprite(14);
                questObj.transform.Find("qbtn/qbtntext").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("آموزش") : "Training";
                questObj.transform.Find("qbtn").GetComponent<tk2dSprite>().color = new Color32(124,124,124,127);
                questObj.transform.Find("qbtn/qbtntext").GetComponent<tk2dTextMesh>().color = new Color32(255,255,255,127);
                questObj.transform.Find("qtext").GetComponent<tk2dTextMesh>().color = new Color32(255,255,255,127);
                questObj.GetComponent<tk2dSlicedSprite>().color = new Color32(105,105,105,127);
            }
        };

        setQuestAction();        
    }

    /// <summary>
    /// Removes every child of the holder except index 0, taken to be the template. Destroy is
    /// deferred, so childCount does not shrink during the loop, and the i + 1 offset reaches each
    /// clone once.
    /// </summary>
    public void clearQuests() {

        Transform questParent = transform.Find("QuestDialog/Scrollable/Quest Holder");
        for (int i = 0; i < questParent.childCount - 1; i++) {
            Destroy(questParent.GetChild(i + 1).gameObject);
        }
    }

    /// <summary>
    /// Turns off manual panning, glides the camera to the first building of the given type, and
    /// shows the arrow 10 units below it. About 1.5 seconds later it restores panning, hides the
    /// arrow and clears GameManager.buildingSelectionBann. If no building matches, the camera stays
    /// put and the arrow appears at its previous position.
    /// </summary>
    IEnumerator gotoBuilding(BuildingHandler.BuildingTypes building)
    {
        Camera.main.GetComponent<panCamera>().enabled = false;

        Vector3 targetBuilding = new Vector3();
        GameObject[] buildings = GameObject.FindGameObjectsWithTag("building");
        foreach (GameObject b in buildings)
        {
            if (b.GetComponent<BuildingHandler>().type == building)
            {
                Vector3 buildingPos = b.transform.position;
                arrow.transform.position = buildingPos - new Vector3(0f,10f,0f);

                targetBuilding = buildingPos;
                // The camera target is 7.6 units above the building, at a fixed z of -112.
                smoothCamera = camSmooth(new Vector3(buildingPos.x,buildingPos.y + 7.6f,-112f));
                StartCoroutine(smoothCamera);
                break;
            }
        }

        yield return new WaitForSeconds(0.5f);
        arrow.gameObject.SetActive(true);

        Vector3 screenPos = Camera.main.WorldToScreenPoint(targetBuilding);

        yield return new WaitForSeconds(1f);
        // Stopping the glide early skips the panCamera re-enable in camSmooth, so panning is
        // turned back on here as well.
        if (smoothCamera != null)
        {
            StopCoroutine(smoothCamera);
        }
        Camera.main.GetComponent<panCamera>().enabled = true;
        arrow.gameObject.SetActive(false);
        GameManager.buildingSelectionBann = false;
    }

    /// <summary>
    /// Moves the camera toward newPos, using the elapsed seconds as the Lerp fraction. At t = 0 it
    /// does not move, and then each frame covers a growing share of the remaining distance. Once
    /// elapsed reaches 1, Lerp clamps and lands exactly on newPos, so the loop ends after about one
    /// second.
    /// </summary>
    IEnumerator camSmooth(Vector3 newPos)
    {
        
        float elapsed = 0f;
        while (Vector3.Distance(Camera.main.transform.position, newPos) > 0.001)
        {
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, newPos, elapsed);
            elapsed += Time.deltaTime;

            yield return null;
        }

        // Restores panning only when the glide runs to completion.
        Camera.main.GetComponent<panCamera>().enabled = true;

    }
    /// <summary>
    /// Arrow used by gotoBuilding; arrowDown and arrowUp are used by setArrow.
    /// </summary>
    public GameObject arrow;

    public GameObject arrowDown;
    public GameObject arrowUp;

    /// <summary>
    /// Shows an arrow for two seconds at a HUD button. The down arrow sits 14.5 units above the
    /// build or attack button, and the up arrow 13.5 units below the VIP icon, both at z 0. Any
    /// other place ends the coroutine at once.
    /// </summary>
    IEnumerator setArrow(string place)
    {

        switch (place)
        {
            case "build":
            {
                arrowDown.SetActive(true);
                // The button is looked up by name on every call, so renaming
                // "village_ui_components" or its children makes this throw.
                Vector3 buildBtn = GameObject.Find("village_ui_components").transform.Find("hudbl/build (1)").position;
                arrowDown.transform.position = new Vector3(buildBtn.x,buildBtn.y + 14.5f,0);    

                yield return new WaitForSeconds(2f);
                arrowDown.SetActive(false);
                break;                
            }

            case "attack":
            {
                arrowDown.SetActive(true);
                Vector3 attackBtn = GameObject.Find("village_ui_components").transform.Find("hudbr/attack").position;
                arrowDown.transform.position = new Vector3(attackBtn.x,attackBtn.y + 14.5f,0);

                yield return new WaitForSeconds(2f);
                arrowDown.SetActive(false);
                break;
            }

            case "vip":
            {
                arrowUp.SetActive(true);
                Vector3 vipBtn = GameObject.Find("village_ui_components").transform.Find("hudtl/Vip_Icon_HUD").position;
                arrowUp.transform.position = new Vector3(vipBtn.x,vipBtn.y - 13.5f,0);

                yield return new WaitForSeconds(2f);
                arrowUp.SetActive(false);
                break;
            }
            default:
                break;
        }
    }
}
