/*
 * Drives a lab item button and the shared total-update button, which carries this same component.
 * onClickMethod rebuilds the info rows under labPositioner from the information pairs. It also
 * shows the item's localized name, price, currency icon and research time. It then copies type,
 * price, wepName and wepType onto inLabTotalUpdateButton. That copy's updateOnClick does nothing
 * while a lab job runs. Otherwise it sends the upgrade request, or first opens the gem dialog when
 * the player lacks the currency. Items whose wepType index is above 10 cost oil; the others cost
 * gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LabUpdateButtonHandler : MonoBehaviour
{
    public int price;

    public GameObject stringsDisplayTitle;
    public GameObject stringsDisplayDescription;
    public GameObject labPositioner;
    public GameObject priceContainer;
    public string wepName;
    public string type;
    public WeaponManager.WeaponType wepType;

	public GameObject infoBox;

    /// <summary>
    /// Each pair becomes one panel row: Item1 is the title text, Item2 the description text.
    /// </summary>
    public List<Tuple<string, string>> information = new List<Tuple<string, string>>();

    // Use this for initialization
    private void Start()
    {
        // Without an inspector assignment, the container is looked up by its name in the scene.
        if (priceContainer == null)
        {
            priceContainer = GameObject.Find("goldPrice");
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void onClickMethod()
    {
        // Re-enables every panel child except those named "GameObject", so rows hidden earlier
        // show again.
        for (int j = 0; j < labPositioner.transform.childCount; j++)
        {
			if(!labPositioner.transform.GetChild(j).name.Equals("GameObject"))
				labPositioner.transform.GetChild(j).gameObject.SetActive(true);
        }

        // Unity's Destroy takes effect after the frame, so children keep their indices during this
        // loop and none are skipped.
        for (int i = 0; i < labPositioner.transform.childCount; i++)
        {
            var child = labPositioner.transform.GetChild(i);

            if (child.name.Contains("LabTitle") || child.name.Contains("LabInfo"))
                Destroy(child.gameObject);
        }
        // Rows start at local y -10 and step down by 5. For example, the third pair sits at y -20,
        // with its title at x 22 and its description at x -13.
        var counter = -10;
        for (int j = 0; j < information.Count; j++)
        {
            var tempStringsTitle = Instantiate(stringsDisplayTitle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            tempStringsTitle.GetComponent<tk2dTextMesh>().text = information[j].Item1;
            var tempStringsDes = Instantiate(stringsDisplayDescription, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            tempStringsDes.GetComponent<tk2dTextMesh>().text = information[j].Item2;
            tempStringsTitle.transform.parent = labPositioner.transform;
            tempStringsDes.transform.parent = labPositioner.transform;
            tempStringsTitle.transform.localPosition = new Vector3(22f, (counter), 0);
            tempStringsDes.transform.localPosition = new Vector3(-13f, (counter), 0);
            counter -= 5;
        }

        // Picks one of four name arrays, indexed by the integer value of wepType. It uses the
        // English arrays unless the language is RTL, and the material arrays when type is
        // "material".
        GameObject.Find ("labInfoPosition").transform.Find ("name").GetComponentInChildren<tk2dTextMesh> ().text = !LanguageManager.Instance.IsRTL () ? 
			((type.Equals("material")) ? GameManager.Instance.sd.materialEnglishName[(int)wepType]:GameManager.Instance.sd.weaponEnglishName[(int)wepType]):
			((type.Equals("material")) ? GameManager.Instance.sd.materialPersianName[(int)wepType]:GameManager.Instance.sd.weaponPersianName[(int)wepType]);
		priceContainer.GetComponent<tk2dTextMesh>().text = price + string.Empty;
		// The icon follows the same split as updateOnClick: sprite 56 for indices above 10 (oil),
		// 34 otherwise (gold).
		priceContainer.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = (int)wepType > 10 ? 56: 34;
		GameObject.Find("inLabSelectedItemSpriteHolder").transform.localScale = Vector3.one;
		GameObject.Find("inLabSelectedItemSpriteHolder").GetComponent<tk2dSprite>().spriteId = GetComponent<tk2dSprite>().spriteId;

        // After these copies, the total button's own updateOnClick acts on whichever item was
        // clicked last.
        GameObject.Find("inLabTotalUpdateButton").GetComponent<LabUpdateButtonHandler>().type = type;
        GameObject.Find("inLabTotalUpdateButton").GetComponent<LabUpdateButtonHandler>().price = price;
        GameObject.Find("inLabTotalUpdateButton").GetComponent<LabUpdateButtonHandler>().wepName = wepName;
		GameObject.Find("inLabTotalUpdateButton").GetComponent<LabUpdateButtonHandler>().wepType = wepType;

        // Reads the next level's entry at current level + 1. For example, a weapon at level 2
        // shows the researchTime of entry 3.
        GameObject.Find("inLabTotalUpdateButton").GetComponentInChildren<tk2dTextMesh>().text = (type.Equals("material")) ?
			GameManager.Instance.stilizeTime(PatchManager.Instance.materialSDs[(int)wepType][GameManager.Instance.getMaterialLevelByIndex((int)wepType) + 1].researchTime):
			GameManager.Instance.stilizeTime(PatchManager.Instance.weaponSDs[(int)wepType][WeaponManager.Instance.getWeaponLevel(wepType) + 1].researchTime);
		// Sprite 36 marks a next level whose required lab level exceeds GameManager.LabLevel;
		// sprite 14 is used otherwise.
		GameObject.Find("inLabTotalUpdateButton").GetComponent<tk2dSlicedSprite>().spriteId = (type.Equals("material")) ?
            ((PatchManager.Instance.materialSDs[(int)wepType][GameManager.Instance.getMaterialLevelByIndex((int)wepType) + 1].labLevelRequired > GameManager.Instance.LabLevel) ? 36 : 14) :
			((PatchManager.Instance.weaponSDs[(int)wepType][WeaponManager.Instance.getWeaponLevel(wepType) + 1].laboratoryLevelRequired > GameManager.Instance.LabLevel) ? 36 : 14);


		GameObject.Find ("vipIconForLab").GetComponent<tk2dSprite> ().SetSprite (VipLevelUpHandler.vipIdentifier 
			(GameManager.Instance.vipLevel));
    }


	public void updateOnClick (){
		// No request is sent while LabManager reports a lab job in progress.
		if (LabManager.Instance.labOnTheGo) return;
		if ((int)wepType > 10) {
			// The gem cost covers only the shortfall. For example, price 500 with 300 oil asks for
			// the gems worth 200 oil. The callback given to the dialog sends the request with its
			// third argument true.
			if (price > GameManager.Instance.currentOil) {
				GameObject.Find ("GemDialog").GetComponent<gemDialog> ().ShowGemToGoldDialog (() => {
					GameManager.Instance.sendInLabUpdateRequest (wepName, type, true);
				}, GameManager.Instance.getRequiredGemForOil(-GameManager.Instance.currentOil + price), true, false);
			} else {
				GameManager.Instance.sendInLabUpdateRequest (wepName, type, false);
			}
		} else {
			// Same flow for gold-priced items, with false passed as the dialog's currency flag
			// instead of true.
			if (price > GameManager.Instance.currentGold) {
				GameObject.Find ("GemDialog").GetComponent<gemDialog> ().ShowGemToGoldDialog (() => {
					GameManager.Instance.sendInLabUpdateRequest (wepName, type, true);
				}, GameManager.Instance.getRequiredGemForGold(-GameManager.Instance.currentGold + price), false, false);
			} else {
				GameManager.Instance.sendInLabUpdateRequest (wepName, type, false);
			}
		}
	}
}
