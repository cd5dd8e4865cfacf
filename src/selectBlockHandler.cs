/*
 * Handles a click on a block list item built by BlockForgeHandler.insertBlocks, in one of three
 * modes set there. Placement items either add an available block to the tower or start dragging a
 * block already on it. Upgrade and forge items prepare the armory screen: they call
 * selectBlockUpdate or selectBlock, relabel the Submit button with its costs, and pass the
 * matching block data to setArmory.
 */
using System.Linq;
using UnityEngine;

public class selectBlockHandler : MonoBehaviour
{
    public GameObject armoryMain;

    public Color BlockColor;

    public int spritId;

    /// <summary>
    /// True for upgrade-list items; items with this false go to selectBlock to forge a new block.
    /// </summary>
    public bool Updating;

    public BlockHandler.BlockType type;

    public BlockItem thisBlock;

    /// <summary>
    /// True for placement-list items; for these, insertBlocks sets available to whether the block
    /// is off the tower.
    /// </summary>
    public bool placment;

    public int blockId;

    public bool available = true;

    public void seleckBlock()
    {
        // Unavailable placement items are blocks already on the tower; other unavailable items do
        // nothing.
        if (!this.available)
        {
            if (this.placment)
            {
                GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideBlockPlacmentMenu();
                // Finds the tower block with this item's id; First throws if none exists.
                BlockHandler component = GameManager.Instance.blocks.First((GameObject t) => t.GetComponent<BlockHandler>().id == this.blockId).GetComponent<BlockHandler>();
                component.downCalled = true;
                component.firstOfDrag = true;
                GameManager.buildingSelectionBann = false;
                // The pointer is projected at the item's screen depth and turned into viewport
                // coordinates, stored as the block's first mouse position before OnMouseUp is sent
                // to it.
                Vector3 vector = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
                Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, vector.z);
                component.mouseFirstPos = Camera.main.ScreenToViewportPoint(position);
                component.gameObject.SendMessage("OnMouseUp");
            }
            return;
        }
        if (this.placment)
        {
            GameManager.Instance.addBlocktoTower(this.blockId, this.type,thisBlock);
            GameObject.Find("InterfaceManager").GetComponent<displayMenu>().hideBlockPlacmentMenu();
            return;
        }
        BlockForgeHandler component2 = this.armoryMain.GetComponent<BlockForgeHandler>();
        if (this.Updating)
        {
            // A level 7 block returns before anything changes, so no level 8 data is looked up
            // below.
            if (this.thisBlock.level == 7)
            {
                return;
            }
            component2.selectBlockUpdate(base.GetComponent<tk2dSprite>().spriteId);
        }
        else
        {
            component2.selectBlock(this.BlockColor, this.spritId);
        }
        if (!this.Updating)
        {
            this.armoryMain.transform.Find("Submit").GetComponent<tk2dSprite>().SetSprite(15);
            this.armoryMain.transform.Find("Submit").transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.forge, true);
            this.armoryMain.transform.Find("gold_for_update_armory").GetComponent<tk2dTextMesh>().text = "0";
            this.armoryMain.transform.Find("oil_for_update_armory").GetComponent<tk2dTextMesh>().text = "0";
        }
        else
        {
            if (this.thisBlock.level == 7)
            {
                return;
            }
            this.armoryMain.transform.Find("Submit").GetComponent<tk2dSprite>().SetSprite(14);
            this.armoryMain.transform.Find("Submit").transform.GetChild(0).GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.Upgrade, true);
            // The costs shown are those of the next level; for example, a level 3 block shows its
            // level 4 costs.
            this.armoryMain.transform.Find("gold_for_update_armory").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.blockSDs.First((BlockStaticData t) => t.type == this.thisBlock.type && t.level == this.thisBlock.level + 1).goldCost + string.Empty;
            this.armoryMain.transform.Find("oil_for_update_armory").GetComponent<tk2dTextMesh>().text = PatchManager.Instance.blockSDs.First((BlockStaticData t) => t.type == this.thisBlock.type && t.level == this.thisBlock.level + 1).oilCost + string.Empty;
        }
        if (this.Updating)
        {
            // Expects a next-level row for this type; ToList()[0] throws when there is none.
            BlockStaticData blockStaticData = (from t in PatchManager.Instance.blockSDs
                                               where t.type == this.thisBlock.type && t.level == this.thisBlock.level + 1
                                               select t).ToList<BlockStaticData>()[0];
            // The row takes the player's block id, so the data passed on carries this block's id.
            blockStaticData.id = (int)this.thisBlock.id;
            component2.setArmory(blockStaticData, blockStaticData.goldCost, blockStaticData.oilCost, GameManager.Instance.currentGold, GameManager.Instance.currentOil);
        }
        else
        {
            // Forge items use the level 1 row of this item's type, which startForge sends as a
            // forge request.
            BlockStaticData blockStaticData2 = (from t in PatchManager.Instance.blockSDs
                                                where t.type == (int)this.type && t.level == 1
                                                select t).ToList<BlockStaticData>()[0];
            component2.setArmory(blockStaticData2, blockStaticData2.goldCost, blockStaticData2.oilCost, GameManager.Instance.currentGold, GameManager.Instance.currentOil);
        }
    }
}
