/*
 * Sets up Unity IAP with one consumable coin product for each IAPReturnCoins entry plus a
 * non-consumable remove-ads product. Purchases and restores are refused with a log line until
 * OnInitialized has stored the controller. ProcessPurchase grants coins or the AdRemoved flag in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour, IStoreListener
{
    //Store product ids: one coin pack for each of ConstVariables.IAPReturnCoins, then Remove Ads
    private const string ProductIDPrefix = "com.example.wordboss.";
    private const string RemoveAdsProductID = ProductIDPrefix + "removeads";

    private IStoreController StoreController;
    private IExtensionProvider StoreExtensionProvider;

    void Start()
    {
        var Builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < ConstVariables.IAPReturnCoins.Length; i++)
            Builder.AddProduct(ProductID(i), ProductType.Consumable);
        Builder.AddProduct(RemoveAdsProductID, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, Builder);
    }

    private string ProductID(int ID)
    {
        // An ID equal to the array length maps to remove ads; a larger ID indexes past the array
        // and throws.
        if (ID == ConstVariables.IAPReturnCoins.Length)
            return RemoveAdsProductID;
        // Example: an IAPReturnCoins entry of 500 gives the prefix followed by coins500.
        return ProductIDPrefix + "coins" + ConstVariables.IAPReturnCoins[ID];
    }

    //ID 0..IAPReturnCoins.Length-1 buys that coin pack, IAPReturnCoins.Length buys Remove Ads
    public void BuyNonConsumable(int ID)
    {
        if (StoreController == null)
        {
            Debug.Log("BuyNonConsumable FAIL. Store not initialized.");
            return;
        }
        // This only starts the purchase; coins or the ads flag are granted later through
        // ProcessPurchase.
        StoreController.InitiatePurchase(ProductID(ID));
    }

    public void RestorePurchases()
    {
        if (StoreController == null)
        {
            Debug.Log("RestorePurchases FAIL. Store not initialized.");
            return;
        }
        //Restored purchases arrive through ProcessPurchase
        StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(Result =>
        {
            Debug.Log("RestorePurchases continuing: " + Result);
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        StoreController = controller;
        StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    //Called by the store only for a paid purchase
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string ID = args.purchasedProduct.definition.id;
        // Each coin pack id is compared, and a match adds that pack's amount to the saved Coins.
        for (int i = 0; i < ConstVariables.IAPReturnCoins.Length; i++)
        {
            if (ID == ProductID(i))
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + ConstVariables.IAPReturnCoins[i]);
        }
        if (ID == RemoveAdsProductID)
            PlayerPrefs.SetInt("AdRemoved", 1);
        PlayerPrefs.Save();
        // Complete tells the store the grant is finished, so the purchase is not delivered again;
        // the grant is saved just before.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
    }
}
