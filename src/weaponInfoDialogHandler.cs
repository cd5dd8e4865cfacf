using UnityEngine;
using System.Linq;

/// <summary>
/// The info dialog (WeaponInfoDialog) for a weapon or a block: a "title" with name and level, an
/// "icon", and the stat names in "description" beside their values in "values", one per line,
/// from PatchManager's static data.
/// </summary>
public class weaponInfoDialogHandler : MonoBehaviour {

    /// <summary>
    /// index is the WeaponManager.WeaponType; the stats are those of the player's current level of
    /// it, in the lines weapon_description names: build cost, barracks level, build time, space.
    /// </summary>
    public void UpdateInfoDialog(int index)
    {
        WeaponManager.WeaponType type = (WeaponManager.WeaponType)index;
        int level = WeaponManager.Instance.getWeaponLevel(type);
        WeaponSD sd = PatchManager.Instance.weaponSDs[index][level];
        // The weapon names in ShowableMessages run from Granite in WeaponType order.
        string title = LanguageManager.Instance.GetText((LanguageManager.ShowableMessages)((int)LanguageManager.ShowableMessages.Granite + index));
        setTitle(title, level);
        transform.Find("icon").GetComponent<tk2dSprite>().spriteId = WeaponManager.Instance.getSpriteIdForWeapon(type);
        transform.Find("description").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.weapon_description);
        transform.Find("values").GetComponent<tk2dTextMesh>().text = sd.buildingCost + "\n" + sd.barracksLevelRequired + "\n" +
            GameManager.Instance.stilizeTime(sd.buildingTime, true) + "\n" + sd.housingSpace;
    }

    /// <summary>
    /// Shows a block's health, gold and oil cost, range and ammo at the given level.
    /// </summary>
    public void UpdateInfoDialogForBlock(BlockHandler.BlockType type, int level)
    {
        BlockStaticData sd = PatchManager.Instance.blockSDs.First(t => t.type == (int)type && t.level == level);
        BlockPhysicStaticData physic = PatchManager.Instance.blockPhysicalSDs.First(t => t.type == (int)type && t.level == level);
        string title = PatchManager.Instance.getBlockNameByType(type);
        setTitle(LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian(title) : title, level);
        transform.Find("icon").GetComponent<tk2dSprite>().spriteId = BlockForgeHandler.getBlockSpriteIdByType(type);
        transform.Find("description").GetComponent<tk2dTextMesh>().text =
            LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.health) + "\n" +
            LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.gold) + "\n" +
            LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Oil) + "\n" +
            LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Radius) + "\n" +
            LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Ammo);
        transform.Find("values").GetComponent<tk2dTextMesh>().text = physic.health + "\n" + sd.goldCost + "\n" + sd.oilCost + "\n" +
            physic.range + "\n" + physic.ammo;
    }

    /// <summary>
    /// Right-to-left puts the level number first, as infoDialogHandler does for buildings.
    /// </summary>
    void setTitle(string title, int level)
    {
        transform.Find("title").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.IsRTL()
            ? level + " " + LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.level) + " " + title
            : title + " " + LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.level) + " " + level;
    }
}
