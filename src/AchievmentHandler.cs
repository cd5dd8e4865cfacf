/*
 * Keeps a fixed catalogue of tiered achievements and draws it as a scrolling list with one row per
 * achievement group. Start fills the list with eleven groups of three items each, stored in level
 * order 1, 2, 3, and every item starts not earned and claimed. Outside code marks items as earned
 * with addhavingAchievment, as earned but waiting to be claimed with addUnClaimedAchievment, and
 * as claimed again with claimMessage. None of these methods redraw anything, so updateAchievmentUi
 * must be called afterwards to rebuild the rows from the current flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component that owns the catalogue; achivPos and achivRow are assigned in the inspector.
/// </summary>
public class AchievmentHandler : MonoBehaviour
{


    /// <summary>
    /// Parent for every created row, and its position is where the first row goes; its own parent
    /// must carry the tk2dUIScrollableArea whose ContentLength grows as rows are added.
    /// </summary>
    [SerializeField]
    public Transform achivPos;
    /// <summary>
    /// Row prefab; it needs children named title, text, gem, xp_text, star1, star2, star3 and
    /// claim, with claim_text under claim, because updateAchievmentUi looks them up by these paths.
    /// </summary>
    [SerializeField]
    public GameObject achivRow;


    /// <summary>
    /// Built in Start; updateAchievmentUi reads the entries after a level 1 item by position, so
    /// each group must stay as three consecutive items in level order.
    /// </summary>
    public List <AchievmentItem> achivments = new List<AchievmentItem>();


    /// <summary>
    /// One tier of one achievement; items that share a name form a group and differ in level,
    /// threshold and reward.
    /// </summary>
    public class AchievmentItem
    {
        /// <summary>
        /// Tier within its group, 1 to 3; only level 1 entries start a row in the list.
        /// </summary>
        public int level;
        public string name;
        public string message;
        /// <summary>
        /// Threshold shown after the text label; nothing here compares it with the player's
        /// progress, because the earned state comes only from the add methods.
        /// </summary>
        public int requiredValue;
        public int gem;
        public int xp;
        /// <summary>
        /// Becomes true once the tier is reported earned through addhavingAchievment or
        /// addUnClaimedAchievment.
        /// </summary>
        public bool hasit;
        public string title;
        public string text;
        /// <summary>
        /// Starts true for every item, so an item counts as waiting for a claim only when hasit is
        /// true and this is false.
        /// </summary>
        public bool claimed;
        /// <summary>
        /// Identifier handed to the claim button and matched by claimMessage; it stays 0 for items
        /// that never receive one.
        /// </summary>
        public int messageId;
        /// <summary>
        /// Passed through to the claim button together with messageId; only addUnClaimedAchievment
        /// sets it.
        /// </summary>
        public message msgObj;
    }

    // Use this for initialization
    void Start()
    {

        //upgrade townhall
        AchievmentItem ac = new AchievmentItem();
        // Each group below adds levels 1, 2 and 3 in that order. Title and text take the
        // right-to-left strings when LanguageManager reports right-to-left and the English strings
        // otherwise. The xp reward is 10, 100 and 1000 across the three tiers of every group.
        ac.name = "upgrade_town_hall";
        ac.requiredValue = 3;
        ac.xp = 10;
        ac.gem = 5;
        ac.hasit = false;
        ac.level = 1;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا شهرداري" : "Upgrade TownHall";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.claimed = true;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_town_hall";
        ac.requiredValue = 5;
        ac.xp = 100;
        ac.hasit = false;
        ac.claimed = true;
        ac.gem = 10;
        ac.level = 2;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا شهرداري" : "Upgrade TownHall";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_town_hall";
        ac.requiredValue = 8;
        ac.xp = 1000;
        ac.claimed = true;
        ac.gem = 20;
        ac.hasit = false;
        ac.level = 3;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا شهرداري" : "Upgrade TownHall";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";

        achivments.Add(ac);



        //upgrade goldmine

        ac = new AchievmentItem();
        ac.name = "upgrade_gold_mine";
        ac.requiredValue = 2;
        ac.xp = 10;
        ac.claimed = true;
        ac.hasit = false;
        ac.gem = 2;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا معدن طلا" : "Upgrade Gold Mine";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_gold_mine";
        ac.requiredValue = 5;
        ac.xp = 100;
        ac.gem = 5;
        ac.claimed = true;
        ac.hasit = false;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا معدن طلا" : "Upgrade Gold Mine";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_gold_mine";
        ac.requiredValue = 10;
        ac.xp = 1000;
        ac.claimed = true;
        ac.gem = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا معدن طلا" : "Upgrade Gold Mine";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.hasit = false;
        ac.level = 3;
        achivments.Add(ac);

        //upgrade barrack

        ac = new AchievmentItem();
        ac.name = "upgrade_barrack";
        ac.requiredValue = 2;
        ac.xp = 10;
        ac.claimed = true;
        ac.hasit = false;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا اسلحه خانه" : "Upgrade Barracks";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.gem = 3;

        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_barrack";
        ac.requiredValue = 5;
        ac.hasit = false;
        ac.xp = 100;
        ac.gem = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا اسلحه خانه" : "Upgrade Barracks";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.claimed = true;

        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_barrack";
        ac.hasit = false;
        ac.requiredValue = 8;
        ac.xp = 1000;
        ac.claimed = true;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا اسلحه خانه" : "Upgrade Barracks";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.gem = 15;
        ac.level = 3;
        achivments.Add(ac);



        //upgrade lab


        ac = new AchievmentItem();
        ac.name = "upgrade_lab";
        ac.hasit = false;
        ac.requiredValue = 2;
        ac.xp = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا آزمايشگاه" : "Upgrade Labratory";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.claimed = true;
        ac.gem = 3;

        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_lab";
        ac.requiredValue = 5;
        ac.xp = 100;
        ac.gem = 10;
        ac.claimed = true;
        ac.hasit = false;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا آزمايشگاه" : "Upgrade Labratory";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_lab";
        ac.requiredValue = 8;
        ac.xp = 1000;
        ac.gem = 15;
        ac.claimed = true;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا آزمايشگاه" : "Upgrade Labratory";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.hasit = false;
        ac.level = 3;
        achivments.Add(ac);


        //steal gold

        ac = new AchievmentItem();
        ac.name = "steal_gold";
        ac.requiredValue = 20000;
        ac.xp = 10;
        ac.gem = 2;
        ac.title = LanguageManager.Instance.IsRTL() ? "غارت طلا" : "Steal Gold";
        ac.text = LanguageManager.Instance.IsRTL() ? "ميزان غارت " : "required amount";
        ac.claimed = true;
        ac.hasit = false;
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "steal_gold";
        ac.requiredValue = 1000000;
        ac.xp = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "غارت طلا" : "Steal Gold";
        ac.text = LanguageManager.Instance.IsRTL() ? "ميزان غارت " : "required amount";
        ac.gem = 10;
        ac.claimed = true;
        ac.hasit = false;
        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "steal_gold";
        ac.requiredValue = 100000000;
        ac.xp = 1000;
        ac.gem = 20;
        ac.level = 3;
        ac.claimed = true;
        ac.hasit = false;
        ac.title = LanguageManager.Instance.IsRTL() ? "غارت طلا" : "Steal Gold";
        ac.text = LanguageManager.Instance.IsRTL() ? "ميزان غارت " : "required amount";
        achivments.Add(ac);



        //achieve rating
        ac = new AchievmentItem();
        ac.name = "achieve_rating";
        ac.requiredValue = 1075;
        ac.xp = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "افزايش جام" : "Increase Trophy";
        ac.text = LanguageManager.Instance.IsRTL() ? "جام مورد نياز " : "required amount";
        ac.claimed = true;
        ac.hasit = false;
        ac.gem = 5;
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "achieve_rating";
        ac.requiredValue = 1750;
        ac.xp = 100;
        ac.gem = 10;
        ac.level = 2;
        ac.claimed = true;
        ac.title = LanguageManager.Instance.IsRTL() ? "افزايش جام" : "Increase Trophy";
        ac.text = LanguageManager.Instance.IsRTL() ? "جام مورد نياز " : "required amount";
        ac.hasit = false;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "achieve_rating";
        ac.requiredValue = 2500;
        ac.xp = 1000;
        ac.hasit = false;
        ac.gem = 450;
        ac.title = LanguageManager.Instance.IsRTL() ? "افزايش جام" : "Increase Trophy";
        ac.text = LanguageManager.Instance.IsRTL() ? "جام مورد نياز " : "required amount";
        ac.claimed = true;
        ac.level = 3;
        achivments.Add(ac);



        //defend

        ac = new AchievmentItem();
        ac.name = "defend";
        ac.requiredValue = 10;
        ac.xp = 10;
        ac.gem = 5;
        ac.title = LanguageManager.Instance.IsRTL() ? "دفاع موفق" : "Successful Defence";
        ac.text = LanguageManager.Instance.IsRTL() ? "تعداد دفاع های موفق " : "required successes";
        ac.hasit = false;
        ac.claimed = true;
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "defend";
        ac.requiredValue = 250;
        ac.xp = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "دفاع موفق" : "Successful Defence";
        ac.text = LanguageManager.Instance.IsRTL() ? "تعداد دفاع های موفق " : "required successes";
        ac.hasit = false;
        ac.claimed = true;
        ac.gem = 10;
        ac.level = 2;
        achivments.Add(ac);

        ac = new AchievmentItem();
        ac.name = "defend";
        ac.requiredValue = 5000;
        ac.hasit = false;
        ac.xp = 1000;
        ac.gem = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "دفاع موفق" : "Successful Defence";
        ac.text = LanguageManager.Instance.IsRTL() ? "تعداد دفاع های موفق " : "required successes";
        ac.claimed = true;
        ac.level = 3;
        achivments.Add(ac);


        //upgrade oil drill

        ac = new AchievmentItem();
        ac.name = "upgrade_oil_drill";
        ac.hasit = false;
        ac.requiredValue = 2;
        ac.xp = 10;
        ac.claimed = true;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا چاه نفت" : "Upgrade OilDrill";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.gem = 5;
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_drill";
        ac.hasit = false;
        ac.requiredValue = 5;
        ac.xp = 100;
        ac.claimed = true;
        ac.gem = 20;
        ac.level = 2;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا چاه نفت" : "Upgrade OilDrill";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_drill";
        ac.hasit = false;
        ac.requiredValue = 10;
        ac.xp = 1000;
        ac.claimed = true;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا چاه نفت" : "Upgrade OilDrill";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.gem = 50;
        ac.level = 3;
        achivments.Add(ac);


        //upgrade oil storage

        ac = new AchievmentItem();
        ac.name = "upgrade_oil_storage";
        ac.hasit = false;
        ac.requiredValue = 3;
        ac.xp = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا مخزن نفت" : "Upgrade Oil Storage";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.claimed = true;
        ac.gem = 5;
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_storage";
        ac.hasit = false;
        ac.requiredValue = 5;
        ac.xp = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا مخزن نفت" : "Upgrade Oil Storage";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.claimed = true;
        ac.gem = 20;
        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_storage";
        ac.hasit = false;
        ac.requiredValue = 8;
        ac.xp = 1000;
        ac.claimed = true;
        ac.gem = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا مخزن نفت" : "Upgrade Oil Storage";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.level = 3;
        achivments.Add(ac);


        //upgrade oil barracks
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_barrack";
        ac.hasit = false;
        ac.requiredValue = 2;
        ac.xp = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا اسلحه خانه آتشين" : "Upgrade Oil Barracks";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.claimed = true;
        ac.gem = 10;

        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_barrack";
        ac.hasit = false;
        ac.requiredValue = 5;
        ac.xp = 100;
        ac.claimed = true;
        ac.gem = 50;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا اسلحه خانه آتشين" : "Upgrade Oil Barracks";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";

        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "upgrade_oil_barrack";
        ac.hasit = false;
        ac.requiredValue = 8;
        ac.xp = 1000;
        ac.claimed = true;
        ac.gem = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "ارتقا اسلحه خانه آتشين" : "Upgrade Oil Barracks";
        ac.text = LanguageManager.Instance.IsRTL() ? "سطح مورد نياز " : "required Level";
        ac.level = 3;
        achivments.Add(ac);


        //steal oil

        ac = new AchievmentItem();
        ac.name = "steal_oil";
        ac.hasit = false;
        ac.requiredValue = 5000;
        ac.xp = 10;
        ac.title = LanguageManager.Instance.IsRTL() ? "غارت نفت" : "Steal Oil";
        ac.text = LanguageManager.Instance.IsRTL() ? "ميزان غارت " : "required amount";
        ac.claimed = true;
        ac.gem = 5;
        ac.level = 1;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "steal_oil";
        ac.hasit = false;
        ac.requiredValue = 50000;
        ac.xp = 100;
        ac.claimed = true;
        ac.gem = 25;
        ac.title = LanguageManager.Instance.IsRTL() ? "غارت نفت" : "Steal Oil";
        ac.text = LanguageManager.Instance.IsRTL() ? "ميزان غارت " : "required amount";
        ac.level = 2;
        achivments.Add(ac);
        ac = new AchievmentItem();
        ac.name = "steal_oil";
        ac.hasit = false;
        ac.requiredValue = 5000000;
        ac.xp = 1000;
        ac.claimed = true;
        ac.gem = 100;
        ac.title = LanguageManager.Instance.IsRTL() ? "غارت نفت" : "Steal Oil";
        ac.text = LanguageManager.Instance.IsRTL() ? "ميزان غارت " : "required amount";
        ac.level = 3;
        achivments.Add(ac);





    }


    /// <summary>
    /// Rebuilds the list from scratch: it removes the previous rows, then walks the catalogue and
    /// creates one row at each level 1 item, using the earned and claimed flags to choose which
    /// tier of that group to show.
    /// </summary>
    public void updateAchievmentUi()
    {
        //destroy all rows
        GameObject[] go = GameObject.FindGameObjectsWithTag("achivment_row");
        // Old rows are found by the achivment_row tag set on each new row below, so every row must
        // keep that tag for the next rebuild to remove it; Destroy takes effect at the end of the
        // frame.
        foreach (GameObject adot in go)
        {
            UnityEngine.Object.Destroy(adot.gameObject);
        }

        // Scroll length restarts at 0 and gains 18 per row, which matches the 18 unit downward
        // step of pp, so eleven rows give 198.
        achivPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = 0;
        //start creation from top

        Vector3 pp = new Vector3(achivPos.position.x, achivPos.position.y, 488.0f);
        // pp starts at achivPos with z fixed at 488 and moves down 18 after each created row;
        // level 2 and 3 items create no row of their own and are reached only through the
        // lookahead in the third case.
        for (int index = 0; index < achivments.Count; index++)
        {
            AchievmentItem item = achivments[index];
            // First case: tier 1 is earned but not claimed, so the row shows tier 1 and turns on
            // its claim button with this item's messageId and msgObj.
            if (item.level == 1 && item.hasit && !item.claimed)
            {
                GameObject g = Instantiate(achivRow, pp, Quaternion.Euler(new Vector3(0, 0, 0)));
                g.transform.SetParent(achivPos);

                // Text goes through PersianParser.FixedPersian even when it is English; the
                // requirement line reads label, colon, requiredValue, for example "required Level
                // : 3" for the first town hall tier.
                g.transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(item.title);
                g.transform.Find("text").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(item.text) + " : " + item.requiredValue;
                g.transform.Find("gem").GetComponent<tk2dTextMesh>().text = item.gem + "";
                g.transform.Find("xp_text").GetComponent<tk2dTextMesh>().text = item.xp + " XP";
                g.tag = "achivment_row";
                //activate claim button
                g.transform.Find("claim").GetComponent<tk2dSlicedSprite>().spriteId = 14;
                g.transform.Find("claim").GetComponent<achievmentClaimButton>().activate = true;
                g.transform.Find("claim/claim_text").GetComponent<tk2dTextMesh>().color = Color.white;
                g.transform.Find("claim").GetComponent<achievmentClaimButton>().messageId = item.messageId;
                g.transform.Find("claim").GetComponent<achievmentClaimButton>().msg = item.msgObj;

                pp = new Vector3(pp.x, pp.y - 18.0f, 488.0f);
                achivPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 18.0f;
            }
            else if (item.level == 1 && !item.hasit)
            {
                // Second case: tier 1 is not earned, so the row shows tier 1 details and leaves
                // the claim button as the prefab has it.
                GameObject g = Instantiate(achivRow, pp, Quaternion.Euler(new Vector3(0, 0, 0)));
                g.transform.SetParent(achivPos);

                g.transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(item.title);
                g.transform.Find("text").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(item.text) + " : " + item.requiredValue;
                g.transform.Find("gem").GetComponent<tk2dTextMesh>().text = item.gem + "";
                g.transform.Find("xp_text").GetComponent<tk2dTextMesh>().text = item.xp + " XP";
                g.tag = "achivment_row";

                pp = new Vector3(pp.x, pp.y - 18.0f, 488.0f);
                achivPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 18.0f;
            }
            else if (item.level == 1 && item.hasit && item.claimed)
            {
                // Third case: tier 1 is earned and claimed, so star1 switches to sprite id 22 and
                // the row moves on to a later tier. Example: if tier 2 is earned but unclaimed,
                // the row gets one star plus tier 2 details and an active claim button; if tier 2
                // is not earned, its claimed flag is still true from Start, so it shows with no
                // active button.
                GameObject g = Instantiate(achivRow, pp, Quaternion.Euler(new Vector3(0, 0, 0)));
                g.transform.Find("star1").GetComponent<tk2dSprite>().spriteId = 22;
                // Reads the following entries by position, so each group must have tiers 2 and 3
                // directly after tier 1.
                item = achivments[index + 1];
                // Tier 2 counts as finished only when it is both earned and claimed; then star2
                // gets the same sprite id and the row shows tier 3 instead.
                if (item.hasit && item.claimed)
                {
                    g.transform.Find("star2").GetComponent<tk2dSprite>().spriteId = 22;
                    item = achivments[index + 2];
                }

                g.transform.SetParent(achivPos);
                g.transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(item.title);
                g.transform.Find("text").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(item.text) + " : " + item.requiredValue;
                g.transform.Find("gem").GetComponent<tk2dTextMesh>().text = item.gem + "";
                g.transform.Find("xp_text").GetComponent<tk2dTextMesh>().text = item.xp + " XP";
                g.tag = "achivment_row";
                // The claim button is activated only for the tier being shown; a shown tier that
                // is not yet earned still has claimed true from Start and gets no active button.
                if (!item.claimed)
                {
                    g.transform.Find("claim").GetComponent<tk2dSlicedSprite>().spriteId = 14;
                    g.transform.Find("claim").GetComponent<achievmentClaimButton>().messageId = item.messageId;
                    g.transform.Find("claim").GetComponent<achievmentClaimButton>().activate = true;
                    g.transform.Find("claim/claim_text").GetComponent<tk2dTextMesh>().color = Color.white;
                    g.transform.Find("claim").GetComponent<achievmentClaimButton>().msg = item.msgObj;
                }

                // True only when tier 3 is shown and has been earned and claimed; then all three
                // stars use sprite id 22 and no button is active.
                if (item.level == 3 && item.hasit && item.claimed)
                {
                    g.transform.Find("star3").GetComponent<tk2dSprite>().spriteId = 22;
                }
                pp = new Vector3(pp.x, pp.y - 18.0f, 488.0f);
                achivPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 18.0f;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Marks the tier with this name and level as earned and waiting to be claimed, and stores the
    /// messageId and msgObj that its claim button receives on the next updateAchievmentUi. A name
    /// or level not in the catalogue matches nothing, so the call changes nothing.
    /// </summary>
    public void addUnClaimedAchievment(string body, int level, int messageId, message msgObj)
    {

        for (int index = 0; index < achivments.Count; index++)
        {
            AchievmentItem item = achivments[index];
            // Both name and level must match because the three tiers of a group share one name.
            if (item.name.Equals(body) && item.level == level)
            {
                item.claimed = false;
                item.hasit = true;
                item.messageId = messageId;
                item.msgObj = msgObj;
            }

        }
    }

    /// <summary>
    /// Marks a tier as earned without touching claimed, which Start set to true, so the tier is
    /// treated as earned and already claimed and no messageId is stored.
    /// </summary>
    public void addhavingAchievment(string body, int level)
    {

        for (int index = 0; index < achivments.Count; index++)
        {
            AchievmentItem item = achivments[index];
            if (item.name.Equals(body) && item.level == level)
            {
                item.hasit = true;
            }

        }
    }

    /// <summary>
    /// Marks every item whose messageId matches as claimed; items never given an id hold 0, so
    /// passing 0 also matches them, although Start already left them claimed.
    /// </summary>
    public void claimMessage(int messageId)
    {
        for (int index = 0; index < achivments.Count; index++)
        {
            AchievmentItem item = achivments[index];
            if (item.messageId == messageId)
            {
                item.claimed = true;
            }

        }
    }

}
