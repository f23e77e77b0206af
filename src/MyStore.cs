/*
 * Runs in-app purchasing for four consumable gold packs as a Unity component. Start records the
 * instance and starts Unity Purchasing unless a static controller already exists. The Buy methods
 * look a product up in that controller and start an asynchronous purchase, which the store answers
 * through ProcessPurchase or OnPurchaseFailed. ProcessPurchase validates the receipt on the
 * device, maps the product id to a gold amount, credits it through the shop and shows a revenue
 * indicator in the lobby. Restoring transactions is offered only on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class MyStore : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so a store initialized by one component instance stays usable after the component is
    /// recreated; IsInitialized requires both this and the extension provider.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static Action<bool> py;
    public static string kProductIDConsumable = "consumable";
    /// <summary>
    /// Only these four gold ids are registered in InitializePurchasing and matched in
    /// ProcessPurchase.
    /// </summary>
    public static string gold66 = "gold66";
    public static string gold170 = "gold170";
    public static string gold550 = "gold550";
    public static string gold2000 = "gold2000";
    public static string kProductIDSubscription = "subscription";
    private static string kProductNameAppleSubscription = "gold66";
    private static string kProductNameGooglePlaySubscription = "gold66";

    /// <summary>
    /// Stays null until a MyStore has run Start.
    /// </summary>
    public static MyStore Instance
    {
        get; private set;
    }

    void Start()
    {
        MyStore.Instance = this;
        if (m_StoreController == null)
        {
            this.InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Returns early once both static fields are set, so products are registered at most once
        // per successful initialization.
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(gold66, ProductType.Consumable);
        builder.AddProduct(gold170, ProductType.Consumable);
        builder.AddProduct(gold550, ProductType.Consumable);
        builder.AddProduct(gold2000, ProductType.Consumable);

        // The result arrives later through OnInitialized or OnInitializeFailed, so Buy calls made
        // before then only log a failure.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }

    public void Buy66() {
        BuyProductID(gold66);
    }

    public void Buy170() {
        BuyProductID(gold170);
    }

    public void Buy550() {
        BuyProductID(gold550);
    }

    public void Buy2000() {
        BuyProductID(gold2000);
    }

    public void BuySubscription()
    {
        // Buy the subscription product using its with general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an id that is not in the configured catalog, which the next
            // check handles.
            Product product = m_StoreController.products.WithID(productId);

            // A product can be in the catalog but not available when the store did not return it.
            if (product != null && product.availableToPurchase)
            {
                Debug.LogError(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring goes through the Apple extension, so it is limited to iPhone and macOS
        // players; other platforms only log.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.LogError("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback reports only whether the restore request succeeded; restored purchases
            // arrive through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.LogError("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.LogError("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.LogError("OnInitialized: PASS");
        // Setting both fields here is what makes IsInitialized true.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var valid = true;
        Debug.LogError("ProcessPurchase continue, Prepare the validator...");
        // Validation is done locally from the tangle data and the application's bundle identifier.
        var v = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        try {
            // Validate throws IAPSecurityException on a receipt that fails checking; otherwise it
            // returns every product receipt it contains.
            var result = v.Validate(args.purchasedProduct.receipt);
            Debug.LogError("Contents of result:");
            foreach (var productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        } catch (IAPSecurityException) {
            Debug.LogError("Invalid receipt, not unlocking content");
            valid = false;
            PLobby.Instance.ShowErrorWindow("Invalid verification! Contact US!");
        }
        if (valid)
        {
            int gold = 0;
            // The comparison is ordinal, so ids must match exactly, case included; for example
            // "gold170" matches the second branch and sets gold to 170.
            if (String.Equals(args.purchasedProduct.definition.id, gold66, StringComparison.Ordinal))
            {
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                gold = 66;
            }
            else if (String.Equals(args.purchasedProduct.definition.id, gold170, StringComparison.Ordinal))
            {
                gold = 170;
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, gold550, StringComparison.Ordinal))
            {
                gold = 550;
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, gold2000, StringComparison.Ordinal))
            {
                gold = 2000;
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
            // gold stays 0 for an unrecognized id, so nothing is credited, although "Item byed" is
            // still logged.
            if(gold > 0)
            {
                PShop.Instance.AddGoldCoins(gold);
                // For gold170 the indicator text becomes "+170" before it is shown.
                LobbyShop.Instance.GoldRevenueGO.GetComponentInChildren<Text>().text = "+" + gold;
                LobbyShop.Instance.GoldRevenueGO.SetActive(true);
                LobbyShop.Instance.RemoveGoldRevenue();
                // Analytics is logged only when a GoldAnalytics instance exists.
                if (GoldAnalytics.Instance) GoldAnalytics.Instance.LogByGold(gold);
            }
            Debug.LogError("Item byed");
        }
        // Complete is returned on every path, including an invalid receipt.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id rather than the definition id.
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
