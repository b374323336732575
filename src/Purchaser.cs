/*
 * Connects the game to Unity Purchasing as the store listener. One persistent instance registers
 * seven consumable products on Start, and the store answers asynchronously through OnInitialized
 * or OnInitializeFailed. The controller and extension provider are static, so the connection
 * outlives this object, and every purchase path checks them first. BuyConsumable stores the
 * caller's callback in a single field and starts the purchase; ProcessPurchase or OnPurchaseFailed
 * later calls it with a success flag and the product id, which is why callers compare the id.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// Deploy the Purchaser prefab to your scene.
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

    /// <summary>
    /// Both stay null until OnInitialized; IsInitialized needs both to be set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// These generic ids are used only by BuyNonConsumable and BuySubscription and are not added to
    /// the builder in InitializePurchasing.
    /// </summary>
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)





    public static string sevenPointsConsumable = "com.millionthegame.million.7points2";

    public static string ninePointsConsumable = "com.millionthegame.million.9points2";

    public static string eighteenPointsConsumable = "com.millionthegame.million.18points2";

    public static string thirtySixPointsConsumable = "com.millionthegame.million.36points2";

    public static string seventyTwoPointsConsumable = "com.millionthegame.million.72points2";

    public static string nintyNinePointsConsumable = "com.millionthegame.million.99points2";

    public static string removeAdsConsumable = "com.millionthegame.million.removeads2";






    /// <summary>
    /// One slot: each BuyConsumable replaces it and nothing clears it, so it also receives the
    /// results of later purchases until it is replaced.
    /// </summary>
    private Action<bool, string> callback;

    void Awake()
    {
        // The first instance becomes the singleton, and any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);



    }

    void Start()
    {

        // Because the controller is static, an instance created after the store is already
        // connected skips initialization.
        if (m_StoreController == null)
        {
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

        builder.AddProduct(sevenPointsConsumable, ProductType.Consumable);
        builder.AddProduct(ninePointsConsumable, ProductType.Consumable);
        builder.AddProduct(eighteenPointsConsumable, ProductType.Consumable);
        builder.AddProduct(thirtySixPointsConsumable, ProductType.Consumable);
        builder.AddProduct(seventyTwoPointsConsumable, ProductType.Consumable);
        builder.AddProduct(nintyNinePointsConsumable, ProductType.Consumable);
        builder.AddProduct(removeAdsConsumable, ProductType.Consumable);



        // Returns before the store answers; the outcome arrives later in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable(string str, Action<bool, string> callback = null)
    {
        // Stored before the purchase starts so the store's later result can reach this caller.
        this.callback = callback;
        BuyProductID(str);
    }




    public void BuyNonConsumable()
    {

        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {

        BuyProductID(kProductIDSubscription);
    }


    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // When the product is missing, unavailable or the store is not ready, the failure is
            // only logged and no callback is called.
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
        }
    }






    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is done only through the iOS and macOS store extension; on any other platform
        // it is just logged.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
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
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete finishes the transaction at once; the callback always gets true here,
    /// together with the purchased product id.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (callback != null)
        {
            callback(true, args.purchasedProduct.definition.id);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (callback != null)
        {
            callback(false,product.definition.id);
        }

        // Logs the store-specific id, while the callback gets the general definition id.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
