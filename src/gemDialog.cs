/*
 * Drives one gem-payment dialog that several features open with their own message, gem price and
 * confirm callback. Every Show method writes the price into the button label and stores the
 * callback in runInGem. Each also saves the current pan flag in tempEnablePan, disables panning
 * and sets the dialog's position to (0.5, 0.5). HideGemDialog and onGemClicked move it to y = 2
 * and restore the saved pan flag. onGemClicked then runs the stored callback only when the gem
 * balance covers the price; otherwise it opens the gem shop.
 */
using UnityEngine;
using System;

public class gemDialog : MonoBehaviour {
	/// <summary>
	/// Callback from the latest Show call; onGemClicked is the only place that runs it.
	/// </summary>
	System.Action runInGem;
	GameManager gm;
	// Use this for initialization
	void Start () {
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager> ();
	}
    /// <summary>
    /// Like ShowGemDialog this saves enablePan into tempEnablePan, so HideGemDialog
    /// restores the pan state from before this dialog.
    /// </summary>
    public void ShowBoostDialog(System.Action action, int gemCount, bool barracks = false)
    {
        transform.Find("gemButton").GetComponentInChildren<tk2dTextMesh>().text = gemCount + "";
        // Without barracks, the text is left as whatever the previous dialog set.
        if (barracks)
        {
            transform.Find("text").GetComponent<tk2dTextMesh>().text = "";
            transform.Find("text").GetComponent<tk2dTextMesh>().text += "ﻪﺤﻠﺳﺍ ﺖﺧﺎﺳ ﺖﻋﺮﺳ";
            transform.Find("text").GetComponent<tk2dTextMesh>().text += "\n";
            transform.Find("text").GetComponent<tk2dTextMesh>().text += "ﺩﻮﺸﯿﻣ ﺮﺑﺍﺮﺑ ۴ ﺖﻋﺎﺳ ۲ ﺎﺗ";
        }

        GameManager.Instance.tempEnablePan = GameManager.Instance.enablePan;
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.enablePan = false;
        runInGem = action;
    }
	/// <summary>
	/// Example: a gemCount of 25 shows 25 on the button, which onGemClicked reads back as the
	/// price.
	/// </summary>
	public void ShowGemDialog(System.Action action, int gemCount, int time = -1){

        transform.Find("gemButton").GetComponentInChildren<tk2dTextMesh>().text = gemCount + "";

        transform.Find("text").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.finish_now, true);
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.tempEnablePan = GameManager.Instance.enablePan;
        GameManager.Instance.enablePan = false;
		runInGem = action;
	}
	public void HideGemDialog(){
		GetComponent<ui_availibility_handler>().totalPosition = true;
		GetComponent<ui_availibility_handler>().totalX = 0.5f;
		GetComponent<ui_availibility_handler>().totalY = 2f;
		GameManager.Instance.enablePan = GameManager.Instance.tempEnablePan;
	}



    public void HideWorkDialog()
    {
        GameManager.Instance.displayMenu.hideWorkerDialog();
    }


	public void onGemClicked(){
		GetComponent<ui_availibility_handler>().totalPosition = true;
		GetComponent<ui_availibility_handler>().totalX = 0.5f;
		GetComponent<ui_availibility_handler>().totalY = 2f;
		GameManager.Instance.enablePan = GameManager.Instance.tempEnablePan;
		// The price is read back from the button label, so it is whatever the latest Show call
		// wrote.
		string gemCoount = transform.Find("gemButton").GetComponentInChildren<tk2dTextMesh>().text;
		// Prefixing 0 keeps the parse numeric: a label of 25 becomes 025, which converts to 25.
		// With 30 gems purchased and 10 used the balance is 20, so a price of 25 opens the shop
		// and the callback does not run.
		if ( (gm.gemsPurchased - gm.gemsUsed) < System.Convert.ToInt64("0" + gemCoount)){
            GameObject.Find ("InterfaceManager").GetComponent<displayMenu>().showShopMenuGems();
		} else {
			runInGem();
		}
	}

	/// <summary>
	/// Buys a worker without using runInGem. The worker dialog is hidden in both branches, and the
	/// purchase is made only when the worker price does not exceed the gem balance.
	/// </summary>
	public void workOnGemClicked(){

		if (WorkerManager.Instance.getGoldForBuy()>(gm.gemsPurchased-gm.gemsUsed)){
            GameObject.Find ("InterfaceManager").GetComponent<displayMenu>().showShopMenuGems();
            GameManager.Instance.displayMenu.hideWorkerDialog();
		} else {
            GameManager.Instance.displayMenu.hideWorkerDialog();
            WorkerManager.Instance.buyNewWorker();
		}
	}
	public void ShowGemToGoldDialog(System.Action action,int gemCount, bool oil = false, bool resources = false){
        GameManager.Instance.tempEnablePan = GameManager.Instance.enablePan;
        transform.Find("gemButton").GetComponentInChildren<tk2dTextMesh>().text = gemCount + "";
		// Oil takes precedence over resources; when neither flag is set, the gold message is
		// shown.
		if (oil)
        {
            transform.Find("text").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.no_oil_use_gem, true);

        }
        else if (!resources)
        {
            transform.Find("text").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.no_gold_use_gem, true);

        }
        else if (resources)
        {
            transform.Find("text").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.no_resources_use_gem, true);

        }
        GetComponent<ui_availibility_handler>().totalPosition = true;
		GetComponent<ui_availibility_handler>().totalX = 0.5f;
		GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.enablePan = false;

		runInGem = action;

	}
    
    
    /// <summary>
    /// Saves enablePan into tempEnablePan; hiding restores the pan state from before this dialog.
    /// </summary>
    public void ShowGemGeneralDialog(System.Action action, int gemCount)
    {
        transform.Find("gemButton").GetComponentInChildren<tk2dTextMesh>().text = gemCount + "";
        transform.Find("text").GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.slotAdding, true);
        GameManager.Instance.tempEnablePan = GameManager.Instance.enablePan;
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.enablePan = false;
        runInGem = action;
    }

    /// <summary>
    /// Works like ShowGemGeneralDialog but shows the caller's text as given instead of a looked-up
    /// message.
    /// </summary>
    public void ShowGemGeneralDialogWithText(System.Action action, int gemCount,string txt)
    {
        GameManager.Instance.tempEnablePan = GameManager.Instance.enablePan;
        transform.Find("gemButton").GetComponentInChildren<tk2dTextMesh>().text = gemCount + "";
        transform.Find("text").GetComponent<tk2dTextMesh>().text = txt;
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.enablePan = false;
        runInGem = action;
    }

}
