/*
 * Clears the building selection when a click is released on this object, but only outside the
 * blocked modes below.
 */
using UnityEngine;

public class unselectHandler : MonoBehaviour {

    public GameManager gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseUp()
    {
        // The tutorial battle step, tutorial mode, attack, battle, building or visit mode each
        // stop the click before the selection changes.
        if (TutorialManager.Instance.state == TutorialManager.TutorialState.teachBattling)
        {
            return;
        }
        if (gm.toutorialMode)
        {
            return;
        }

        if (gm.attackMode)
        {
            return;
        }

        if (gm.battleMode)
        {
            return;
        }

        if (gm.buildingMode)
        {
            return;
        }

        if (gm.visitMode)
        {
            return;
        }

        // -1 and none mark that no building is selected.
        gm.selectedBuildingId = -1;
        gm.selectedBuildingIndex = -1;
        gm.selectedBuildingName = BuildingHandler.BuildingTypes.none;

        // Outside tower editing, the dots are hidden and, unless testing, the bottom menus are
        // hidden and shown again. In tower editing outside test mode, the building and block UI is
        // hidden, and the edit UI returns only when no wood is selected.
        if (!gm.towerEditingMode)
        {
			GameManager.Instance.setDotsVisible (false);


            if (!gm.testMode) 
            {
				gm.HideBottomMenus();
				gm.ShowBottomMenus();
            }
        }
        else
        {
            if (!gm.testMode)
            {
                gm.hideBulidingAndBlock();

                if (GameObject.Find("Managers").GetComponent<dotSelectionManager>().LastSelectedWood == null)
                {
                    GameManager.Instance.showTowerEditUI();
                }
            }
        }
    }
}
