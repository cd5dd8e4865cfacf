/*
 * Opens info dialogs through the displayMenu on InterfaceManager. One dialog is for the weapon at
 * index, the other for the block given by typeifBlock and levelifBlock. Both do nothing in
 * tutorial mode.
 */
using UnityEngine;

public class weaponInfoButtonHandler : MonoBehaviour {


    public int index;
    public BlockHandler.BlockType typeifBlock;
    public int levelifBlock;
    public GameManager gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

    void showWeaponInfoDialog()
    {
        if (!gm.toutorialMode)
        {
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().showWeaponInfoDialogByIndex(index);
		}
    }

    void showBlockInfoDialog()
    {
        if (!gm.toutorialMode)
        {
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().showBlockInfoDialogByIndex(typeifBlock, levelifBlock);
		}
    }
}
