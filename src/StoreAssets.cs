/*
 * Describes the in-app store to the Soomla store library through IStoreAssets. The only content is
 * fourteen single-use goods, each bought through the platform market, while currencies, currency
 * packs and categories are returned as empty arrays. Each good is a static field, so it exists
 * before any of these instance methods can run, and GetGoods just collects those fields into one
 * array.
 */
using UnityEngine;
using Soomla.Store;

public class StoreAssets : IStoreAssets {
	/// <summary>
	/// The store library reads this number as the version of the asset set, so changing the goods
	/// below and leaving it at 2 gives the library no sign that anything changed.
	/// </summary>
	public int GetVersion() {
		return 2;
	}


	/// <summary>
	/// Returns an empty array rather than null, so callers that loop over it simply see zero items.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	public VirtualGood[] GetGoods() {
	
		// Holds all fourteen goods declared below, in this order. Static initializers finish
		// before any instance method runs, so no entry is null here. A good that is declared but
		// not added to this array is not offered to the library.
		return new VirtualGood[] {Diamond_10_v1, Diamond_1200_v1, Diamond_15000_v1, Diamond_2500_v1, Diamond_500_v1, Diamond_7000_v1, Diamond_vizhe_v1, Diamond_1200_v2, Diamond_2500_v2, Diamond_500_v2, Diamond_7000_v2, Diamond_15000_v2, Diamond_7000_v3, Diamond_15000_v3};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{
		};
	}


	#region Diamond_10_v1
	/// <summary>
	/// Every good passes the same string as name, description and item id, and uses it again as the
	/// market product id. That id has to match the product set up in the platform store. Every good
	/// here lists a price of 0.99.
	/// </summary>
	public static VirtualGood Diamond_10_v1 = new SingleUseVG("Diamond_10_v1", "Diamond_10_v1", "Diamond_10_v1", new PurchaseWithMarket("Diamond_10_v1", 0.99));
	#endregion
	
	#region Diamond_500_v1
	public static VirtualGood Diamond_500_v1 = new SingleUseVG("Diamond_500_v1", "Diamond_500_v1", "Diamond_500_v1", new PurchaseWithMarket("Diamond_500_v1", 0.99));
	#endregion

	#region Diamond_500_v2
	public static VirtualGood Diamond_500_v2 = new SingleUseVG("Diamond_500_v2", "Diamond_500_v2", "Diamond_500_v2", new PurchaseWithMarket("Diamond_500_v2", 0.99));
	#endregion
	
	#region Diamond_1200_v1
	public static VirtualGood Diamond_1200_v1 = new SingleUseVG("Diamond_1200_v1", "Diamond_1200_v1", "Diamond_1200_v1", new PurchaseWithMarket("Diamond_1200_v1", 0.99));
	#endregion

	#region Diamond_1200_v2
	public static VirtualGood Diamond_1200_v2 = new SingleUseVG("Diamond_1200_v2", "Diamond_1200_v2", "Diamond_1200_v2", new PurchaseWithMarket("Diamond_1200_v2", 0.99));
	#endregion

	#region Diamond_2500_v1
	public static VirtualGood Diamond_2500_v1 = new SingleUseVG("Diamond_2500_v1", "Diamond_2500_v1", "Diamond_2500_v1", new PurchaseWithMarket("Diamond_2500_v1", 0.99));
	#endregion

	#region Diamond_2500_v2
	public static VirtualGood Diamond_2500_v2 = new SingleUseVG("Diamond_2500_v2", "Diamond_2500_v2", "Diamond_2500_v2", new PurchaseWithMarket("Diamond_2500_v2", 0.99));
	#endregion

	#region Diamond_7000_v1
	public static VirtualGood Diamond_7000_v1 = new SingleUseVG("Diamond_7000_v1", "Diamond_7000_v1", "Diamond_7000_v1", new PurchaseWithMarket("Diamond_7000_v1", 0.99));
	#endregion

	#region Diamond_7000_v2
	public static VirtualGood Diamond_7000_v2 = new SingleUseVG("Diamond_7000_v2", "Diamond_7000_v2", "Diamond_7000_v2", new PurchaseWithMarket("Diamond_7000_v2", 0.99));
	#endregion

	#region Diamond_7000_v3
	public static VirtualGood Diamond_7000_v3 = new SingleUseVG("Diamond_7000_v3", "Diamond_7000_v3", "Diamond_7000_v3", new PurchaseWithMarket("Diamond_7000_v3", 0.99));
	#endregion

	#region Diamond_15000_v1
	public static VirtualGood Diamond_15000_v1 = new SingleUseVG("Diamond_15000_v1", "Diamond_15000_v1", "Diamond_15000_v1", new PurchaseWithMarket("Diamond_15000_v1", 0.99));
	#endregion

	#region Diamond_15000_v2
	public static VirtualGood Diamond_15000_v2 = new SingleUseVG("Diamond_15000_v2", "Diamond_15000_v2", "Diamond_15000_v2", new PurchaseWithMarket("Diamond_15000_v2", 0.99));
	#endregion

	#region Diamond_15000_v3
	public static VirtualGood Diamond_15000_v3 = new SingleUseVG("Diamond_15000_v3", "Diamond_15000_v3", "Diamond_15000_v3", new PurchaseWithMarket("Diamond_15000_v3", 0.99));
	#endregion

	#region Diamond_vizhe_v1
	public static VirtualGood Diamond_vizhe_v1 = new SingleUseVG("Diamond_vizhe_v1", "Diamond_vizhe_v1", "Diamond_vizhe_v1", new PurchaseWithMarket("Diamond_vizhe_v1", 0.99));
	#endregion
}
