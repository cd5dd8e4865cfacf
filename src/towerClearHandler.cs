/*
 * Handles the castle editor's actions: clearing, testing, resetting, saving and undoing the
 * player's tower, and moving the thrower between its left and right spawn points. The editing
 * actions work through the GameManager and dotSystemMaker found in Start. Clear, play, reset and
 * undo return early in tutorial mode. playtower switches into test mode; returnToEditing switches
 * back and calls resetTower last, so the tower is rebuilt from gm.playerTowerObj. The position
 * methods move the throwerPos marker, adjust a single existing thrower, then call
 * GameManager.targetToThrowerPos.
 */
using UnityEngine;

public class towerClearHandler : MonoBehaviour
{
    GameManager gm;

    dotSystemMaker dsm;
    // Use this for initialization
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        dsm = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
    }

    static System.Action alx;
    
    void clearTower()
    {        
        Debug.Log ("clearTower");
        // Tutorial mode blocks clearing entirely; no dialog is shown.
        if (gm.toutorialMode)
        {
            return;
        }

        // The first delegate runs only when the player confirms, and the empty second one runs on
        // refusal. On confirm the tower and its stored wood positions are cleared locally and
        // weight goes to 0. The castle is marked unsaved and a REMOVE_ALL_PLUNKS command is sent
        // over the WebSocket. The prompt is chosen by IsRTL.
        GameObject.Find("yesNo").GetComponent<yesNoHandler>().ShowYesNoDialog(delegate {
            GameObject.Find("Managers").GetComponent<dotSelectionManager>().UnselectLast();
            
            gm.destroyTower();
            gm.playerTowerObj.woodsPosition.Clear();
            gm.towerWeight = 0;
            gm.unsavedCastle = true;
            gm.updateUiNumbers(false);
            dsm.unselectAll();

            GeneralWebSocketMessage msg = new GeneralWebSocketMessage();
            msg.command = (int)WebSocketCommand.Command.REMOVE_ALL_PLUNKS;
            WebSocketManager.Instance.ConvertToMsgPckAndSend(msg);
        },delegate {
        }, LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("تمام قلعه را پاک میﮐنیم\n (این عمل قابل بازگشت نیست) !!!") : "Clear the Castle ??", false);
    }

    public void returnToEditing()
    {
        GameManager.Instance.showCityUI();
        GameManager.Instance.ShowProfileUI();
        gm.removeAllBulletsAndThrowers();
        dsm.unselectAll();
        gm.resetBattleUi();
        gm.showTowerEditUI();
        gm.HideAttackUI();
        gm.goToTowerEditMode();
        // testMode is cleared before resetTower so that resetTower's test-mode branch, which
        // refreshes woods and stabilizes the tower, is skipped on the way back to editing.
        gm.testMode = false;
        resetTower();
    }

    void playtower()
    {
        // Hiding the UI and resetting the thrower to the left spawn point happen before the
        // tutorial check, so they also apply in tutorial mode; the remaining steps do not.
        GameManager.Instance.hideCityUI();
        GameManager.Instance.HideProfileUI();
        defaultLeftThrowerPosition();
        if (gm.toutorialMode)
        {
            return;
        }

        gm.testMode = true;
        gm.setDotsVisible(false);
        gm.stablizeTower(false);
        dsm.unselectAll();
        gm.hideTowerEditUI();
        gm.ShowAttackUI();
        WeaponManager.Instance.makeWeaponListInBattle(true, false);
        gm.unsavedCastle = true;
    }

    void resetTower()
    {
        Debug.Log ("resetTower");
        if (gm.toutorialMode)
        {
            return;
        }

        gm.removeAllBulletsAndThrowers();
        gm.resetBattleUi();

        gm.destroyTower();
        // The tower is destroyed and then built again from gm.playerTowerObj.
        gm.makeTower(gm.playerTowerObj);
        gm.UpdateBuildingStates();
        gm.updateUiNumbers(false);
        dsm.unselectAll();

        if (gm.testMode)
        {
            gm.refreshwoods(false);
            gm.stablizeTower(false);
        }
        gm.unsavedCastle = true;
    }


    void saveTower()
    {
        gm.sendSaveCastleRequest();
        dsm.unselectAll();
    }

    public void changeThrowerPosToRight()
    {
        GameObject.Find("throwerPos").transform.position = new Vector3(633.0f, 90.7f, 0.0f);

        GetComponent<tk2dSlicedSprite>().color = new Color32(255, 52, 52, 255);
        GameObject.Find("leftPositionAttack").GetComponent<tk2dSlicedSprite>().color = new Color(135, 135, 135, 255);

        GameObject[] throwers = GameObject.FindGameObjectsWithTag("thrower");
        // Thrower adjustment runs only when exactly one thrower exists; with none or several, only
        // the marker and the button colors change.
        if (throwers.Length == 1)
        {
            GameObject go = throwers[0];
            // A thrower whose name contains Keshti is destroyed rather than moved. Then each
            // battleWeaponButton whose type is spear is sent makeThrowerInPosition to create a
            // thrower at the new marker.
            if (go.name.Contains("Keshti"))
            {
                Destroy( throwers[0].gameObject );

                GameObject[] btns = GameObject.FindGameObjectsWithTag("battleWeaponButton");

                for (int i=0; i < btns.Length; i++)
                {
                    if (btns[i].GetComponent<BattleWeaponButtonHandler>().type == WeaponManager.WeaponType.spear)
                    {
                        btns[i].SendMessage("makeThrowerInPosition");
                    }
                }
            }
            else
            {
                // A thrower on the left (local x below 0) is moved to the right point and mirrored
                // by negating its x scale, so 1 becomes -1. A thrower already on the right is left
                // alone, so it is not flipped twice.
                if (go.transform.localPosition.x < 0)
                {
                    go.transform.position = new Vector3(633.0f, 90.7f, 0); 
                    go.transform.localScale = new Vector3(-go.transform.localScale.x, go.transform.localScale.y, 1);
                    DragAndShootKesh dass = go.transform.GetComponentInChildren<DragAndShootKesh>();
                    if (dass != null)
                    {

                        dass.makeBulletAfterChangePos();
                    }
                }
            }

        }
        GameManager.Instance.targetToThrowerPos();
    }

    public void changeThrowerPosToLeft()
    {
        GameObject.Find("throwerPos").transform.position = new Vector3(-327.0f, 90.7f, 0.0f);

        GetComponent<tk2dSlicedSprite>().color = new Color32(255, 52, 52, 255);
        GameObject.Find("rightPositionAttack").GetComponent<tk2dSlicedSprite>().color = new Color(135, 135, 135, 255);

        GameObject[] throwers = GameObject.FindGameObjectsWithTag("thrower");
        if (throwers.Length == 1)
        {
            GameObject go = throwers[0];

            if (go.name.Contains("Keshti"))
            {

                Destroy(throwers[0].gameObject);

                GameObject[] btns = GameObject.FindGameObjectsWithTag("battleWeaponButton");

                for (int i = 0; i < btns.Length; i++)
                {
                    if (btns[i].GetComponent<BattleWeaponButtonHandler>().type == WeaponManager.WeaponType.spear)
                    {
                        btns[i].SendMessage("makeThrowerInPosition");
                    }
                }
            }
            else
            {
                // Mirror of the right-side case: only a thrower at local x above 0 is moved and
                // flipped.
                if (go.transform.localPosition.x > 0)
                {
                    go.transform.position = new Vector3(-327.0f, 90.7f, 0);
                    go.transform.localScale = new Vector3(-go.transform.localScale.x, go.transform.localScale.y, 1);
                    DragAndShootKesh dass = go.transform.GetComponentInChildren<DragAndShootKesh>();
                    if (dass != null)
                    {
                        dass.makeBulletAfterChangePos();
                    }
                }
            }

            

           
        }
        GameManager.Instance.targetToThrowerPos();
    }

    public void defaultLeftThrowerPosition()
    {
        GameObject.Find("throwerPos").transform.position = new Vector3(-327.0f, 90.7f, 0.0f);

        GameObject.Find("leftPositionAttack").GetComponent<tk2dSlicedSprite>().color = new Color32(255, 52, 52, 255);
        GameObject.Find("rightPositionAttack").GetComponent<tk2dSlicedSprite>().color = new Color(135, 135, 135, 255);
    }
    void undo()
    {
        if (gm.toutorialMode)
        {
            return;
        }

        dsm.unselectAll();

        // The last wood is removed from the stored tower data and the whole tower is rebuilt from
        // it.
        gm.removeLastWoodFromTowerFile();
        gm.makeTower(gm.playerTowerObj);
        
        gm.unsavedCastle = true;        
    }
}
