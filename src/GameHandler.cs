/*
 * Sets up the Soomla store and offers one purchase method per gem pack. Start initializes the
 * store and creates the shared event handler only while the soomlaInitialHolder's soomlaInit flag
 * is false, then sets that flag. Each Buy method sets the game manager's tapsellWatching flag
 * before asking StoreInventory to buy its item id.
 */
using UnityEngine;
using System.Net.Sockets;
using Soomla;
using Soomla.Store;
using System;

public class GameHandler : MonoBehaviour
{
	/// <summary>
	/// Static, so every GameHandler shares it; only a Start that finds the flag false assigns it.
	/// </summary>
	public static StoreEventHandler handler;
	private GameManager gm;

	// Use this for initialization
	void Start ()
	{
		var tempIntitialer = GameObject.Find("soomlaInitialHolder").GetComponent<soomlaInitialHolder>();
		// The flag lives on a separate scene object, so a later Start on any GameHandler skips a
		// second Initialize and a second handler.
		if (tempIntitialer.soomlaInit == false) {
			handler = new StoreEventHandler ();
			SoomlaStore.Initialize (new StoreAssets ());
			tempIntitialer.soomlaInit = true;
		}
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
	}

	void BuyGem100 ()
	{
		Debug.Log ("going to buy");
		try {
			// tapsellWatching is set before BuyItem runs, so it stays true even when BuyItem
			// throws and the catch only logs the message.
			gm.tapsellWatching = true;
			StoreInventory.BuyItem ("Diamond_10_v1", "storebuyer");
		} catch (Exception e) {
			Debug.LogError ("SOOMLA/UNITY " + e.Message);
		
		}
	}

	void BuyGem500 ()
	{
		// Without a try block here and below, an exception from BuyItem reaches the caller.
		Debug.Log ("going to buy");
		gm.tapsellWatching = true;
		StoreInventory.BuyItem ("Diamond_500_v1", "storebuyer");
	}

	void BuyGem1200 ()
	{
		gm.tapsellWatching = true;
		StoreInventory.BuyItem ("Diamond_1200_v1", "storebuyer");
	}

	void BuyGem2500 ()
	{
		gm.tapsellWatching = true;
		StoreInventory.BuyItem ("Diamond_2500_v1", "storebuyer");
	}

	void BuyGem7000 ()
	{
		gm.tapsellWatching = true;
		StoreInventory.BuyItem ("Diamond_7000_v1", "storebuyer");
	}

	void BuyGem15000 ()
	{
		gm.tapsellWatching = true;
		StoreInventory.BuyItem ("Diamond_15000_v1", "storebuyer");
	}

	void BuyGemSpecial ()
	{
		gm.tapsellWatching = true;
		StoreInventory.BuyItem ("Diamond_vizhe_v1", "storebuyer");
	}
}
