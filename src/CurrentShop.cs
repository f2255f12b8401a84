/*
 * Shows or hides the shop panel by setting its alpha, and shows each purchase item's buy button or
 * its check mark depending on whether that package is owned.
 */
using UnityEngine;

public class CurrentShop : ShopManager {
    public GameObject ShopPanel;
    // Use this for initialization
    private void Start() {
        Initializing();
        UnlockContent();

        CrossAds.AddAction(() => OpenShopAndBuy((int)PackType.FullPackage));
    }


    public override void OpenShop() {
        ShopPanel.GetComponent<UIPanel>().alpha = 1;
        CheckInternetManager.CallInternetCheckAndPerformAction(CloseShop);
    }

    public override void CloseShop() {
        ShopPanel.GetComponent<UIPanel>().alpha = 0;
    }

    public override void UnlockContent() {
        for (int i = 0; i < PurchaseItems.Length; i++) {
            // Index i is used both as the item slot and as the package number, so the button and
            // the check mark are never shown together.
            PurchaseItems[i].BuyBtn.gameObject.SetActive(!PackagePurchased(i));
            PurchaseItems[i].CheckMark.gameObject.SetActive(PackagePurchased(i));
        }
    }
}
