/*
 * Base class for a shop screen, where subclasses supply how content unlocks and how the shop opens
 * and closes. Initializing starts the store and wires the buy, open and close buttons. It then
 * unlocks content already recorded in PlayerPrefs, opens the shop to buy the full package if the
 * launch screen asked for that, and refreshes prices on a timer. Ownership is read from the
 * PlayerPrefs keys BuyPackage_N.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Pack numbers as stored under "BuyPackage_N"; FullPackage unlocks the other two.
    /// </summary>
    public enum PackType { Cam, Effect, FullPackage }

    [Header("Select target store")]
    public StoreName Store;
    public PurchaseItem[] PurchaseItems;
    public float FrequencyPriceUpdate = 5;

    public UIButton[] OpenBtns;
    public UIButton CloseBtn;
    public bool ClearKeys;

    public void Initializing()
    {
        ShoppingManagement.Initialization(Store, PurchaseItems);

        for (int i = 0; i < PurchaseItems.Length; i++)
        {
            // Copying i binds each lambda to its own index rather than to the loop's final value.
            int index = i;
            if(PurchaseItems[i].BuyBtn)
            EventDelegate.Add(PurchaseItems[i].BuyBtn.onClick, () => BuyPackage(index));
        }

        for (int i = 0; i < OpenBtns.Length; i++)
        {
            EventDelegate.Add(OpenBtns[i].onClick, OpenShop);
        }
        if (CloseBtn)
        {
            EventDelegate.Add(CloseBtn.onClick, CloseShop);
        }

        ShoppingManagement.UnlockContent += UnlockContent;
        // Runs once right away, so content bought in earlier sessions is unlocked before any
        // purchase event arrives.
        UnlockContent();

        if (LaunchScreenManager.GetStoreStatus())
        {
            OpenShopAndBuy((int)PackType.FullPackage);
        }

        StartCoroutine(UpdatePrice());

        if (ClearKeys)
        {
            // This runs after UnlockContent has already read the stored flags, so it affects only
            // later reads.
            PlayerPrefs.DeleteAll();
        }
    }

    public IEnumerator UpdatePrice()
    {
        while (true)
        {
            for (int i = 0; i < PurchaseItems.Length; i++)
            {
                PurchaseItems[i].EditPrice(ShoppingManagement.GetPrice(i));
            }
            yield return new WaitForSeconds(FrequencyPriceUpdate);
        }
    }

    public abstract void UnlockContent();

    public abstract void OpenShop();
    public abstract void CloseShop();

    public virtual void BuyPackage(int num_package)
    {
        Debug.Log("buy = " + num_package);
        ShoppingManagement.OnBuy(num_package);
    }

    public virtual void FakeBuy(int num_package)
    {
        // Marks a pack as owned without going through the store, then runs the same unlock path as
        // a real purchase.
        PlayerPrefs.SetInt("BuyPackage_" + num_package, 1);
        ShoppingManagement.CallUnlockEvent();
    }

    public virtual void OpenShopAndBuy(int num_package)
    {
        OpenShop();
        BuyPackage(num_package);
    }

    public static bool BannerDisabled()
    {
        // Pack 2 is FullPackage, whose purchase also disables the banner.
        return PackagePurchased(2);
    }

    public static bool PackagePurchased(int num_package)
    {
        // A missing key reads as 0, so unknown packs count as not purchased.
        return PlayerPrefs.GetInt("BuyPackage_" + num_package) == 1;
    }

    public static bool PackagePurchased(PackType pack)
    {
        return PackagePurchased((int)pack);
    }

    private void OnDestroy()
    {
        ShoppingManagement.UnlockContent -= UnlockContent;
    }

    private void FixedUpdate()
    {
        CloseBtn.GetComponent<BoxCollider>().size = new Vector4 (CloseBtn.GetComponent<UITexture>().width * 12, CloseBtn.GetComponent<UITexture>().height * 3, 1);
    }
}
