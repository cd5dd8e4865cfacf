/*
 * Builds and refreshes several UI lists from server data: the battle message board, the
 * leaderboard, the gem shop and the daily missions. Each rebuild first clears the old items and
 * resets the scroll area's ContentLength, then adds to it once per row so scrolling matches the
 * rows created. Building placement is checked against the shared zone tables, wood lines and
 * blocks through isIntersect. The tower layout goes into playerTowerObj from the scene
 * (ConvertToMsgPack), is written as a six-digit header plus Base64 MsgPack text
 * (convertTowerToString), and is read back by convertTowerFromString. Leaving the app schedules a
 * return notification and then kills the process.
 */
using System;
using System.IO;
using GameDevWare.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.Purchasing;
using GeoLib;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable
#pragma warning restore

public partial class GameManager : MonoBehaviour
{
    #region Messages

    //--------------------------get methods---

    public void initiateDefenceMessageBoard(battleMessage[] messages, string type)
    {
        // Existing rows are cleared first, so the ContentLength reset to 0 on the next line
        // matches an empty board before rows add their height back.
        removeAllShowingMessages();
        this.messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = 0;

        // Rows are spawned at a fixed z of 488 and move down 28 units per message, starting at the
        // messagesPos anchor.
        Vector3 position = new Vector3(messagesPos.position.x, messagesPos.position.y, 488);
        for (int i = 0; i < messages.Length; i++)
        {
            var message = messages[i];
            // Any type other than "defence" uses the attack row prefab, but the later branches
            // only test for "defence" and "attack".
            GameObject newObj = Instantiate(type.Equals("defence") ? messagesBoardDefenceMessageItem : messagesBoardAttackMessageItem, position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            newObj.transform.SetParent(messagesPos);
            // A row is tinted red when the player lost: a defence where the attacker earned at
            // least one star, or an attack that earned none. Every other case is tinted green.
            if ((type.Equals("defence")&&message.destructionStar>0)||(type.Equals("attack")&&message.destructionStar==0))
            {
                newObj.transform.Find("background").GetComponent<tk2dSlicedSprite>().color = new Color32(255, 114, 114, 255);
            }
            else
            {
                newObj.transform.Find("background").GetComponent<tk2dSlicedSprite>().color = new Color32(0, 255, 22, 255);
            }


            newObj.transform.Find("battleReportNickName").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(message.attackerNickName);

            // Shows how long ago the battle happened, from the message time and the current
            // timestamp.
            newObj.transform.Find("time").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(WebServiceUtil.getTimeDiffrenceString(message.time, ResultHandler.GetTimeStamp()));

            tk2dSprite avaIcon = newObj.transform.Find("avatar").GetComponent<tk2dSprite>();
            avaIcon.spriteId = PatchManager.Instance.getAvatarSpriteId(avaIcon, message.avatarId);



            if (type.Equals("defence"))
            {
                // A revangeType of 0 arms the revenge button with this message's id. Any other
                // value only swaps the button sprite, and battleId stays unset.
                if (message.revangeType == 0)
                {
                    newObj.transform.Find("revangeButton").GetComponent<revangeButtonHandler>().battleId = message.messageId;
                }
                else
                {
                    newObj.transform.Find("revangeButton").GetComponent<tk2dSlicedSprite>().spriteId = 36;
                }
            }


            // Loot is shown as a loss on defence and a gain on attack. A zero amount gets no sign,
            // so it reads "0" and not "-0".
            if (type.Equals("defence"))
            {
                newObj.transform.Find("defend_gold").GetComponent<tk2dTextMesh>().text = ((message.loot != 0) ? "-" : string.Empty) + message.loot + string.Empty;
                newObj.transform.Find("defend_oil").GetComponent<tk2dTextMesh>().text = ((message.oilLoot != 0) ? "-" : string.Empty) + message.oilLoot + string.Empty;
            }
            else
            {
                newObj.transform.Find("defend_gold").GetComponent<tk2dTextMesh>().text = ((message.loot != 0) ? "+" : string.Empty) + message.loot + string.Empty;
                newObj.transform.Find("defend_oil").GetComponent<tk2dTextMesh>().text = ((message.oilLoot != 0) ? "+" : string.Empty) + message.oilLoot + string.Empty;
            }

            newObj.transform.Find("defend_percent").GetComponent<tk2dTextMesh>().text = message.percent + "%";

            // The rating sign follows the stars: on defence, any star means rating was lost; on
            // attack, any star means rating was gained.
            if (type.Equals("defence"))
            {
                newObj.transform.Find("defend_rate").GetComponent<tk2dTextMesh>().text = ((message.destructionStar > 0) ? "-" : "+") + message.rating;
            }
            else
            {
                newObj.transform.Find("defend_rate").GetComponent<tk2dTextMesh>().text = ((message.destructionStar > 0) ? "+" : "-") + message.rating;
            }

            List<WeaponBuildItem> list = message.weaponList;
            // Weapon icons fill rows from x = -61 leftward in steps of 13. Each new row moves 14
            // units (z) via qqq, which becomes more negative per row.
            float x = -61;
            float z = 14;
            int qqq = 0;
            for (int j = 0; j < list.Count; j++)
            {
                // Entries with a zero count get no icon. The row-break test is inside this check
                // and keys on the list index j, not on how many icons were placed.
                if (list[j].count > 0)
                {
                    // Every fifth index after the first starts a new row: j = 5 resets x to -61
                    // and sets qqq to -1, putting the icon at y = -10.2 - 14 = -24.2.
                    if (j % 5 == 0 && j > 0)
                    {
                        x = -61;
                        qqq--;
                    }


                    GameObject weapon = WeaponManager.Instance.getWeaponBattleButton(WeaponManager.getWeaponTypeByServerType(list[j].type), true);
                    weapon.transform.parent = newObj.transform;
                    weapon.transform.localPosition = new Vector3(x, -10.2f + qqq * z, 0f);
                    weapon.transform.localScale = new Vector3(0.65f, 0.65f, 1);


                    // The count label is doubled in scale to offset the 0.65 shrink of the whole
                    // icon.
                    weapon.transform.Find("count").transform.localScale = new Vector3(2, 2, 1);
                    weapon.transform.Find("level").GetComponentInChildren<tk2dTextMesh>().text = list[j].level + string.Empty;
                    weapon.transform.Find("count").GetComponentInChildren<tk2dTextMesh>().text = list[j].count + string.Empty;

                    x -= 13;

                }
            }

            // The three children of defend_percent are star slots. Each star earned lights one
            // more slot in order, so 2 stars light children 0 and 1.
            if (message.destructionStar > 0)
            {
                newObj.transform.Find("defend_percent").transform.GetChild(0).GetComponentInChildren<tk2dSprite>().spriteId = 22; //star on

            }

            if (message.destructionStar > 1)
            {
                newObj.transform.Find("defend_percent").transform.GetChild(1).GetComponentInChildren<tk2dSprite>().spriteId = 22; //star on

            }

            if (message.destructionStar > 2)
            {
                newObj.transform.Find("defend_percent").transform.GetChild(2).GetComponentInChildren<tk2dSprite>().spriteId = 22; //star on

            }

            // The tag is what lets the next rebuild find and remove these rows.
            newObj.tag = "message_item";
            position = new Vector3(position.x, position.y - 28, 488);

            // The scroll length grows by 30 per row while rows are spaced 28 apart, leaving a
            // little slack at the end.
            this.messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 30;

        }
    }
    //-------------------------------------------------------------------------------------


    #endregion

    #region Not Finished :)

    public void towerEditingMaterialButtonsUpdate(){
        // Asks every object tagged towerEditingMatButtons to refresh its availability. Objects
        // with that tag must carry setThisAsMaterial, or GetComponent returns null.
        foreach(GameObject ob in GameObject.FindGameObjectsWithTag("towerEditingMatButtons"))
            ob.GetComponent<setThisAsMaterial>().UpdateAvailable();
    }
    #endregion

    #region Achievments

    public void updateAchievments(){
        // Looks up the handler by object name on every call, unlike getAchievmentHandler, which
        // returns the stored ach field.
        GameObject.Find("AchievmentHandler").GetComponent<AchievmentHandler>().updateAchievmentUi();

    }
    public AchievmentHandler getAchievmentHandler()
    {
        // Returns the cached field; it does no lookup.
        return this.ach;
    }
    #endregion
    #region Shop
    //------------------------------------Starts Notification of getout

    public void exit()
    {
        // Runs as a coroutine so the notification is scheduled before the process is killed.
        StartCoroutine(startNotifs());
    }


    private IEnumerator startNotifs()
    {
        // A short pause before scheduling the notification and ending the process.
        yield return new WaitForSeconds(0.1f);

        // Schedules notification id 4 to fire 86400 seconds (one day) later. Title and body switch
        // to the RTL language when the language manager reports RTL.
        LocalNotification.SendNotification(4,
            86400,
            LanguageManager.Instance.IsRTL() ? "شاه دژ" : "Castles Battles ",
            LanguageManager.Instance.IsRTL() ? "سرورم، کجایی ؟ دقیقا کجایی ؟" : "Where are you My lord ? We need you in town",
            new Color32(105, 69, 175, 255),
            true,
            true,
            true,
            "app_icon",
            LocalNotification.NotificationExecuteMode.ExactAndAllowWhileIdle);

        // Ends the process right away instead of a normal Unity quit, so nothing after this line
        // runs.
        Process.GetCurrentProcess().Kill();
    }

    //------------------------------------




    public void ShowBazaarDialog()
    {
       

        // Yes opens the store comment page. No only stores 4 under "comment" and saves, the same
        // value GoToBazaarComments writes.
        GameObject.Find("commentMe").GetComponent<yesNoHandler>().ShowYesNoDialog(GoToBazaarComments, delegate () { PlayerPrefs.SetInt("comment", 4); PlayerPrefs.Save(); return; }, "nochange");
    }

    public void GoToBazaarComments()
    {
        // In the editor nothing happens, not even the preference write, because Android calls are
        // not available there.
        if (!Application.isEditor)
        {
            PlayerPrefs.SetInt("comment", 4);
            PlayerPrefs.Save();

            // Non-Google-Play builds send an Android intent built through JNI. Google Play builds
            // open the store page URL instead.
            if (!LanguageManager.Instance.isGooglePlay())
            {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + "ir.jalronia.castlesbattle");

                // The intent uses ACTION_EDIT with the app's details URI, and setPackage restricts
                // it to the store's own app.
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
                // set data with the formatted URI
                intentObject.Call<AndroidJavaObject>("setData", uriObject);
                // explicitly tell bazaar to start 

                intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");


                // Unity's current activity is needed to start the intent from managed code.
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);

            }
            else
            {
                // Opens the Play Store listing through the platform URL handler.
                Application.OpenURL("http://play.google.com/store/apps/details?id=ir.jalronia.castlesbattle");
            }
        }
    }

  

    public void removeShopItems()
    {
        // The shop items live under shopPositioner/gems. Its grandparent holds the scroll area
        // whose length is reset to a base of 80 before items are added again.
        Transform shopTransform = GameObject.Find("shopPositioner/gems").transform;
        Transform posTransform = shopTransform.parent.parent;
        posTransform.GetComponent<tk2dUIScrollableArea>().ContentLength = 80f;

        foreach (Transform child in shopTransform)
        {
            // Destroy is deferred to the end of the frame, so the old children still exist if
            // items are added in the same frame.
            Destroy(child.gameObject);
        }


    }

    public void showAvatars()
    {
        

    }

    public void AddThisToShop(BazaarProduct product,int position)
    {
        // Each call grows the scroll length by 50 on top of the base 80 set by removeShopItems.
        Transform shopTransform = GameObject.Find("shopPositioner/gems").transform;
        Transform posTransform = shopTransform.parent.parent;
        posTransform.GetComponent<tk2dUIScrollableArea>().ContentLength += 50;

        // Items are laid out horizontally 48 units apart with a 25-unit lead. For example,
        // position 2 lands at x offset 2 * 48 + 25 = 121 from the gems anchor.
        Vector3 pos = shopTransform.position + new Vector3(position * 48 + 25, 0, 0);

        GameObject obj = Instantiate(shopItemPrefabs, pos, Quaternion.identity);
        obj.transform.parent = shopTransform;
        // "N0" rounds the price to a whole number with group separators for the current culture.
        String priceString = product.price.ToString("N0");

        obj.transform.Find("gemCount").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(product.marketDescription);
        obj.transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(product.marketTitle);
        // For RTL the unit comes before the number and both pass through PersianParser. Otherwise
        // the plain number comes first, then the unit.
        if (LanguageManager.Instance.IsRTL())
        {
            obj.transform.Find("price").GetComponent<tk2dTextMesh>().text = " " + PersianParser.FixedPersian(product.unit) + " " + PersianParser.FixedPersian(priceString + string.Empty);
        }
        else
        {
            obj.transform.Find("price").GetComponent<tk2dTextMesh>().text = priceString + " " + product.unit + " ";
        }


        // A discount above zero shows the percentage and the pre-discount marketPrice. Otherwise
        // both labels are hidden.
        if (product.marketPriceDiscount > 0)
        {
            obj.transform.Find("discount").GetComponent<tk2dTextMesh>().text = product.marketPriceDiscount+"%" + (LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian(" تخفیف ") : " OFF ");
            
            string marketPriceString = product.marketPrice.ToString("N0");
            obj.transform.Find("lastPrice").GetComponent<tk2dTextMesh>().text = (LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian(marketPriceString + string.Empty) : marketPriceString);
        }
        else
        {
            obj.transform.Find("discount").gameObject.SetActive(false);
            obj.transform.Find("lastPrice").gameObject.SetActive(false);
        }

        obj.transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(product.marketTitle);

        tk2dSprite sprite = obj.transform.Find("sprite").GetComponent<tk2dSprite>();
        // The icon tier comes from the gem count, checked from the highest threshold down. For
        // example, 3000 gems fails 15000 and 7000 but passes 2500, giving diamonds3.
        if (product.gemCount >= 15000)
        {
            sprite.spriteId = sprite.GetSpriteIdByName("diamonds5");
        }
        else if (product.gemCount >= 7000)
        {
            sprite.spriteId = sprite.GetSpriteIdByName("diamonds4");
        }
        else if (product.gemCount >= 2500)
        {
            sprite.spriteId = sprite.GetSpriteIdByName("diamonds3");
        }
        else if (product.gemCount >= 1200)
        {
            sprite.spriteId = sprite.GetSpriteIdByName("diamonds2");
        }
        else
        {
            sprite.spriteId = sprite.GetSpriteIdByName("diamonds1");
        }

        // SKUs containing "zh" or "spec" override the tier icon with diamonds6, whatever the gem
        // count.
        if (product.sku.Contains("zh") || product.sku.Contains("spec"))
        {
            sprite.spriteId = sprite.GetSpriteIdByName("diamonds6");
        }


        // The SKU set here is what the item handler uses when the purchase button is pressed.
        obj.GetComponent<ShopItemHandler>().SKU = product.sku;
        obj.GetComponent<ShopItemHandler>().purchaseButton = true;

    }









    #endregion

    #region TopsBoard

    //--------------------------get methods---

    public void initiateTopsBoard(ArrayList players, string type)
    {
        // Old rows are found by the tops_item tag that each new row gets below.
        foreach (GameObject ob in GameObject.FindGameObjectsWithTag("tops_item")){
            Destroy(ob.gameObject);
        }
        this.topsPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = 0;

        Vector3 position = new Vector3(topsPos.position.x, topsPos.position.y, 488);
        for (int i = 0; i < players.Count; i++)
        {
            // Each list entry is cast with as, so an entry that is not a TopsPlayer becomes null.
            TopsPlayer player = players[i] as TopsPlayer;

            // The row prefab depends on type: "attack", "defence", "rob" or "rank".
            GameObject prot = null;
            if (type == "attack")
                prot = topAttackerItem;
            if (type == "defence")
                prot = topDefenderItem;
            if (type == "rob")
                prot = topRobberItem;
            if (type == "rank")
                prot = topPlayerItem;


            GameObject newObj = Instantiate(prot, position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            newObj.transform.SetParent(topsPos);

            newObj.transform.Find("lnick").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(player.nickName);
            newObj.transform.Find("llevel").GetComponent<tk2dTextMesh>().text = player.level + string.Empty;
            // Ranks are one-based from list order, so the list must arrive already sorted.
            newObj.transform.Find("lpos").GetComponent<tk2dTextMesh>().text = (i + 1).ToString();
            // The visit button gets the player id so tapping it can open that player's tower.
            newObj.transform.Find("zarebinBack").GetComponent<visitButtonHandler>().id = player.playerId;
            newObj.transform.Find("lleague").GetComponent<tk2dSprite>().SetSprite(this.getSpriteIdByLeague(player.league));


            tk2dSprite avaIcon = newObj.transform.Find("avatar").GetComponent<tk2dSprite>();
            int avaIconId = PatchManager.Instance.getAvatarSpriteId(avaIcon, player.avatarId);
            avaIcon.SetSprite(avaIconId);


            // Attack and defence boards both show wins. The rob board shows gold and oil loot in
            // short form, and the rank board shows rating.
            if (type == "attack")
                newObj.transform.Find("lrate").GetComponent<tk2dTextMesh>().text = player.wins + string.Empty;
            if (type == "defence")
                newObj.transform.Find("lrate").GetComponent<tk2dTextMesh>().text = player.wins + string.Empty;
            if (type == "rob")
            {
                newObj.transform.Find("lrate").GetComponent<tk2dTextMesh>().text = FormatNumber(player.loot);
                newObj.transform.Find("loilrate").GetComponent<tk2dTextMesh>().text = FormatNumber(player.oilLoot);
            }
            if (type == "rank")
                newObj.transform.Find("lrate").GetComponent<tk2dTextMesh>().text = player.rating + string.Empty;

            newObj.tag = "tops_item";
            // Rows step down 10 units, and ContentLength grows by the same 10 per row.
            position = new Vector3(position.x, position.y - 10, 488);

            this.topsPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 10;



        }
    }

    /// <summary>
    /// Shortens large counts with K, M or B suffixes. Values below 1000, negatives included, are
    /// returned as plain digits.
    /// </summary>
    public static string FormatNumber(long n)
    {
        // arbitrary cut-offs to avoid unnecessary logic on small solitary values
        if (n < 1000)
            return n.ToString();
        // pre-subtractions are to avoid closing rounding problems, e.g. 999999 => 1M
        if (n < 10000)
            return string.Format("{0:#,.##}K", n - 5);
        // Each comma before the decimal point divides by 1000. For example, 1234 - 5 = 1229
        // becomes 1.229, shown as "1.23K" with the two-decimal pattern of the previous case.
        if (n < 100000)
            return string.Format("{0:#,.#}K", n - 50);
        if (n < 1000000)
            return string.Format("{0:#,.}K", n - 500);
        if (n < 10000000)
            return string.Format("{0:#,,.##}M", n - 5000);
        if (n < 100000000)
            return string.Format("{0:#,,.#}M", n - 50000);
        // In the three-decimal-digit range, 999999999 - 500000 = 999499999 becomes 999.499999
        // million, shown as "999M" instead of rounding up to "1000M".
        if (n < 1000000000)
            return string.Format("{0:#,,.}M", n - 500000);
        return string.Format("{0:#,,,.##}B", n - 5000000);
    }


    #endregion

    #region ALL

    public void showGoldEffect(int collectedMoney, int index, Boolean oil = false)
    {

        // One shared text object is reused for every collection, so a new call moves and restarts
        // the same effect.
        GameObject display = GameObject.Find("goldEffectText");
        display.GetComponent<tk2dTextMesh>().text = "+" + collectedMoney;
        display.GetComponent<goldEffectHandler>().StartAnimate();
        // Gold places the text over mineObj[index] with gold tints. Oil places it over
        // drillObj[index] with white and near-black.
        if (!oil)
        {
            display.transform.position = mineObj[index].transform.position;

            display.GetComponent<tk2dTextMesh>().color = new Color32(255, 227, 191, 255);
            display.GetComponent<tk2dTextMesh>().color2 = new Color32(255, 153, 0, 255);
        }
        else
        {
            display.transform.position = drillObj[index].transform.position;


            display.GetComponent<tk2dTextMesh>().color = new Color32(255, 255, 255, 255);
            display.GetComponent<tk2dTextMesh>().color2 = new Color32(19, 19, 19, 255);
        }

    }


    #endregion


    #region mission
    #region mission change

    public void updateMissionsForBuildWeapon(int a)
    {
        // Each mission item is matched by its object name; only names containing "we" count as
        // weapon-build missions.
        GameObject[] ar = GameObject.FindGameObjectsWithTag("missionItem");
        for (int i = 0; i < ar.Length; i++)
        {
            // Each item is counted once for one build. The sendGetMessagesRequest call fires on the
            // build where now reaches max.
            if (ar[i].GetComponent<missionItemHandler>().name.Contains("we") && ar[i].GetComponent<missionItemHandler>().now < ar[i].GetComponent<missionItemHandler>().max)
            {
                ar[i].GetComponent<missionItemHandler>().now++;
                ar[i].GetComponent<missionItemHandler>().updateMissionUi();
                if (ar[i].GetComponent<missionItemHandler>().now == ar[i].GetComponent<missionItemHandler>().max)
                    sendGetMessagesRequest("messages");

            }
        }
    }


    /// <summary>
    /// Rebuilds the mission list from the server reply. At most 3 missions are read, and each is
    /// turned into a DailyMissionTemp and stored in RewardManager.
    /// </summary>
    public void initiateMissions(ArrayList missions,int dailyMissionsCount, int dailyMissionAvailabeTime,int renewCost)
    {
        // Any exception from clearing the old list is ignored so the rebuild continues.
        try
        {
            RewardManager.Instance.Missions.MissionsList.Clear();
        }
        catch (Exception ex)
        {
        }
        GameObject[] ar = GameObject.FindGameObjectsWithTag("missionItem");
        // The Missions reference is set again from the dialog object on each call.
        RewardManager.Instance.Missions = GameObject.Find("MissionsDialog").GetComponent<MissionsHandler>();
        //reorder
        for (int i = 0; i < ar.Length; i++)
        {
            for (int j = 0; j < i; j++)
            {
                if (ar[i].GetComponent<missionItemHandler>().missionIndex < ar[j].GetComponent<missionItemHandler>().missionIndex)
                {
                    GameObject temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                }
            }
        }
        RewardManager.Instance.missionRenewCost = renewCost;
        for (int i = 0; i < 3 && i < missions.Count; i++)
        {
            Hashtable missionHashTable = missions[i] as Hashtable;
            DailyMissionTemp newMission = new DailyMissionTemp();
            newMission.missionID =(int) missionHashTable["id"];
            newMission.missionName = (string)(missionHashTable["desc"]);
            newMission.totalCount = (int)missionHashTable["tCount"];
        
            newMission.setCount((int)missionHashTable["cCount"]);
            newMission.missionLvl = (int)(missionHashTable["size"]);
            newMission.inCoolDown = (bool)(missionHashTable["inCoolDown"]);
            if (newMission.inCoolDown)
            {
                // cdEndTime is in milliseconds and the local timestamp is in seconds, so this
                // stores seconds remaining. For example, 1000060000 ms at time 1000000 gives 60.
                newMission.coolDownEndTime = (int)(((long)missionHashTable["cdEndTime"])/1000 - WebSocketManager.GetTimeStamp());
            }

            newMission.msgObj = null;
            RewardManager.Instance.setMissions(newMission);
            
            
          

        }

        RewardManager.Instance.setMissionsUI();
         

        // Slots past the received missions but within the daily count are shown blank. For
        // example, 2 missions with a count of 3 blank slot 2.
        for (int i = missions.Count; i < dailyMissionsCount; i++)
        {
            missionItemHandler mission = ar[i].GetComponent<missionItemHandler>();
            mission.updateMissionUiAsBlank();
        }

        // Slots at or beyond dailyMissionsCount up to 3 are locked. A count of 1 locks slots 1 and
        // 2.
        for (int i = dailyMissionsCount; i < 3; i++)
        {
            missionItemHandler mission = ar[i].GetComponent<missionItemHandler>();
            mission.updateMissionUiAsLock();
        }


    }
    #endregion

    #endregion
    #region Building Intersect

    /// <summary>
    /// Packs grid coordinates as x * 46 + y. For example, (2, 5) gives 97. The packing can only be
    /// reversed while y stays in 0..45.
    /// </summary>
    public static int convertXYtoIntPos(int x, int y)
    {
        return (x) * 46 + (y);
    }


    /// <summary>
    /// Returns true when the zone cannot be used: out of bounds, past the town-hall depth limit, or
    /// overlapping a building, a wood line or a block. The piece being moved is skipped through
    /// type and index so it does not collide with itself.
    /// </summary>
    public bool isIntersect(Rect zone, BuildingHandler.BuildingTypes type, int index = 0, bool noWood = false)
    {
        // In test mode every zone counts as intersecting.
        if (this.testMode)
            return true;
        // The zone must fit between x = -2.1 and x = 287.1.
        if (zone.xMin < -2.1 || zone.xMax > 287.1)
            return true;

        // Town-hall level sets how far up buildings may reach: levels 1-2 give 1, 3-4 give 2, up
        // to 5 from level 9. Level 4 gives a yMax limit of 2 * 45 + 2.5 = 92.5.
        int rangeMax = 1;
        if (this.townHallLevel < 3)
        {
            rangeMax = 1;
        }
        else if (this.townHallLevel < 5)
        {
            rangeMax = 2;
        }
        else if (this.townHallLevel < 7)
        {
            rangeMax = 3;
        }
        else if (this.townHallLevel < 9)
        {
            rangeMax = 4;
        }
        else
        {
            rangeMax = 5;
        }
        // The depth limit applies only when a real building type is given. Type none is used for
        // blocks and skips it.
        if (type != BuildingHandler.BuildingTypes.none && (rangeMax) * 45 + (2.5f) < zone.yMax) return true;

        float pad = 0f;

        for (int i = 0; i < 5; i++)
        {
            // A slot is ignored when it has no level and is not under construction. Slots being
            // built still block placement at level 0.
            if (this.GoldStorageLevels[i] < 1 && !BuildingUpdate[BuildingHandler.BuildingTypes.goldStorage][i]) continue;
            if (type == BuildingHandler.BuildingTypes.goldStorage && index == i) continue;
            if (BuildingZones[BuildingHandler.BuildingTypes.goldStorage][i].Overlaps(zone)) return true;


        }

        for (int i = 0; i < 5; i++)
        {
            if (this.OilStorageLevels[i] < 1 && !BuildingUpdate[BuildingHandler.BuildingTypes.oilStorage][i]) continue;
            if (type == BuildingHandler.BuildingTypes.oilStorage && index == i) continue;
            if (BuildingZones[BuildingHandler.BuildingTypes.oilStorage][i].Overlaps(zone)) return true;

        }


        for (int i = 0; i < 5; i++)
        {


            if (this.GoldMineLevels[i] < 1 && !BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i]) continue; ;
            if (type == BuildingHandler.BuildingTypes.goldMine && index == i) continue;
            if (BuildingZones[BuildingHandler.BuildingTypes.goldMine][i].Overlaps(zone)) return true;

        }

        for (int i = 0; i < 5; i++)
        {
            if (this.OilDrillLevels[i] < 1 && !BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][i]) continue;
            if (type == BuildingHandler.BuildingTypes.oilDrill && index == i) continue;
            if (BuildingZones[BuildingHandler.BuildingTypes.oilDrill][i].Overlaps(zone)) return true;

        }

        for (int i = 0; i < 2; i++)
        {
            if (this.BarracksLevel[i] < 1 && !BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i]) continue;
            if (type == BuildingHandler.BuildingTypes.barracks && index == i) continue;
            if (BuildingZones[BuildingHandler.BuildingTypes.barracks][i].Overlaps(zone)) return true;


        }

        for (int i = 0; i < 1; i++)
        {
            if (this.oilBarracksLevel[i] < 1 && !BuildingUpdate[BuildingHandler.BuildingTypes.oilBarracks][i]) continue;
            if (type == BuildingHandler.BuildingTypes.oilBarracks && index == i) continue;
            if (BuildingZones[BuildingHandler.BuildingTypes.oilBarracks][i].Overlaps(zone)) return true;

        }

        // The single town hall, inventory, armory and lab are always checked at slot 0 unless the
        // moving piece is that building.
        if (type != BuildingHandler.BuildingTypes.townHall)
            if (BuildingZones[BuildingHandler.BuildingTypes.townHall][0].Overlaps(zone)) return true;
        if (type != BuildingHandler.BuildingTypes.inventory)
            if (BuildingZones[BuildingHandler.BuildingTypes.inventory][0].Overlaps(zone)) return true;
        // For armory and lab, any exception from the zone lookup is ignored, so a missing zone
        // counts as no overlap.
        if (type != BuildingHandler.BuildingTypes.armory)
            try
            {
                if (BuildingZones[BuildingHandler.BuildingTypes.armory][0].Overlaps(zone)) return true;
            }
            catch (Exception ex)
            {

            }
        if (type != BuildingHandler.BuildingTypes.lab)
            try
            {
                if (BuildingZones[BuildingHandler.BuildingTypes.lab][0].Overlaps(zone)) return true;
            }
            catch (Exception ex)
            {

            }

        // Callers that place something unaffected by wood can stop here, skipping the line tests
        // and the block loop below.
        if (noWood)
            return false;

        for (int i = 0; i < woods.Count; i++)
        {
            // Destroyed entries and woods tagged removed_wood no longer block placement.
            if (woods[i] == null)
                continue;
            if (woods[i].tag.Equals("removed_wood"))
                continue;
            C2DLine line = woods[i].GetComponent<woodSelfManager>().woodLine;
            // With pad at 0 this rectangle equals the zone, given as left, top, right, bottom. A
            // wood line blocks if either endpoint lies inside it.
            C2DRect otherZone = new C2DRect(zone.xMin - pad, zone.yMax + pad, zone.xMax + pad, zone.yMin - pad);
            if (otherZone.Contains(line.GetPointFrom()) || otherZone.Contains(line.GetPointTo()))
                return true;
            C2DPointSet tt = new C2DPointSet();
            // A line fully crossing the zone has no endpoint inside, so each of the four edges is
            // also tested for a crossing.
            if (line.Crosses(new C2DLine(zone.xMin, zone.yMin, zone.xMax, zone.yMin), (System.Collections.Generic.List<C2DPoint>)tt))
                return true;
            if (line.Crosses(new C2DLine(zone.xMin, zone.yMin, zone.xMin, zone.yMax), (System.Collections.Generic.List<C2DPoint>)tt))
                return true;
            if (line.Crosses(new C2DLine(zone.xMax, zone.yMin, zone.xMax, zone.yMax), (System.Collections.Generic.List<C2DPoint>)tt))
                return true;
            if (line.Crosses(new C2DLine(zone.xMin, zone.yMax, zone.xMax, zone.yMax), (System.Collections.Generic.List<C2DPoint>)tt))
                return true;



        }

        for (int i = 0; i < blocks.Count; i++)
        {
            BlockHandler block = blocks[i].GetComponent<BlockHandler>();

            // When placing a block (type none), the block with the same index is the one being
            // moved and is skipped.
            if (type == BuildingHandler.BuildingTypes.none && index == block.index)
            {
                continue;
            }
            if (block.zone.Overlaps(zone))
                return true;
        }
        return false;
    }

    public int GetBuildingLevel(BuildingHandler.BuildingTypes type, int index = 0)
    {
        // Single buildings return their scalar level. Indexed types read their array at index. Any
        // other type returns 0.
        switch (type)
        {
            case BuildingHandler.BuildingTypes.townHall: return this.townHallLevel;
            case BuildingHandler.BuildingTypes.barracks: return this.BarracksLevel[index];
            case BuildingHandler.BuildingTypes.oilBarracks: return this.oilBarracksLevel[index];
            case BuildingHandler.BuildingTypes.inventory: return this.inventoryLevel;
            case BuildingHandler.BuildingTypes.lab: return this.LabLevel;
            case BuildingHandler.BuildingTypes.armory: return this.ArmoryLevel;
            case BuildingHandler.BuildingTypes.goldMine: return this.GoldMineLevels[index];
            case BuildingHandler.BuildingTypes.oilDrill: return this.OilDrillLevels[index];
            case BuildingHandler.BuildingTypes.goldStorage: return this.GoldStorageLevels[index];
            case BuildingHandler.BuildingTypes.oilStorage: return this.OilStorageLevels[index];
            default: return 0;
        }
    }
    #endregion


    #region convertsaveload

    public void ConvertToMsgPack()
    {
        // Rebuilds the building list from every object tagged building, storing type, packed
        // position, index, id and level. convertTowerToString serializes playerTowerObj as it
        // stands, so running this first makes the output match the scene.
        playerTowerObj.Buildings.Clear();
        foreach (GameObject b in GameObject.FindGameObjectsWithTag("building"))
        {
            int level = b.GetComponent<BuildingHandler>().level;
            int index = b.GetComponent<BuildingHandler>().index;
            int id = b.GetComponent<BuildingHandler>().id;
            int pos = b.GetComponent<BuildingHandler>().intPosition;
            BuildingHandler.BuildingTypes type = b.GetComponent<BuildingHandler>().type;
            this.playerTowerObj.Buildings.Add(new TowerDataObject.BuildingData(type, pos, index, id, level));
        }
    }

    public void makeTowerFromObj(TowerDataObject data, bool isEnemy, Hashtable responseObject = null)
    {
        if (isEnemy)
        {
            // Enemy towers also take the raw response table. The player's own tower uses only the
            // data object.
            makeEnemyTower(data, responseObject);
        }
        else
        {
            makeTower(data);
        }

    }

    public void makeTowerFromStringForVisit(String data)
    {
        makeEnemyTowerForVisit(convertTowerFromString(data));
    }



    /// <summary>
    /// Reads the format written by convertTowerToString: six header characters, then Base64
    /// MsgPack. Empty input or any failure returns a new, empty TowerDataObject.
    /// </summary>
    public TowerDataObject convertTowerFromString(String data)
    {
        if (String.IsNullOrEmpty(data))
        {
            return new TowerDataObject();
        }

        try
        {
            String ln = data.Substring(0,6);
            // The header has the letters h, N, k and F removed before parsing. Whatever digits
            // remain give the stream's starting capacity.
            ln = ln.Replace("h", string.Empty).Replace("N", string.Empty).Replace("k", string.Empty).Replace("F", string.Empty);
            int length = Convert.ToInt32(ln);

            // The Base64 part starts at the header's length after letter removal, which is 6 when
            // the header holds only digits, as the writer produces with D6.
            byte[] towerInBytes = System.Convert.FromBase64String(data.Substring(ln.Length));

            MemoryStream stream = new MemoryStream(length);
            stream.Position = 0;
            stream.Write(towerInBytes, 0, towerInBytes.Length);
            stream.Position = 0;
            // The stream is rewound after writing so MsgPack reads from the start.
            object obj = MsgPack.Deserialize(typeof(TowerDataObject), stream);

            return (TowerDataObject)obj;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex.Message);
            return new TowerDataObject();

        }

    }
    public String convertTowerToString()
    {
        MemoryStream stream = new MemoryStream();
        // Type information is left out, so the reader must supply typeof(TowerDataObject) itself.
        var options = SerializationOptions.SuppressTypeInformation;
        MsgPack.Serialize(playerTowerObj, stream, options);
        stream.Position = 0;
        string tmp = System.Convert.ToBase64String(stream.ToArray());
        
        // The six-digit header holds the length of the stream's internal buffer, padded with
        // zeros. The reader uses it only as the starting stream capacity.
        String ln = String.Format("{0:D6}", stream.GetBuffer().Length);
        stream.Position = 0;
        return ln + tmp;



    }
    #endregion

}
