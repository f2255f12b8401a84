/*
 * Singleton bridge to Unity IAP. Initialization creates one persistent controller, registers each
 * PurchaseData as a product with its bundle ID for the chosen store, and starts Unity purchasing;
 * the static OnBuy and OnRestore actions route to that instance. A completed purchase is recorded
 * as BuyPackage_N in PlayerPrefs, where N is the product's index in the controller's product list.
 * PurchaseLoader then reconciles the full-package flag, and UnlockContent notifies listeners.
 * Failed purchases and restores ask OnCheckInternetConnection listeners to check connectivity.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[AddComponentMenu("Unity IAP/Demo")]
public class ShoppingManagement : MonoBehaviour, IStoreListener
{
    public static IStoreController m_Controller = null;

    private IAppleExtensions m_AppleExtensions;

    int m_SelectedItemIndex = -1;
    /// <summary>
    /// Blocks a second InitiatePurchase until ProcessPurchase or OnPurchaseFailed clears it.
    /// </summary>
    bool m_PurchaseInProgress;
    Selectable m_InteractableSelectable;

    public static bool isInitialized;
    public static Action<int> OnBuy;
    public static Action OnRestore;

    public delegate void CheckInternetMethodContainer(bool _call_ads);
    public static event CheckInternetMethodContainer OnCheckInternetConnection;

    static ShoppingManagement purchasesController;
    /// <summary>
    /// Holds one purchase requested before initialization; a later request replaces it.
    /// </summary>
    private Action DeferredPurchase;

    public delegate void UnlockMethodContainer();
    public static event UnlockMethodContainer UnlockContent;

    public static void Initialization(StoreName store, PurchaseData[] purchases)
    {
        // Repeat calls after a successful initialization do nothing. After a failure isInitialized
        // is false, so a new call retries.
        if (isInitialized) return;
        if (!purchasesController)
        {
            var createObj = new GameObject("PurchasesController");
            purchasesController = createObj.AddComponent<ShoppingManagement>();
        }

        purchasesController.PurchasesInitialization(store, purchases);
        PurchaseLoader();
    }

    public void Awake()
    {
        DontDestroyOnLoad(this);
        // Awake runs during AddComponent, so these hooks exist before Initialization returns.
        OnBuy += Buy;
        OnRestore += RestorePurchase;
    }

    public void PurchasesInitialization(StoreName store, PurchaseData[] purchases) {
        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);

        for (int i = 0; i < purchases.Length; i++)
        {
            builder.AddProduct(purchases[i].Name, purchases[i].TypePurchase, 
                new IDs() {
                    { purchases[i].Bundle, GetNameStore(store) }
                });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    string GetNameStore(StoreName _store) {
        // Store values not matched below fall back to the Apple store name.
        string returnValue = "AppleAppStore";
        switch (_store)
        {
                case StoreName.AppleAppStore:
                returnValue = "AppleAppStore";
                break;
                case StoreName.MacAppStore:
                returnValue = "MacAppStore";
                break;
                case StoreName.AndroidAmazonAppStore:
                returnValue = AndroidStore.AmazonAppStore.ToString();
                break;
                case StoreName.AndroidGooglePlay:
                returnValue = AndroidStore.GooglePlay.ToString();
                break;
                case StoreName.WindowsStore:
                returnValue = "WinRT";
                break;
        }
        return returnValue;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Start initialized Unity IAP");
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        isInitialized = true;

        // A Buy that arrived before initialization runs now and is then cleared, so it runs only
        // once.
        if(DeferredPurchase != null)
        {
            DeferredPurchase();
            DeferredPurchase = null;
        }
    }

    public void Buy(int idPurchase) {
        if (isInitialized) { 
        Debug.Log ("------- ======== Buy package = " + idPurchase);
        if (m_PurchaseInProgress == true)
        {
            return;
        }
        // The index selects from the controller's product list, so the caller must keep it within
        // range.
        m_Controller.InitiatePurchase (m_Controller.products.all [idPurchase]);
        m_PurchaseInProgress = true;
    } else {
            Debug.Log("------- ======== Buy package else = " + idPurchase);
            DeferredPurchase = () => { Debug.Log(idPurchase); Buy(idPurchase); };
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        m_PurchaseInProgress = false;

        // Matches by product ID to find the index that is used as the BuyPackage key.
        for (int i = 0; i < m_Controller.products.all.Length; i++)
        {
            if (m_Controller.products.all[i].definition.id == e.purchasedProduct.definition.id)
            {
                PlayerPrefs.SetInt("BuyPackage_" + i, 1);
            }
        }
        PlayerPrefs.Save();
        PurchaseLoader();
        if (UnlockContent != null) UnlockContent();
        // Complete tells Unity IAP the purchase is fully processed, since the flag has already
        // been saved.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Keeps packs 0, 1 and 2 consistent: owning pack 2 marks 0 and 1 as owned, and owning both 0
    /// and 1 marks 2 as owned. In either case the banner is disabled. For example, flags 1, 1, 0
    /// become 1, 1, 1.
    /// </summary>
    private static void PurchaseLoader()
    {
        if (PlayerPrefs.GetInt("BuyPackage_" + 2) == 1)
        {
            AMEvents.Ad.Banner.DisableAd();
            Debug.Log("AMEvents.Ad.Banner.DisableAd()");
            for (int i = 0; i < 2; i++)
            {
                PlayerPrefs.SetInt("BuyPackage_" + i, 1);
            }
        }

        int buyedItems = 0;
        for (int i = 0; i < 2; i++)
        {
            if (PlayerPrefs.GetInt("BuyPackage_" + i) == 1) buyedItems++;
        }
        if (buyedItems == 2)
        {
            PlayerPrefs.SetInt("BuyPackage_" + 2, 1);
            AMEvents.Ad.Banner.DisableAd();
            Debug.Log("AMEvents.Ad.Banner.DisableAd()");
        }
        PlayerPrefs.Save();
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        m_PurchaseInProgress = false;
        // Passing true means that a check which finds a connection also requests an interstitial
        // in listeners such as CheckInternetManager.
        CheckInternetConnection(true);
    }


    public static void CallUnlockEvent()
    {
        Debug.Log("memory");
        PurchaseLoader();
        Debug.Log("unlock");
        if (UnlockContent != null) UnlockContent();
        Debug.Log("event");
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        isInitialized = false;
        Debug.Log ("Billing failed to initialize!");
        switch (error)
        {
        case InitializationFailureReason.AppNotKnown:
            Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
            break;
        case InitializationFailureReason.PurchasingUnavailable:
            Debug.Log ("Billing disabled!");
            break;
        case InitializationFailureReason.NoProductsAvailable:
            Debug.Log ("No products available for purchase!");
            break;
        }
    }

    public void RestorePurchase()
    {
        // The connectivity check always starts, but the restore itself needs initialization and
        // the Apple extensions.
        CheckInternetConnection(false);
        if (isInitialized == true)
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
    }

    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    void CheckInternetConnection(bool _cal_ads)
    {
        if (OnCheckInternetConnection != null) OnCheckInternetConnection(_cal_ads);
    }

    public static string GetPrice(int id)
    {
        string returnValue = string.Empty;
        // Before initialization this returns the empty string, which PurchaseItem shows as no
        // price.
        if (isInitialized) returnValue = m_Controller.products.all[id].metadata.localizedPriceString;
        return returnValue;
    } 
}
