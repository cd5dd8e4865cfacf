// Stands in for Soomla Store (Soomla.Store: SoomlaStore, StoreInventory, StoreEvents). There is
// no market to pay through: initialisation works and reports through StoreEvents, and every
// market purchase is answered cancelled. Only a test's own call to
// StoreInventory.ApproveNextPurchase lets the next purchase through.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
#pragma warning disable CS0067
        /// <summary>
        /// Only OnSoomlaStoreInitialized and the purchase started, cancelled and purchased events
        /// are raised here, so balance, refund, billing and restore events never fire, unlike in
        /// Soomla.
        /// </summary>
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static event Action<string> OnUnexpectedErrorInStore;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;
        public static event Action OnIabServiceStarted;
        public static event Action OnIabServiceStopped;
#pragma warning restore CS0067

        internal static void Initialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }

        internal static void PurchaseStarted(PurchasableVirtualItem item)
        {
            if (OnItemPurchaseStarted != null) OnItemPurchaseStarted(item);
            if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(item);
        }

        internal static void PurchaseCancelled(PurchasableVirtualItem item)
        {
            if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item);
        }

        internal static void Purchased(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
        {
            if (OnMarketPurchase != null) OnMarketPurchase(item, payload, extra);
            if (OnItemPurchased != null) OnItemPurchased(item, payload);
        }
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> Items = new Dictionary<string, PurchasableVirtualItem>();

        public static void Initialize(IStoreAssets storeAssets)
        {
            Items.Clear();
            // Only goods and currency packs become buyable, and the currencies and categories of
            // storeAssets are not read.
            foreach (VirtualGood good in storeAssets.GetGoods())
                Items[good.ItemId] = good;
            foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks())
                Items[pack.ItemId] = pack;
            StoreEvents.Initialized();
        }
    }

    public static class StoreInventory
    {
        static string approvedToken;

        // For tests only: the next market purchase is paid, with this purchase token.
        public static void ApproveNextPurchase(string purchaseToken)
        {
            approvedToken = purchaseToken;
        }

        public static void BuyItem(string itemId, string payload)
        {
            PurchasableVirtualItem item;
            // Soomla throws its VirtualItemNotFoundException for an unknown id, while this stub
            // throws InvalidOperationException.
            if (!SoomlaStore.Items.TryGetValue(itemId, out item))
                throw new InvalidOperationException("Couldn't find a virtual item with itemId: " + itemId);
            StoreEvents.PurchaseStarted(item);
            string token = approvedToken;
            approvedToken = null;
            if (token == null)
            {
                StoreEvents.PurchaseCancelled(item);
                return;
            }
            Dictionary<string, string> extra = new Dictionary<string, string>();
            extra["purchaseToken"] = token;
            StoreEvents.Purchased(item, payload, extra);
        }
    }
}
