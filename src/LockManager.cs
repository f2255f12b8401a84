/*
 * Locks camera presets and effect objects behind purchases, on start and on every unlock event. It
 * sets the preset limit, dims and disables effects, and adds or removes a lock overlay that opens
 * the shop for the matching pack.
 */
using UnityEngine;

public class LockManager : MonoBehaviour {

    public ButtonsControl Presets;
    public GameObject[] Effects;

	// Use this for initialization
	void Start () {
        ShoppingManagement.UnlockContent += Unlock;

        Unlock();
	}

    /// <summary>
    /// Removes the handler added in Start, so the static event stops calling Unlock on this
    /// destroyed object.
    /// </summary>
    void OnDestroy () {
        ShoppingManagement.UnlockContent -= Unlock;
    }

    void Unlock () {
        // Owning the Cam pack raises the preset limit from 1 to 11.
        Presets.maxPresetNum = ShopManager.PackagePurchased(ShopManager.PackType.Cam) ? 11 : 1;
        if (ShopManager.PackagePurchased(ShopManager.PackType.Cam))
            RemoveLockUI(Presets.transform, (int)ShopManager.PackType.Cam);
        else
            AddLockUI(Presets.transform, (int)ShopManager.PackType.Cam);

        for (int i = 0; i < Effects.Length; i++) {
            // Without the Effect pack, each effect loses its collider and so gets no clicks, and
            // it fades to 0.3 alpha.
            Effects[i].GetComponent<BoxCollider>().enabled = ShopManager.PackagePurchased(ShopManager.PackType.Effect);
            Effects[i].GetComponent<UIWidget>().alpha = ShopManager.PackagePurchased(ShopManager.PackType.Effect) ? 1 : .3f;
        }
        for (int i = 0; i < Effects.Length; i++) {
            if (ShopManager.PackagePurchased(ShopManager.PackType.Effect))
                RemoveLockUI(Effects[i].transform, (int)ShopManager.PackType.Effect);
            else
                AddLockUI(Effects[i].transform, (int)ShopManager.PackType.Effect);
        }
    }

    void AddLockUI(Transform transformGO, int numPack) {
        // Child 0 is treated as the lock overlay. One is added only when the target has no
        // children, so repeated Unlock calls don't stack overlays.
        if (transformGO.childCount == 0) {
            GameObject lockUI = Instantiate(Resources.Load<GameObject>("Lock"), Vector3.one, Quaternion.identity, transformGO);
            lockUI.transform.localScale = Vector3.one;
            lockUI.GetComponent<UIWidget>().SetAnchor(transformGO);
            // Relative 0 to 1 on every side stretches the overlay over the whole target.
            lockUI.GetComponent<UIWidget>().rightAnchor.relative = 1;
            lockUI.GetComponent<UIWidget>().leftAnchor.relative = 0;
            lockUI.GetComponent<UIWidget>().topAnchor.relative = 1;
            lockUI.GetComponent<UIWidget>().bottomAnchor.relative = 0;
            if (numPack == (int)ShopManager.PackType.Cam) { // Cam
                // For the Cam pack, the overlay's first child is inset to 0.25–0.8 across and
                // 0.25–0.85 up.
                lockUI.transform.GetChild(0).GetComponent<UIWidget>().rightAnchor.relative = .8f;
                lockUI.transform.GetChild(0).GetComponent<UIWidget>().leftAnchor.relative = .25f;
                lockUI.transform.GetChild(0).GetComponent<UIWidget>().topAnchor.relative = .85f;
                lockUI.transform.GetChild(0).GetComponent<UIWidget>().bottomAnchor.relative = .25f;
            }
            EventDelegate.Add(lockUI.GetComponent<UIButton>().onClick, () => GetComponent<CurrentShop>().OpenShopAndBuy(numPack));
        }
    }

    void RemoveLockUI(Transform transformGO, int numPack) {
        if (transformGO.childCount != 0)
            Destroy(transformGO.GetChild(0).gameObject);
    }
}
