/*
 * Builds the lab upgrade menu as a grid of buttons cloned from one prefab: twenty-one weapon
 * buttons, then five material buttons, four per row. Start fills in the price and info-panel
 * objects by scene lookup when they were not assigned. prepareLabMenu then hands those two objects
 * to every button's LabUpdateButtonHandler. For each slot it reads the current level from
 * WeaponManager or GameManager, and prices and stat tables from PatchManager. It puts the button
 * in one of three states: maxed, unavailable, or upgradable with a price and label/value stat
 * pairs. Start must run before prepareLabMenu when the fields depend on the lookup.
 */
using System;
using UnityEngine;

public class LabHandler : MonoBehaviour
{
    /// <summary>
    /// Object shown as the price display. It is copied into every button handler created in
    /// prepareLabMenu, so it must be set before that method runs. If left empty in the inspector,
    /// Start finds it by the scene name "goldPrice".
    /// </summary>
    public GameObject priceContainer;

    /// <summary>
    /// Template cloned for every button. It must carry a LabUpdateButtonHandler and a tk2dSprite,
    /// plus children named "level", "flesh" and "price". "levelBack" and "icon" must be siblings of
    /// "level", because the code reaches them through that child's parent.
    /// </summary>
    public GameObject weapoonButtonPrefab;

    /// <summary>
    /// Info panel passed to each button handler. When Start has to look it up, it also hides that
    /// panel's children.
    /// </summary>
    public GameObject labPositioner;

