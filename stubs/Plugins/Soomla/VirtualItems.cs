// Stands in for Soomla Store's store assets and virtual items (Soomla.Store): plain data naming
// each item and its market product.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class PurchaseWithMarket
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public class PurchasableVirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;
        public PurchaseWithMarket PurchaseType;
    }

    public class VirtualGood : PurchasableVirtualItem
    {
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    public class EquippableVG : VirtualGood
    {
    }

    public class UpgradeVG : VirtualGood
    {
    }

    /// <summary>
    /// Unlike Soomla's pack, this one has no currency amount or currency item id.
    /// </summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
    }

    public class VirtualCurrency
    {
    }

    public class VirtualCategory
    {
    }
}
