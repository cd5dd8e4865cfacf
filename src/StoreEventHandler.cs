/*
 * Bridges store events to the game. The constructor attaches one handler to each store event, and
 * most handlers do nothing or only write a log line. onMarketPurchase does the real work: it saves
 * the purchase token and item id in player preferences. Then, for a fixed set of item ids, it
 * finds the object tagged GameManager and passes the id and token to it. Handlers are added with
 * += and never removed, so each new instance adds another full set, and every event then runs once
 * per instance.
 */
using Soomla.Store;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreEventHandler
{
    /// <summary>
    /// Set in Start, and set again at the top of the purchase handling before it is used, so
    /// purchases do not depend on an earlier assignment.
    /// </summary>
    private GameManager gm;

    public StoreEventHandler(){
		Debug.Log ("make one of these in ");
		StoreEvents.OnMarketPurchase                += onMarketPurchase;
		StoreEvents.OnMarketRefund                  += onMarketRefund;
		StoreEvents.OnItemPurchased                 += onItemPurchased;
		StoreEvents.OnGoodEquipped                  += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped                += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade                   += onGoodUpgrade;
		StoreEvents.OnBillingSupported              += onBillingSupported;
		StoreEvents.OnBillingNotSupported           += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted         += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted           += onItemPurchaseStarted;
		StoreEvents.OnUnexpectedErrorInStore        += onUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged        += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged            += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled       += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted    += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished   += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized        += onSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted             += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped             += onIabServiceStopped;
	}

	public void onMarketRefund(PurchasableVirtualItem pvi){
		
	}

	/// <summary>
	/// FindGameObjectWithTag returns null when no object carries the tag, and calling GetComponent
	/// on that null result throws.
	/// </summary>
	void Start () {
		Debug.Log ("START EVENT HANDLER");
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}

	public void onMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string , string> extra) {
		// Loads the saved purchase records, appends one entry of token, space and item id, and
		// writes the whole array back. This runs before any item id check, so ids that match no
		// branch are still recorded.
		String[] purchased = PlayerPrefsX.GetStringArray ("purchase", "-1", 1);
		List<String> list = purchased.ToList<String>();
		// Indexing extra throws KeyNotFoundException when the dictionary has no purchaseToken key.
		list.Add (extra ["purchaseToken"] + " " + pvi.ItemId);
		PlayerPrefsX.SetStringArray ("purchase", list.ToArray ());

		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
		// Each branch compares the exact, case-sensitive item id and sends that same id with the
		// token. An id that matches none of the branches sends nothing, so a new product needs its
		// own branch here.
		if(pvi.ItemId.Equals("Diamond_10_v1")){
			// Adding "" turns a null token into an empty string before it is passed on.
			gm.sendAddGemByCafeRequest("Diamond_10_v1" , extra ["purchaseToken"] + "");
		}
		if(pvi.ItemId.Equals("Diamond_500_v1")){
			gm.sendAddGemByCafeRequest("Diamond_500_v1" , extra ["purchaseToken"] + "");
		}
		if (pvi.ItemId.Equals ("Diamond_1200_v1")) {
			gm.sendAddGemByCafeRequest("Diamond_1200_v1" , extra ["purchaseToken"] + "");
		}
		if (pvi.ItemId.Equals ("Diamond_2500_v1")) {
			gm.sendAddGemByCafeRequest("Diamond_2500_v1" , extra ["purchaseToken"] + "");
		}
		
		
		if(pvi.ItemId.Equals("Diamond_500_v2")){			
			gm.sendAddGemByCafeRequest("Diamond_500_v2" , extra ["purchaseToken"] + "");
		}
		if (pvi.ItemId.Equals ("Diamond_1200_v2")) {
			gm.sendAddGemByCafeRequest("Diamond_1200_v2" , extra ["purchaseToken"] + "");
		}
		if (pvi.ItemId.Equals ("Diamond_2500_v2")) {
			gm.sendAddGemByCafeRequest("Diamond_2500_v2" , extra ["purchaseToken"] + "");
		}
		
		if(pvi.ItemId.Equals("Diamond_7000_v1")){			
			gm.sendAddGemByCafeRequest("Diamond_7000_v1" , extra ["purchaseToken"] + "");
		}		
		if(pvi.ItemId.Equals("Diamond_15000_v1")){			
			gm.sendAddGemByCafeRequest("Diamond_15000_v1" , extra ["purchaseToken"] + "");
		}
		
		
		
		if(pvi.ItemId.Equals("Diamond_7000_v2")){			
			gm.sendAddGemByCafeRequest("Diamond_7000_v2" , extra ["purchaseToken"] + "");
		}		
		if(pvi.ItemId.Equals("Diamond_15000_v2")){			
			gm.sendAddGemByCafeRequest("Diamond_15000_v2" , extra ["purchaseToken"] + "");
		}
		
		if(pvi.ItemId.Equals("Diamond_7000_v3")){			
			gm.sendAddGemByCafeRequest("Diamond_7000_v3" , extra ["purchaseToken"] + "");
		}		
		if(pvi.ItemId.Equals("Diamond_15000_v3")){			
			gm.sendAddGemByCafeRequest("Diamond_15000_v3" , extra ["purchaseToken"] + "");
		}
		
		// This is the only branch where the name sent differs from the id received: an id of a
		// single space is sent as Diamond_vizhe_v1.
		if(pvi.ItemId.Equals(" ")){			
			gm.sendAddGemByCafeRequest("Diamond_vizhe_v1" , extra ["purchaseToken"] + "");
		}
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		Debug.Log ("onItemPurchasedin");
	}

	public void onGoodEquipped(EquippableVG good){

	}
	
	public void onGoodUnequipped(EquippableVG good){}
	
	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade){}
	
	public void onBillingSupported(){
		Debug.Log ("onBillingSupported");
	}
	
	public void onBillingNotSupported(){}
	
	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi){
		Debug.Log ("onMarketPurchaseStarted");
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi){
		Debug.Log ("onItemPurchaseStarted");
	}
	
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi){
		Debug.Log ("onMarketPurchaseCancelled");
	}

	/// <summary>
	/// The store's error text is only logged, and the game is not told about it.
	/// </summary>
	public void onUnexpectedErrorInStore(string message){
		Debug.Log ("unex : "+message);
	}
	
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded){}
	
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded){}
	
	public void onRestoreTransactionsStarted(){}
	
	public void onRestoreTransactionsFinished(bool success){}
	
	public void onSoomlaStoreInitialized(){}
	
	public void onIabServiceStarted(){}
	
	public void onIabServiceStopped(){}
	

}
