/*
 * Handles a click on one option of a pending build choice: the option either cancels the choice or
 * starts building toMakeBuilding at the position of the BuildingHandler two levels up. Clicks are
 * ignored in any tutorial state other than noTutorial. Each building type has a fixed gold or oil
 * cost, checked against GameManager's current amounts. When the player is short, a gem dialog is
 * shown, and the build request goes out with true only after the dialog callback runs. The cancel
 * path and every path that sends a request end by starting the coroutine that clears
 * potentialBuildMode and destroys the choice object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildPotentialBuildingHandler : MonoBehaviour
{
    /// <summary>
    /// When false, a click only closes the choice; when true, it builds toMakeBuilding.
    /// </summary>
    public bool buildOrNot;
    public BuildingHandler.BuildingTypes toMakeBuilding;

    /// <summary>
    /// Waits 0.2 seconds, then clears potentialBuildMode and immediately destroys the grandparent
    /// object, which also destroys this component's own object since it sits below it.
    /// </summary>
    IEnumerator disablePotentialBuildAfterAWhile()
    {
        yield return new WaitForSeconds(0.2f);
        GameManager gm = GameManager.Instance;
        gm.potentialBuildMode = false;
        DestroyImmediate(transform.parent.parent.gameObject);
    }
    void OnMouseDown()
    {
        if(TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial)
        {
            return;
        }
        GameManager gm = GameManager.Instance;
        if (!buildOrNot)
        {
            StartCoroutine(disablePotentialBuildAfterAWhile());
        }
        else
        {
            // Edit mode and potentialBuildMode are set before any cost check, so they stay set
            // even if the gem dialog is never confirmed and the choice object remains.
            GameManager.Instance.goToTowerEditMode();
            GameManager.Instance.potentialBuildMode = false;
            // Read now, while the grandparent still exists, so the lambdas below capture the
            // position.
            int pos = transform.parent.parent.GetComponent<BuildingHandler>().intPosition;
            // A building type not matched below sends nothing and leaves the choice object in
            // place.
            if (toMakeBuilding == BuildingHandler.BuildingTypes.goldMine)
            {
                // A gold mine costs 150 gold; with 100 gold the dialog is asked for the gems worth
                // the 50 missing.
                if (gm.currentGold < 150)
                {
                    // The request with true and the cleanup coroutine run only inside the dialog
                    // callback.
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeGoldMineRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(150-gm.currentGold), false, false);
                }
                else
                {
                    // With enough gold, the request goes out with false and the choice closes.
                    gm.sendMakeGoldMineRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
            else if (toMakeBuilding == BuildingHandler.BuildingTypes.oilDrill)
            {
                // An oil drill also costs 150 gold.
                if (gm.currentGold < 150)
                {
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeOilDrillRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(150-gm.currentGold), false, false);
                }
                else
                {
                    gm.sendMakeOilDrillRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
            else if (toMakeBuilding == BuildingHandler.BuildingTypes.barracks)
            {
                // Barracks, oil storage and gold storage each cost 200 gold.
                if (gm.currentGold < 200)
                {
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeBarracksRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(200-gm.currentGold), false, false);
                }
                else
                {
                    gm.sendMakeBarracksRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
            else if (toMakeBuilding == BuildingHandler.BuildingTypes.oilBarracks)
            {
                // Oil barracks is the only cost paid in oil (1000), so the gems come from
                // getRequiredGemForOil and the dialog's third flag is true.
                if (gm.currentOil < 1000)
                {
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeOilBarracksRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForOil(1000-gm.currentOil),true, false);
                }
                else
                {
                    gm.sendMakeOilBarracksRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }

            else if (toMakeBuilding == BuildingHandler.BuildingTypes.oilStorage)
            {
                if (gm.currentGold < 200)
                {
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeOilStorageRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(200-gm.currentGold), false, false);
                }
                else
                {
                    gm.sendMakeOilStorageRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
            else if (toMakeBuilding == BuildingHandler.BuildingTypes.goldStorage)
            {
                if (gm.currentGold < 200)
                {
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeGoldStorageRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(200-gm.currentGold), false, false);
                }
                else
                {
                    gm.sendMakeGoldStorageRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
	        else if (toMakeBuilding == BuildingHandler.BuildingTypes.lab)
            {
                // A lab costs 25000 gold.
                if (gm.currentGold < 25000)
                {
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeLabRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(25000-gm.currentGold), false, false);
                }
                else
                {
                    gm.sendMakeLabRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
		    else if (toMakeBuilding == BuildingHandler.BuildingTypes.armory)
            {
                // An armory needs 25000 gold and 10000 oil; being short of either opens the
                // dialog, with the fourth flag true.
                if (gm.currentGold < 25000 || gm.currentOil < 10000)
                {
                    // The gems for both shortfalls are added together. A resource that is already
                    // covered gives a zero or negative difference, e.g. 30000 gold gives -5000 for
                    // gold.
                    GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemToGoldDialog(()=>{
                        gm.sendMakeArmoryRequest(pos, true);
                        StartCoroutine(disablePotentialBuildAfterAWhile());
                    },gm.getRequiredGemForGold(25000-gm.currentGold) + gm.getRequiredGemForOil(10000 - gm.currentOil),false,true);
                }
                else
                {
                    gm.sendMakeArmoryRequest(pos, false);
                    StartCoroutine(disablePotentialBuildAfterAWhile());
                }
            }
        }
    }
}
