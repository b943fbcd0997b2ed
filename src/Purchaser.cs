/*
 * Sets up Unity IAP for two products, a non-consumable ad removal and a subscription, and handles
 * the store's callbacks. Start picks the platform's ad-removal ID and starts initialization only
 * when no controller is stored yet. The controller and extension provider live in static fields,
 * so they outlive this component. OnInitialized reads receipts to decide whether the subscription
 * is active and caches its localized price; ProcessPurchase and RestorePurchases then write
 * entitlement flags through SaveLoadManager. Buy and restore calls made before initialization
 * finishes start initialization and return without buying, so the player has to try again.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener

{
    /// <summary>
    /// Static, so any Purchaser created later finds the controller already set and skips
    /// initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Start replaces this default with a platform-specific ID, and ProcessPurchase matches
    /// purchases against whatever value it holds at that moment.
    /// </summary>
    public static string removeads = "removealladsriseup";
    public static string subscription = "premium.riseup";
    /// <summary>
    /// Refreshed only when IsInitialized runs; the static getLocalPrice reads this cached value,
    /// not the controller.
    /// </summary>
    private static bool isInitialized = false;
    /// <summary>
    /// Placeholder that getLocalPrice treats as "price not read yet".
    /// </summary>
    private static string _currency = "xx";

    // Start is called before the first frame update

    private void Start()
    {
        Debug.Log("HAS SUBSCRIPTIN **************************************" + SaveLoadManager.hasSubscription());
        if (m_StoreController == null)
        {
            // Android gets one ID; every other platform, the editor included, gets the other.
            if (Application.platform == RuntimePlatform.Android)
            {
                removeads = "riseupnoads";
            }
            else
            {
                removeads = "com.riseup.game.riseupnoads";
            }

            InitializePurchasing();


        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(removeads, ProductType.NonConsumable);
        builder.AddProduct(subscription, ProductType.Subscription);
        // Initialization is asynchronous: the result arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        isInitialized = (m_StoreController != null) && (m_StoreExtensionProvider != null);
        return isInitialized;
    }

    public void BuyProduct(string id)
    {
        if (id == subscription) AnalyticsManager.instance.SendEvent("SubscriptionIntent", "1");
        if (!IsInitialized())
        {
            removeads = id;

            InitializePurchasing();
            return;
        }
        else
        {
            // Any ID other than the subscription leads to buying the ad-removal product.
            if (id != subscription)
            {
                BuyProductID(removeads);
            }
            else
            {
                BuyProductID(subscription);
            }


        }
    }


    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A purchase is started only if the store knows the product and reports it as
            // available. The result comes back through ProcessPurchase or OnPurchaseFailed.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            InitializePurchasing();
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            InitializePurchasing();
            return;
        }

        // Restore runs only on Apple platforms; everywhere else it only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                // Whenever the restore reports success, the no-ads flag is set and analytics
                // events are sent.
                if (result)
                {
                    SaveLoadManager.SetNoAds(1);
                    AnalyticsManager.instance.sendAdjustEvent("ADJUST_RESTORE_TOKEN");
                    AnalyticsManager.instance.SendEvent("NO_ADS",string.Empty);
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                }

            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");


        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        var hasFoundActiveSubs = false;
        // Builds the price string as the localized price, a space and the ISO code, for example
        // 4.99 and USD give "4.99 USD".
        var currencyCode = m_StoreController.products.WithID(subscription).metadata.isoCurrencyCode;
        _currency =
            m_StoreController.products.WithID(subscription).metadata.localizedPrice + " " + currencyCode;
        foreach (Product p in m_StoreController.products.all)

        {
            GooglePurchaseData google = new GooglePurchaseData(p.receipt);

            if (p.hasReceipt)
            {

                Debug.Log(google.json.autoRenewing);
                Debug.Log(google.json.productId);
                // The subscription counts as active only if a receipt's product ID matches and its
                // autoRenewing value is "true" in any letter case.
                if (google.json.productId == subscription)
                {


                    if (google.json.autoRenewing.ToLower() == "true")
                    {
                        Debug.Log("Subscription active");
                        SaveLoadManager.setSubscription(1);
                        hasFoundActiveSubs = true;
                    }

                }
            }
        }

        // With no active receipt the flag is cleared, so a lapsed subscription switches off at the
        // next initialization.
        if (!hasFoundActiveSubs)
        {
            Debug.Log("Subscription deactivated.");
            SaveLoadManager.setSubscription(0);


        }

    }

    public static string getLocalPrice()
    {
        if (_currency == "xx")
        {
            // The "3$" fallback is not cached, so later calls try again to read the real price
            // once initialization is done.
            if (isInitialized)
            {
                var currencyCode = m_StoreController.products.WithID(subscription).metadata.isoCurrencyCode;
                _currency =
                    m_StoreController.products.WithID(subscription).metadata.localizedPrice + " " + currencyCode;
                return _currency;

            }
            else
            {
                return "3$";

            }

        }
        else
        {
            return _currency;


        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // IDs are compared ordinally, so only an exact, case-sensitive match grants the
        // entitlement.
        if (string.Equals(args.purchasedProduct.definition.id, removeads, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            SaveLoadManager.SetNoAds(1);


        }
        else if (string.Equals(args.purchasedProduct.definition.id, subscription, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            SaveLoadManager.setSubscription(1);



        }

        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }


        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// A failed purchase is only logged and changes no saved state.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
