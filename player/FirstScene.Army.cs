// The first scene's barracks and lab dialogs: the weapon build buttons and the queue's buttons, the lab's chosen item
// panel and its finish buttons, as blank placeholders with the game's components.
using UnityEngine;

public static partial class FirstScene
{
    static void Army(GameManager gm)
    {
        // The barracks dialog: the place for its build buttons, the button WeaponManager copies for each weapon, and
        // the queue's start, finish and cancel buttons.
        Make("BarracksDialog/Barracks/ScrollableArea_Vertical/weaponBuildingButtonsPosition");
        Make("ticketPositionerInWeapon");
        gm.GetComponent<WeaponManager>().weaponBuildButtonTemplate = Prefab("weaponBuildButton", typeof(tk2dSprite), typeof(BoxCollider), typeof(makeWeaponButtonHandler));
        foreach (string part in new[] { "icon", "priceBack" })
            Make("weaponBuildButton/" + part, typeof(tk2dSprite));
        foreach (string part in new[] { "price", "level", "count" })
            Make("weaponBuildButton/" + part, typeof(tk2dTextMesh));
        Make("weaponBuildButton/info", typeof(BoxCollider));
        Make("ammoSpace", typeof(Animator));
        Make("startMakeWeponsButton", typeof(makeWeaponButtonHandler));
        Make("gemToFinishWeaponParent", typeof(gemToFinishButtonHandler));

        // The lab dialog: its buttons' info rows, the chosen item's panel, its update button, and the finish buttons
        // (gems; tickets, listed in the lab's content).
        LabUpdateButtonHandler labButton = Find("labButton").GetComponent<LabUpdateButtonHandler>();
        labButton.stringsDisplayTitle = Prefab("LabTitle", typeof(tk2dTextMesh));
        labButton.stringsDisplayDescription = Prefab("LabInfo", typeof(tk2dTextMesh));
        Make("labInfoPosition/name", typeof(tk2dTextMesh));
        Make("goldPrice/icon", typeof(tk2dSprite));
        Make("goldPrice", typeof(tk2dTextMesh));
        Make("inLabSelectedItemSpriteHolder", typeof(tk2dSprite));
        Make("inLabTotalUpdateButton/time", typeof(tk2dTextMesh));
        Make("inLabTotalUpdateButton", typeof(tk2dSlicedSprite), typeof(LabUpdateButtonHandler));
        Make("vipIconForLab", typeof(tk2dSprite));
        Make("gemToFinishLab", typeof(gemToFinishButtonHandler));
        Make("videoForFinishLab/logo", typeof(tk2dSprite));
        Make("videoForFinishLab", typeof(gemToFinishButtonHandler)).GetComponent<gemToFinishButtonHandler>().ticket = true;
        Tickets("LabDialog/lab/InLabContent");
    }
}
