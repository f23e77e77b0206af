/*
 * Registers one consumable product with Unity Purchasing as soon as an instance is constructed and
 * acts as the listener for that setup. By66Coins uses the controller that OnInitialized stores, so
 * purchases depend on that callback having run first. Success and failure are both shown to the
 * player through the lobby window.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class MyIAPManager : IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;

    public MyIAPManager()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        builder.AddProduct("gold66", ProductType.Consumable, new IDs {
                        { "gold66", "GooglePlay" },
                        { "gold66", "MacAppStore" }
                    });
        // Initialization is asynchronous and answers through OnInitialized or OnInitializeFailed
        // on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    public void By66Coins()
    {
        controller.InitiatePurchase("gold66");
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.LogError("Bye Complete!");
        PLobby.Instance.ShowErrorWindow("Bye Complete!");
        // Returning Complete marks the transaction finished, so the store does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.LogError("Bye Error: " + p.ToString());
        PLobby.Instance.ShowErrorWindow("Bye Error: " + p.ToString());
    }
}
