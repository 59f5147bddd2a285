/*
 * Sets up Unity IAP with one non-consumable no-ads product and four consumable coin packs, and
 * applies each completed purchase to PlayerPrefs. Awake publishes the component as Instance, and
 * Start initializes purchasing unless the static controller already exists. OnInitialized stores
 * the controller and extension provider that IsInitialized and BuyProductID depend on. The
 * BuyNoAds and Coins methods start a purchase through BuyProductID; the store later calls
 * ProcessPurchase, which sets the ad flag or adds coins and asks the main camera's GameController
 * to refresh the coin text. Initialization and purchase failures are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
public class IAPManager : MonoBehaviour, IStoreListener{
    
    public static string PRODUCT_NO_ADS= "no_ads";
    public static string PRODUCT_Coin_500 = "pachet_1";
    public static string PRODUCT_Coin_1100 = "pachet_2";
    public static string PRODUCT_Coin_2500 = "pachet_3";
    public static string PRODUCT_Coin_5000 = "pachet_4";

    /// <summary>
    /// These are static, so a store set up by one instance stays available to later instances, and
    /// Start skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public static IAPManager Instance
    {
        get;
        set;
    }
    void Awake(){
        // Each new IAPManager replaces the previously stored one.
        Instance = this;
    }
    void Start(){
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() {
        // Returning early keeps a second call from building and registering the products again.
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_Coin_500, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Coin_1100, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Coin_2500, ProductType.Consumable);
        builder.AddProduct(PRODUCT_Coin_5000, ProductType.Consumable);

        // The result arrives later in OnInitialized or OnInitializeFailed, and until then
        // BuyProductID refuses every purchase.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNoAds()
    {
        BuyProductID(PRODUCT_NO_ADS);
    }

    public void Coins500()
    {
        BuyProductID(PRODUCT_Coin_500);
    }


    public void Coins1100()
    {
        BuyProductID(PRODUCT_Coin_1100);
    }

    public void Coins2500()
    {
        BuyProductID(PRODUCT_Coin_2500);
    }

    public void Coins5000()
    {
        BuyProductID(PRODUCT_Coin_5000);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {

            Product product = m_StoreController.products.WithID(productId);

            // WithID gives null for an ID that is not configured; such products, like unavailable
            // ones, are only logged.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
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

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {

          // GameController shows interstitials only while ad reads 0, so setting 1 stops them.
          PlayerPrefs.SetInt("ad",1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Coin_500, StringComparison.Ordinal))
        {
            // Adds 3500 coins to the stored balance, then updates the visible counter; the other
            // packs add 7500, 15000 and 32000.
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 3500);
            Camera.main.GetComponent<GameController>().refreshMoney();

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Coin_1100, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 7500);
            Camera.main.GetComponent<GameController>().refreshMoney();

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Coin_2500, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 15000);
            Camera.main.GetComponent<GameController>().refreshMoney();

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_Coin_5000, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 32000);
            Camera.main.GetComponent<GameController>().refreshMoney();

        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every product, unrecognized ones included, so the store treats
        // each purchase as finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    public void AppClose(){
        Debug.Log("restarted");
        Application.Quit();
    }
}
