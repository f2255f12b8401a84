/*
 * Lazily creates a single CrossAdsManager on a new GameObject and adds each given callback to its
 * OnClick event.
 */
using UnityEngine;

public static class CrossAds
{
    static CrossAdsManager CurrentManager;

    public static void AddAction(CrossAdsManager.MethodContainer action)
    {
        if (CurrentManager == null)
        {
            GameObject newObj = new GameObject("CrossAds");
            CurrentManager = newObj.AddComponent<CrossAdsManager>();
        }

        CurrentManager.OnClick += action;
    }
}
