/*
 * Drives shop buttons that either buy store products with real money or spend gems on avatars and
 * chests. While enabled under isGooglePlay, purchase buttons register with a single shared
 * IAPButtonStoreManager. The manager starts Unity IAP once and hands each purchase result to the
 * first registered button whose SKU matches the product id. On success the button pulls the
 * purchase token out of the nested receipt JSON, appends it to a PlayerPrefs array and asks
 * GameManager to credit gems. Non-purchase buttons confirm gem spending through the GemDialog or
 * send an avatar selection.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine.Purchasing;

/// <summary>
/// A shop item button. Purchase buttons buy their SKU through the store; other buttons buy or select avatars and chests with gems.
/// </summary>
public class ShopItemHandler : MonoBehaviour
{
    /// <summary>
    /// Product id used both to start a purchase and to match store callbacks back to this button.
    /// </summary>
    public string SKU;

    /// <summary>
    /// Sent as the avatar id by the avatar methods and as the chest id by buyThatChest.
    /// </summary>
    public int avatarId;
    /// <summary>
    /// Gem cost shown in the avatar confirmation dialog; buyThatChest passes its own fixed amount
    /// instead.
    /// </summary>
    public int price;
    public bool purchaseButton;

    void Start()
    {
        if (this.purchaseButton)
        {
            if (string.IsNullOrEmpty(SKU))
            {
                Debug.LogError("IAPButton productId is empty");
            }
            // Only warns: the catalog is loaded in the manager's constructor, so this check works
            // before purchasing has finished initializing.
            if (IAPButtonStoreManager.Instance != null && !IAPButtonStoreManager.Instance.HasProductInCatalog(this.SKU))
            {
                Debug.LogWarning("The product catalog has no product with the ID \"" + this.SKU + "\"");
            }
        }

    }

    void OnEnable()
    {
        // On other stores the button never registers, so the manager routes no callbacks to it.
        if (!LanguageManager.Instance.isGooglePlay()) return;

        if (this.purchaseButton)
        {
            if (IAPButtonStoreManager.Instance != null)
            {
                // The list is not deduplicated, so registration relies on OnEnable and OnDisable
                // staying paired.
                IAPButtonStoreManager.Instance.AddButton(this);
            }

            // If there is no "price" child or store initialization hasn't finished, GetProduct
            // returns null and the exception is swallowed, leaving the label unchanged.
            try
            {
                var toSet = transform.Find("price").GetComponent<tk2dTextMesh>();
                if (toSet != null && IAPButtonStoreManager.Instance != null)
                {
                    toSet.text = IAPButtonStoreManager.Instance.GetProduct(this.SKU).metadata.localizedPrice + " " +
                                 IAPButtonStoreManager.Instance.GetProduct(this.SKU).metadata.isoCurrencyCode;
                }
                
            }
            catch (Exception)
            {
            }
        }
    }

    void OnDisable()
    {
        if (!LanguageManager.Instance.isGooglePlay()) return;

        if (this.purchaseButton)
        {
            if (IAPButtonStoreManager.Instance != null)
            {
                // List.Remove drops only the first matching entry.
                IAPButtonStoreManager.Instance.RemoveButton(this);
            }
            
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Process a purchase (when InitiatePurchase is called).
    /// </summary>
    /// <param name="purchaseEventArgs">The purchase event sent from Unity IAP.</param>
    /// This function is called when the user makes a purchase.
    /// It stores the purchase token locally and sends it to the server to credit the gems.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEventArgs)
    {
        Debug.Log("On Purchase Handle Called +++++++");
        Debug.Log(purchaseEventArgs.purchasedProduct.definition.id);
        try
        {
            // The unified receipt's "Payload" is itself a JSON string whose "json" field holds
            // another JSON string, so the data is decoded three times to reach "purchaseToken".
            var parsedReceipt = JSON.JsonDecode(purchaseEventArgs.purchasedProduct.receipt) as Hashtable;

            Hashtable tmpPayloadTable = JSON.JsonDecode((string)parsedReceipt["Payload"]) as Hashtable;
            Hashtable payloadTable = JSON.JsonDecode((string)tmpPayloadTable["json"]) as Hashtable;
            String purchaseToken = (string)payloadTable["purchaseToken"];
            // Each stored entry is the token and the SKU joined by one space, so ["t1 gems_a"]
            // becomes ["t1 gems_a", "t2 gems_b"] after a second purchase.
            string[] prevTokens = PlayerPrefsX.GetStringArray("gp_tokens", "-1", 1);
            List<string> toSave = prevTokens.ToList();
            toSave.Add(purchaseToken + " " + SKU);
            PlayerPrefsX.SetStringArray("gp_tokens", toSave.ToArray());
            GameManager.Instance.sendAddGemByGoogleRequest(SKU, purchaseToken);
        }
        catch (Exception e)
        {
            GameManager.Instance.showToast("Purchase PARSE Error :" + e.Message, true);
            // The exception propagates through the manager to Unity IAP, so Complete is returned
            // only after the token has been saved and the credit request sent.
            throw;
        }
       
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Called when a purchase fails
    /// </summary>
    /// <param name="product">The product that the purchase was attempted for</param>
    /// <param name="reason">The reason that the purchase failed</param>
    /// This function is called when a purchase fails or is cancelled by the user.
    private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // A DuplicateTransaction shows the generic "Purchase Error" text; any other reason shows
        // its enum name, such as "UserCancelled".
        if (reason != PurchaseFailureReason.DuplicateTransaction)
        {
            GameManager.Instance.showToast(Enum.GetName(typeof(PurchaseFailureReason), reason), true);

        }
        else
        {
            GameManager.Instance.showToast("Purchase Error", true);

        }

    }

    void BuyThat()
    {
        // Set before either store path runs, so it is set even if the purchase then fails or never
        // starts.
        GameManager.Instance.tapsellWatching = true;

        if (LanguageManager.Instance.isGooglePlay())
        {
            Debug.Log("IAPButton.PurchaseProduct() with product ID: " + this.SKU);
            IAPButtonStoreManager.Instance.InitiatePurchase(this.SKU);
        }
        else
        {

            // The non-Google path buys through the Soomla StoreInventory, and its result does not
            // pass through IAPButtonStoreManager.
            StoreInventory.BuyItem(this.SKU, "raldafen");
        }


    }

    void buyThatChest()
    {
            // The chest request is sent only if the dialog invokes the callback, with a fixed 1000
            // passed as the gem amount.
            GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemGeneralDialogWithText(
                () =>
                {
                    GameManager.Instance.sendBuyChestRequest(avatarId);
                }, 1000, LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.gem_consume_question, true));
    }

    void BuyThatAvatar()
    {
        // Same dialog flow as the chest, but uses this button's price.
        GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemGeneralDialogWithText(
          () =>
          {
              GameManager.Instance.sendBuyAvatarRequest(avatarId);
          }, price, LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.gem_consume_question, true));
    }

    void SelectThatAvatar()
    {
        // Sent straight away, with no confirmation dialog.
        GameManager.Instance.sendSelectAvatarRequest(avatarId);
    }


    public class IAPButtonStoreManager : IStoreListener
    {
        /// <summary>
        /// Built by the static field initializer, so the constructor loads the catalog and starts
        /// Unity IAP no later than the first access to Instance.
        /// </summary>
        private static IAPButtonStoreManager instance = new IAPButtonStoreManager();

        /// <summary>
        /// Purchase buttons currently enabled, searched in insertion order to route store
        /// callbacks.
        /// </summary>
        private List<ShopItemHandler> activeButtons = new List<ShopItemHandler>();
        private ProductCatalog catalog;

        private IAPButtonStoreManager()
        {
            catalog = ProductCatalog.LoadDefaultCatalog();

            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            // Uses the fake store's standard user dialogs when no real store is available.
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

            // Registers every catalog product with the builder before Initialize is called.
            IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, catalog);

            UnityPurchasing.Initialize(this, builder);
        }

        public static IAPButtonStoreManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Remains null until OnInitialized runs, and the getters, GetProduct and InitiatePurchase
        /// all check or expose this.
        /// </summary>
        protected IStoreController controller;
        protected IExtensionProvider extensions;

        public IStoreController StoreController
        {
            get
            {
                return controller;
            }
        }
        public IExtensionProvider ExtensionProvider
        {
            get
            {
                return extensions;
            }
        }

        public bool HasProductInCatalog(string productID)
        {
            // Linear scan by id; it returns false for an unknown or null id.
            foreach (ProductCatalogItem item in catalog.allProducts)
            {
                if (item.id == productID)
                {
                    return true;
                }
            }
            return false;
        }

        public Product GetProduct(string productID)
        {
            if (controller != null)
            {
                return controller.products.WithID(productID);
            }
            return null;
        }

        public void AddButton(ShopItemHandler button)
        {
            activeButtons.Add(button);
        }

        public void RemoveButton(ShopItemHandler button)
        {
            activeButtons.Remove(button);
        }

        public void InitiatePurchase(string productID)
        {
            // A tap before initialization finishes only logs an error, so no purchase and no
            // failure callback follow.
            if (controller == null)
            {
                Debug.LogError("Purchase failed because Purchasing was not initialized correctly");
                return;
            }

            controller.InitiatePurchase(productID);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError(String.Format("Purchasing failed to initialize. Reason: {0}", error.ToString()));
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // When several enabled buttons share a SKU, only the earliest registered one processes
            // the purchase.
            foreach (ShopItemHandler ib in activeButtons)
            {
                if (ib.SKU == e.purchasedProduct.definition.id)
                {
                    return ib.ProcessPurchase(e);
                }
            }
            Debug.LogWarning("Purchase not correctly processed for product \"" + e.purchasedProduct.definition.id + "\". Add an active IAPButton to process this purchase.");
            // Even with no matching button the transaction is reported Complete, so nothing is
            // saved and no gems are credited for it.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // A failure is routed the same way as a success, and an unmatched failure is only
            // logged.
            foreach (ShopItemHandler ib in this.activeButtons)
            {
                if (ib.SKU == product.definition.id)
                {
                    ib.OnPurchaseFailed(product, reason);

                    return;
                }
            }
            Debug.LogWarning("Failed purchase not correctly handled for product \"" + product.definition.id + "\". Add an active IAPButton to handle this failure.");
        }
    }


}