    /// <summary>
    /// Resolves the two shared objects by scene name only when they are null, so values assigned in
    /// the inspector win. GameObject.Find only returns active objects, so both must be active in
    /// the scene when Start runs.
    /// </summary>
    void Start()
    {
        if (priceContainer == null)
        {
            priceContainer = GameObject.Find("goldPrice");
        }
        // The child-hiding pass is inside this branch, so it happens only when the positioner came
        // from the lookup. A positioner assigned in the inspector keeps its children as they were.
        // If the lookup returns null, the childCount access below throws.
        if (labPositioner == null)
        {
            labPositioner = GameObject.Find("labInfoPosition");
            for (int i = 0; i < labPositioner.transform.childCount; i++)
            {
                // Every child whose name is not exactly "GameObject" is deactivated, and a child
                // with that name stays in its current active state. For example, children
                // "GameObject", "title" and "stats" leave only "GameObject" untouched.
                if (!labPositioner.transform.GetChild(i).name.Equals("GameObject"))
                {
                    labPositioner.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole menu on each call. It clears the content holder, then lays out the weapon
    /// grid and the material row beneath it. Each button is configured from live level data at the
    /// time of the call, so prices and states are only as fresh as the last call. Upgradable
    /// buttons also receive the values their handler needs: name, type tag, price, weapon type and
    /// stat list.
    /// </summary>
    public void prepareLabMenu()
    {
        // Scroll extents are fixed numbers rather than computed from the grid. Changing the button
        // count, the 18-unit row step or the four-per-row rule means updating them by hand to keep
        // every row reachable.
        GetComponent<tk2dUIScrollableArea>().ContentLength = 146;
        GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 47;

        // Unity's Destroy takes effect at the end of the frame. The old buttons are therefore
        // still children while the new ones are parented below, and they disappear only after this
        // call returns.
        Transform contenter = this.transform.FindChild("InLabContent");
        foreach (Transform content in contenter)
        {
            Destroy(content.gameObject);
        }
        // Grid cursor in local units. Each button moves x by 16, and each new row resets x to 10
        // and lowers y by 18.
        int xOff = 10;
        int yOff = -10;
        // Each index from 0 to 20 is cast to WeaponType. The enum's integer values decide which
        // weapon each slot shows and which switch case fills its stats.
        for (int i = 0; i < 21; i++)
        {
            // The clone is created at the origin and then reparented. Its final place comes only
            // from the localPosition set a few lines below.
            GameObject bt = GameObject.Instantiate(weapoonButtonPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // Both shared objects go to the handler before any branch runs. The handler may still
            // be destroyed later if the weapon turns out to be maxed or unavailable.
            bt.GetComponent<LabUpdateButtonHandler>().labPositioner = this.labPositioner;
            bt.GetComponent<LabUpdateButtonHandler>().priceContainer = priceContainer;
            bt.transform.parent = this.transform.FindChild("InLabContent");
            Transform levelDisplayer = bt.transform.FindChild("level").GetComponent<Transform>();
            Transform fleshDisplayer = bt.transform.FindChild("flesh").GetComponent<Transform>();
            // The label shows current and next level separated by four spaces. A weapon at level 3
            // reads "3    4". The maxed and unavailable branches overwrite this text.
            int wepLevel = WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i);
            levelDisplayer.GetComponent<tk2dTextMesh>().text = wepLevel + "    " + (wepLevel + 1);
            Transform priceDispler = bt.transform.FindChild("price").GetComponent<Transform>();
            // Starts a new row before placing every fourth button. Index 0 sits at (10,-10), 3 at
            // (58,-10), 4 wraps to (10,-28), and 20 lands alone on the sixth row at (10,-100).
            if (i % 4 == 0 && i != 0)
            {
                xOff = 10;
                yOff += -18;
            }
            bt.transform.localPosition = new Vector3(xOff, yOff, 0);
            xOff += 16;
            // Default sprite per weapon type. The granite and zapper cases further down replace it
            // with fixed sprite ids.
            bt.GetComponent<tk2dSprite>().spriteId = WeaponManager.Instance.getSpriteIdForWeapon((WeaponManager.WeaponType)i);
            // Maxed test: the current level is at or above the last level PatchManager lists for
            // this weapon. The label then keeps only the current level, the price reads "Max", and
            // the handler is removed.
            if (WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) >= PatchManager.Instance.getWeaponLastLevel((WeaponManager.WeaponType)i))
            {
                fleshDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty;
                levelDisplayer.GetComponent<tk2dTextMesh>().text = wepLevel + string.Empty;
                priceDispler.GetComponent<tk2dTextMesh>().text = "Max";
                Destroy(bt.GetComponent<LabUpdateButtonHandler>());
            }
            else
            {
                // Holds the current level, which is used as the index into weaponSDs when checking
                // the barracks requirement for the next purchase.
                int nextLevelToBuy = WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i);
                // Unavailable when the level is 0, or when the required barracks level exceeds
                // what the player has. The || short-circuits, so weaponSDs is never indexed at 0.
                // Indexes below 11 compare against the higher of the two BarracksLevel entries,
                // and indexes above 10 against oilBarracksLevel[0]. For example, a requirement of
                // 5 with BarracksLevel {3, 4} makes the slot unavailable.
                if (nextLevelToBuy == 0 || (i<11 && PatchManager.Instance.weaponSDs[i][nextLevelToBuy].barracksLevelRequired > Mathf.Max(GameManager.Instance.BarracksLevel[0], GameManager.Instance.BarracksLevel[1])) || (i >10 && PatchManager.Instance.weaponSDs[i][nextLevelToBuy].barracksLevelRequired > GameManager.Instance.oilBarracksLevel[0]))
                {
                    fleshDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty;
                    levelDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty;
                    // The level background and icon are hidden by scaling them to zero rather than
                    // deactivating them.
                    levelDisplayer.transform.parent.Find("levelBack").localScale = Vector3.zero;
                    levelDisplayer.transform.parent.Find("icon").localScale = Vector3.zero;
                    priceDispler.GetComponent<tk2dTextMesh>().text = "N/A";
                    // Dims the unavailable button to 40% grey. The handler is then removed, so the
                    // button carries none of the upgrade data set elsewhere.
                    bt.GetComponent<tk2dSprite>().color = new Color(.4f, .4f, .4f);
                    Destroy(bt.GetComponent<LabUpdateButtonHandler>());
                }
                else
                {
                    // The cost icon uses the same index split as the barracks check: sprite 56 for
                    // indexes above 10, sprite 34 for the rest.
                    levelDisplayer.transform.parent.Find("icon").GetComponent<tk2dSprite>().spriteId = i > 10 ? 56 : 34;
                    // The shown price and the stored price use the same formula: PatchManager's
                    // price for the current level, times the discount multiplier, rounded up. A
                    // price of 333 with a multiplier of 0.9 gives 299.7, shown and charged as 300.
                    priceDispler.GetComponent<tk2dTextMesh>().text = string.Empty + (int)Mathf.Ceil(PatchManager.Instance.getWeaponUpdatePrice((WeaponManager.WeaponType)i, WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i)) * GameManager.Instance.getVipDiscountMulter());
                    bt.GetComponent<LabUpdateButtonHandler>().wepName = WeaponManager.getWeaponNameByType((WeaponManager.WeaponType)i);
                    bt.GetComponent<LabUpdateButtonHandler>().type = "weapon";
                    bt.GetComponent<LabUpdateButtonHandler>().price = (int)Mathf.Ceil(PatchManager.Instance.getWeaponUpdatePrice((WeaponManager.WeaponType)i, WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i)) * GameManager.Instance.getVipDiscountMulter());
                    bt.GetComponent<LabUpdateButtonHandler>().wepType = (WeaponManager.WeaponType)i;
                    // Each case adds label/value pairs to the handler's information list, in the
                    // order they are shown. Labels come from LanguageManager. Mass and damage are
                    // multiplied by 100 before display, so a mass of 0.25 reads "25". Other stats
                    // are shown as stored.
                    switch ((WeaponManager.WeaponType)i)
                    {
                        case WeaponManager.WeaponType.granite:
                            // The stat table is keyed by (weapon name, level + 1), so the listed
                            // stats are those of the level being bought, not the current one.
                            // Tuple compares by value, so a freshly built key matches a stored
                            // entry with the same name and level.
                            Tuple<string, int> dd = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.granite), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd = PatchManager.Instance.weaponPhysicalSDs[dd];
                            // Granite replaces its default sprite with the fixed id 10.
                            bt.GetComponent<tk2dSprite>().spriteId = 10;
                            Tuple<string, string> t = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t);
                            Tuple<string, string> dmg = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Impact_power), (sd.damage * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg);
                            break;
                        // giantArrow adds weight and speed to the list. Its speed uses fixSpeed
                        // unscaled, unlike mass.
                        case WeaponManager.WeaponType.giantArrow:
                            Tuple<string, int> dd2 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.giantArrow), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd2 = PatchManager.Instance.weaponPhysicalSDs[dd2];
                            Tuple<string, string> t2 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd2.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t2);
                            Tuple<string, string> t3 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.speed), (sd2.fixSpeed) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t3);
                            Tuple<string, string> dmg2 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Impact_power), (sd2.damage * 100) + string.Empty);
                            break;
                        // stoneSpike lists weight alone.
                        case WeaponManager.WeaponType.stoneSpike:
                            Tuple<string, int> dd3 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.stoneSpike), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd3 = PatchManager.Instance.weaponPhysicalSDs[dd3];
                            Tuple<string, string> t4 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd3.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t4);
                            break;
                        // dynamite, grenade, missile and stickyBomb each list weight, radius and
                        // blast power. Radius and force are shown unscaled.
                        case WeaponManager.WeaponType.dynamite:
                            Tuple<string, int> dd4 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.dynamite), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd4 = PatchManager.Instance.weaponPhysicalSDs[dd4];
                            Tuple<string, string> t5 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd4.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t5);
                            Tuple<string, string> rr = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd4.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr);
                            Tuple<string, string> fr = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd4.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(fr);
                            break;
                        case WeaponManager.WeaponType.grenade:
                            Tuple<string, int> dd5 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.grenade), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd5 = PatchManager.Instance.weaponPhysicalSDs[dd5];
                            Tuple<string, string> t6 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd5.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t6);
                            Tuple<string, string> rrr = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd5.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rrr);
                            Tuple<string, string> frr = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd5.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(frr);
                            break;
                        case WeaponManager.WeaponType.graniteDynamite:
                            // This case keys the stat table with the literal name
                            // "DYNAMITE_GRANITE_SLICE" instead of asking WeaponManager for the
                            // name. The table entry must therefore use exactly that string.
                            Tuple<string, int> dd6 = new Tuple<string, int>("DYNAMITE_GRANITE_SLICE", WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd6 = PatchManager.Instance.weaponPhysicalSDs[dd6];
                            Tuple<string, string> t7 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd6.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t7);
                            Tuple<string, string> rr2 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd6.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr2);
                            Tuple<string, string> fr2 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd6.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(fr2);
                            break;
                        case WeaponManager.WeaponType.missile:
                            Tuple<string, int> dd7 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.missile), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd7 = PatchManager.Instance.weaponPhysicalSDs[dd7];
                            Tuple<string, string> t8 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd7.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t8);
                            Tuple<string, string> rr3 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd7.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr3);
                            Tuple<string, string> fr3 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd7.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(fr3);
                            break;
                        case WeaponManager.WeaponType.stickyBomb:
                            Tuple<string, int> dd8 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.stickyBomb), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd8 = PatchManager.Instance.weaponPhysicalSDs[dd8];
                            Tuple<string, string> t9 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd8.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t9);
                            Tuple<string, string> rr4 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd8.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr4);
                            Tuple<string, string> fr4 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd8.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(fr4);
                            break;
                        // spear lists pulling power and threshold, both unscaled, and no weight.
                        case WeaponManager.WeaponType.spear:
                            Tuple<string, int> dd9 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.spear), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd9 = PatchManager.Instance.weaponPhysicalSDs[dd9];
                            Tuple<string, string> pp = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.pulling_power), sd9.power + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(pp);
                            Tuple<string, string> t10 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.tresh_hold), (sd9.threshold) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t10);
                            break;
                        // soundBomb lists weight, radius and impact power. Damage is multiplied by
                        // 100 here, as in the other impact-power entries.
                        case WeaponManager.WeaponType.soundBomb:
                            Tuple<string, int> dd10 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.soundBomb), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd10 = PatchManager.Instance.weaponPhysicalSDs[dd10];
                            Tuple<string, string> t11 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd10.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t11);
                            Tuple<string, string> rr0 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd10.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr0);
                            Tuple<string, string> dmg0 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Impact_power), (sd10.damage * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg0);
                            break;
                        case WeaponManager.WeaponType.airStrike:
                            // airStrike also keys the table with a literal name, "AIR_MISSILE".
                            Tuple<string, int> dd11 = new Tuple<string, int>("AIR_MISSILE", WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd11 = PatchManager.Instance.weaponPhysicalSDs[dd11];
                            Tuple<string, string> tr = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd11.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(tr);
                            Tuple<string, string> rr1 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd11.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr1);
                            Tuple<string, string> dmg1 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Impact_power), (sd11.damage * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg1);
                            // The force field is shown here under the explosion-count label, not
                            // as blast power.
                            Tuple<string, string> dc = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.explosion_count), sd11.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dc);
                            break;
                        // fireArrow lists weight, fire power (dps), fire duration (dpsTime) and
                        // impact power. dps and dpsTime are shown as stored.
                        case WeaponManager.WeaponType.fireArrow:
                            Tuple<string, int> dd12 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.fireArrow), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd12 = PatchManager.Instance.weaponPhysicalSDs[dd12];
                            Tuple<string, string> t12 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd12.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t12);
                            Tuple<string, string> dmg3 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd12.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg3);
                            Tuple<string, string> dt = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd12.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt);
                            Tuple<string, string> dmg4 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Impact_power), (sd12.damage * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg4);
                            break;
                        // fireBomb lists weight, fire power and fire duration, and its force
                        // appears under the blast-power label.
                        case WeaponManager.WeaponType.fireBomb:
                            Tuple<string, int> dd13 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.fireBomb), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd13 = PatchManager.Instance.weaponPhysicalSDs[dd13];
                            Tuple<string, string> t13 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd13.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t13);
                            Tuple<string, string> dmg5 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd13.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg5);
                            Tuple<string, string> dt2 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd13.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt2);
                            Tuple<string, string> rr5 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), (sd13.force) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr5);
                            break;
                        // zapper has no weight entry. After filling its stats it switches to the
                        // fixed sprite id 27.
                        case WeaponManager.WeaponType.zapper:
                            Tuple<string, int> dd14 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.zapper), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd14 = PatchManager.Instance.weaponPhysicalSDs[dd14];
                            Tuple<string, string> rr6 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd14.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr6);
                            Tuple<string, string> dmg6 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd14.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg6);
                            Tuple<string, string> dt3 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd14.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt3);
                            bt.GetComponent<tk2dSprite>().spriteId = 27;
                            break;
                        // pyramidOfFire lists radius, fire power and fire duration.
                        case WeaponManager.WeaponType.pyramidOfFire:
                            Tuple<string, int> dd15 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.pyramidOfFire), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd15 = PatchManager.Instance.weaponPhysicalSDs[dd15];
                            Tuple<string, string> rr7 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius), sd15.radius + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(rr7);
                            Tuple<string, string> dmg7 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd15.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg7);
                            Tuple<string, string> dt4 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd15.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt4);
                            break;
                        // laser lists only fire power and fire duration.
                        case WeaponManager.WeaponType.laser:
                            Tuple<string, int> dd16 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.laser), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd16 = PatchManager.Instance.weaponPhysicalSDs[dd16];
                            Tuple<string, string> dmg8 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd16.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg8);
                            Tuple<string, string> dt5 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd16.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt5);
                            break;
                        // firePot lists weight, fire power, fire duration and impact power, with
                        // damage multiplied by 100.
                        case WeaponManager.WeaponType.firePot:
                            Tuple<string, int> dd17 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.firePot), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd17 = PatchManager.Instance.weaponPhysicalSDs[dd17];
                            Tuple<string, string> t14 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd17.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t14);
                            Tuple<string, string> dmg9 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd17.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg9);
                            Tuple<string, string> dt6 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd17.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt6);
                            Tuple<string, string> dmg10 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Impact_power), (sd17.damage * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg10);
                            break;
                        // thunderStorm lists weight, fire power, fire duration and blast power.
                        case WeaponManager.WeaponType.thunderStorm:
                            Tuple<string, int> dd18 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.thunderStorm), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd18 = PatchManager.Instance.weaponPhysicalSDs[dd18];
                            Tuple<string, string> t15 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weight), (sd18.mass * 100) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t15);
                            Tuple<string, string> dmg11 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd18.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg11);
                            Tuple<string, string> dt7 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd18.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt7);
                            Tuple<string, string> dm = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd18.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dm);
                            break;
                        case WeaponManager.WeaponType.fireSpray:
                            Tuple<string, int> dd19 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.fireSpray), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd19 = PatchManager.Instance.weaponPhysicalSDs[dd19];
                            // fireSpray shows its ammo count under the bullet-count label.
                            Tuple<string, string> t16 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Bullet_count), (sd19.ammo) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t16);
                            Tuple<string, string> dmg12 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd19.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg12);
                            Tuple<string, string> dt8 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd19.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt8);
                            break;
                        case WeaponManager.WeaponType.fireMegaBomb:
                            Tuple<string, int> dd20 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.fireMegaBomb), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd20 = PatchManager.Instance.weaponPhysicalSDs[dd20];
                            // fireMegaBomb and thunderMegaBomb show ammo under the explosion-count
                            // label, then fire power, fire duration and blast power.
                            Tuple<string, string> t17 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.explosion_count), (sd20.ammo) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t17);
                            Tuple<string, string> dmg13 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd20.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg13);
                            Tuple<string, string> dt9 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd20.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt9);
                            Tuple<string, string> dm0 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd20.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dm0);
                            break;
                        case WeaponManager.WeaponType.thunderMegaBomb:
                            Tuple<string, int> dd21 = new Tuple<string, int>(WeaponManager.getWeaponNameByType(WeaponManager.WeaponType.thunderMegaBomb), WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)i) + 1);
                            WeaponPhysicalSD sd21 = PatchManager.Instance.weaponPhysicalSDs[dd21];
                            Tuple<string, string> t18 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.explosion_count), (sd21.ammo) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(t18);
                            Tuple<string, string> dmg14 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_Power), (sd21.dps) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dmg14);
                            Tuple<string, string> dt10 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Fire_duration), (sd21.dpsTime) + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dt10);
                            Tuple<string, string> dm1 = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Blast_power), sd21.force + string.Empty);
                            bt.GetComponent<LabUpdateButtonHandler>().information.Add(dm1);
                            break;
                    }
                }
            }

        }
        // After the weapon loop the cursor sits on the last weapon row. Resetting x and dropping y
        // by 18 starts the materials on a fresh row at y = -118.
        xOff = 10;
        yOff += -18;
        // Five material slots on the same four-per-row rule. Indexes 0–3 fill the row at y = -118,
        // and index 4 wraps alone to (10,-136).
        for (int i = 0; i < 5; i++)
        {
            // Unlike the weapon loop, the handler here gets no price or type until the upgradable
            // branch. Maxed and unavailable material buttons lose the handler anyway.
            GameObject bt = GameObject.Instantiate(weapoonButtonPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            bt.transform.parent = this.transform.FindChild("InLabContent");
            Transform levelDisplayer = bt.transform.FindChild("level").GetComponent<Transform>();
            Transform priceDispler = bt.transform.FindChild("price").GetComponent<Transform>();
            bt.GetComponent<LabUpdateButtonHandler>().labPositioner = this.labPositioner;
            bt.GetComponent<LabUpdateButtonHandler>().priceContainer = priceContainer;
            if (i % 4 == 0 && i != 0)
            {
                xOff = 10;
                yOff += -18;
            }
            bt.transform.localPosition = new Vector3(xOff, yOff, 0);
            xOff += 16;
            // Each material index gets a fixed name, sprite id and one of the first five weapon
            // types as wepType. Index 0 is "WOOD" with granite and sprite 29, through index 4,
            // "RED_DIAMOND" with grenade and sprite 33.
            switch (i)
            {
                case 0:
                    bt.GetComponent<LabUpdateButtonHandler>().wepName = "WOOD";
                    bt.GetComponent<LabUpdateButtonHandler>().wepType = WeaponManager.WeaponType.granite;
                    bt.GetComponent<tk2dSprite>().spriteId = 29;
                    break;
                case 1:
                    bt.GetComponent<LabUpdateButtonHandler>().wepName = "STONE";
                    bt.GetComponent<LabUpdateButtonHandler>().wepType = WeaponManager.WeaponType.giantArrow;
                    bt.GetComponent<tk2dSprite>().spriteId = 30;
                    break;
                case 2:
                    bt.GetComponent<LabUpdateButtonHandler>().wepName = "STEEL";
                    bt.GetComponent<LabUpdateButtonHandler>().wepType = WeaponManager.WeaponType.stoneSpike;
                    bt.GetComponent<tk2dSprite>().spriteId = 31;
                    break;
                case 3:
                    bt.GetComponent<LabUpdateButtonHandler>().wepName = "DIAMOND";
                    bt.GetComponent<LabUpdateButtonHandler>().wepType = WeaponManager.WeaponType.dynamite;
                    bt.GetComponent<tk2dSprite>().spriteId = 32;
                    break;
                case 4:
                    bt.GetComponent<LabUpdateButtonHandler>().wepName = "RED_DIAMOND";
                    bt.GetComponent<LabUpdateButtonHandler>().wepType = WeaponManager.WeaponType.grenade;
                    bt.GetComponent<tk2dSprite>().spriteId = 33;
                    break;
            }
            // Level 7 is the fixed cap for every material, unlike the weapon loop, which asks
            // PatchManager for each weapon's last level. getMaterialLevelByIndex is called again
            // in each test and line below rather than stored once.
            if (GameManager.Instance.getMaterialLevelByIndex(i) == 7)
            {
                Transform fleshDisplayer = bt.transform.FindChild("flesh").GetComponent<Transform>();
                fleshDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty;
                levelDisplayer.GetComponent<tk2dTextMesh>().text = "7";
                priceDispler.GetComponent<tk2dTextMesh>().text = "Max";
                Destroy(bt.GetComponent<LabUpdateButtonHandler>());
            }
            else if (GameManager.Instance.getMaterialLevelByIndex(i) == 0)
            {
                // Level 0 makes the material unavailable: text cleared, "N/A" price, grey tint and
                // level background scaled to zero. Only the "icon" child is left at its normal
                // scale, unlike the weapon branch.
                Transform fleshDisplayer = bt.transform.FindChild("flesh").GetComponent<Transform>();
                fleshDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty;
                levelDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty;
                priceDispler.GetComponent<tk2dTextMesh>().text = "N/A";
                bt.GetComponent<tk2dSprite>().color = new Color(.4f, .4f, .4f);
                levelDisplayer.transform.parent.Find("levelBack").localScale = Vector3.zero;
                Destroy(bt.GetComponent<LabUpdateButtonHandler>());
            }
            else
            {
                // Upgradable materials show "current    next". A material at level 2 reads "2
                // 3", and the "flesh" text is left as the prefab has it.
                levelDisplayer.GetComponent<tk2dTextMesh>().text = string.Empty + GameManager.Instance.getMaterialLevelByIndex(i) + "    " + (GameManager.Instance.getMaterialLevelByIndex(i) + 1);
                // Material price follows the weapon formula: PatchManager's price for this index
                // and current level, times the discount multiplier, rounded up. A base of 120 with
                // a multiplier of 0.75 gives 90.
                priceDispler.GetComponent<tk2dTextMesh>().text = string.Empty + (int)Mathf.Ceil(PatchManager.Instance.getMaterialUpdatePrice(i, GameManager.Instance.getMaterialLevelByIndex(i)) * GameManager.Instance.getVipDiscountMulter());
                bt.GetComponent<LabUpdateButtonHandler>().price = (int)Mathf.Ceil(PatchManager.Instance.getMaterialUpdatePrice(i, GameManager.Instance.getMaterialLevelByIndex(i)) * GameManager.Instance.getVipDiscountMulter());
                // Health is read from materialSDs at level + 1, so the button shows the health of
                // the level being bought. A material at level 2 reads materialSDs[i][3].
                int dmg = PatchManager.Instance.materialSDs[i][GameManager.Instance.getMaterialLevelByIndex(i) + 1].health;
                Tuple<string, string> t = new Tuple<string, string>(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health), dmg + string.Empty);
                bt.GetComponent<LabUpdateButtonHandler>().information.Add(t);
                // "material" is set only here, so only upgradable material buttons carry this type
                // tag. Weapon buttons carry "weapon".
                bt.GetComponent<LabUpdateButtonHandler>().type = "material";
            }
        }
    }
}
