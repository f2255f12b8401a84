/*
 * Checks the shop and the pack locks from the player's side, mostly by loading scene 1, driving
 * the UI through scripted Run steps and reading back panels, sprites, colliders, the log and
 * purchase state. Purchases go through StoreTestControl, which either sets prices or approves the
 * next purchase; without approval a purchase is declined and should raise the internet check and
 * its alert. Several tests first go to Extras and back to main so that a purchase or decline must
 * reach only the objects alive after the rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : MainFixture
{
    /// <summary>
    /// Effect knobs on both decks that stay locked until the Effect pack is bought; the lock shows
    /// as one child object under each knob.
    /// </summary>
    static readonly string[] LockedKnobs = { "LeftFlange", "LeftEcho", "LeftDistor", "RightFlange", "RightEcho", "RightDistor" };

    static bool AlertShown() => Find("InternetAlert").activeSelf;

    static string FirstSong() => Get<UILabel>("RightPlaylist/Scroll View/Grid/#0/Label").text;

    [Fact]
    public void UnlockEventCompletesThePacksFromEitherSide()
    {
        // Only BuyPackage_2 is set here, and both single packs must read as bought after the
        // unlock event.
        PlayerPrefs.SetInt("BuyPackage_2", 1);
        ShoppingManagement.CallUnlockEvent();
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Cam));
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Effect));

        // Clearing all prefs makes the second half start with nothing bought.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("BuyPackage_0", 1);
        ShoppingManagement.CallUnlockEvent();
        // One of the two single packs is not enough for FullPackage; the event must see both set.
        Assert.False(ShopManager.PackagePurchased(ShopManager.PackType.FullPackage));
        PlayerPrefs.SetInt("BuyPackage_1", 1);
        ShoppingManagement.CallUnlockEvent();
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.FullPackage));
    }

    [Fact]
    public void Job22_ShopOpensClosesAndRefreshesItsPrices()
    {
        Load(1);
        UIPanel panel = Get<UIPanel>("ShopPanel");
        Run("click ShopBtn");
        Assert.Equal(1, panel.alpha);
        // Before any price is known, every item shows its no-price marker.
        Assert.True(Find("EffectItem/NoPrice").activeSelf);
        StoreTestControl.SetPrice("Effect", "$2.99");
        // The wait must be long enough for the shop to refresh its prices; only Effect got a
        // price, so the other two items keep their markers.
        Run("wait 5.1");
        Assert.Equal("$2.99", Get<UILabel>("EffectItem/Price").text);
        Assert.False(Find("EffectItem/NoPrice").activeSelf);
        Assert.True(Find("CamItem/NoPrice").activeSelf);
        Assert.True(Find("FullPackageItem/NoPrice").activeSelf);
        Run("click CloseBtn");
        Assert.Equal(0, panel.alpha);
    }

    [Fact]
    public void Job22_DeclinedPurchaseRunsTheInternetCheck()
    {
        Load(1);
        var checks = new List<bool>();
        ShoppingManagement.OnCheckInternetConnection += ads => checks.Add(ads);
        Run("click ShopBtn", "click CamItem/BuyBtn");
        Assert.True(WaitUntil(AlertShown));
        Assert.Contains("Purchase failed: Cam", Log);
        // Exactly one internet check must fire, and it must carry true.
        Assert.Equal(new[] { true }, checks);
        // The declined item keeps its buy button, gets no check mark, and the preset lock stays in
        // place.
        Assert.False(ShopManager.PackagePurchased(0));
        Assert.True(Find("CamItem/BuyBtn").activeSelf);
        Assert.False(Find("CamItem/CheckMark").activeSelf);
        Assert.NotNull(Find("PresetBtn/Lock(Clone)"));
    }

    [Fact]
    public void Job23_WithoutPacksOnePresetAndLockedEffects()
    {
        Load(1);
        Run("wait 1");
        string song = FirstSong();
        Run("click PresetBtn", "wait 1");
        // With no packs the preset button leaves the first song unchanged.
        Assert.Equal(song, FirstSong());
        Assert.NotNull(Find("PresetBtn/Lock(Clone)"));
        foreach (string knob in LockedKnobs)
        {
            // A locked knob is dimmed to 0.3 (within three decimals), cannot be hit, and carries
            // the lock child.
            Assert.Equal(0.3f, Get<UISprite>(knob).alpha, 3);
            Assert.False(Get<BoxCollider>(knob).enabled);
            Assert.Equal(1, Find(knob).transform.childCount);
        }
        // Pitch is outside the Effect pack, so it stays fully visible.
        Assert.Equal(1, Get<UISprite>("RightPitch").alpha);
        Run("press LeftFlange", "drag 0 100", "release");
        Assert.Contains("not reached: LeftFlange", Log);
        // A drag on a locked knob is logged as not reached and leaves the parameter at 0.
        Assert.Equal(0f, Param("Left", "Flange"));
    }

    [Fact]
    public void Job23_ApprovedPurchaseFromALockUnlocksItsPack()
    {
        Load(1);
        StoreTestControl.ApproveNextPurchase();
        // Clicking a lock opens the shop as well as starting the approved purchase.
        Run("click RightEcho/Lock");
        Assert.Equal(1, Get<UIPanel>("ShopPanel").alpha);
        Assert.True(WaitUntil(() => ShopManager.PackagePurchased(ShopManager.PackType.Effect)));
        Run("wait 0.1");
        foreach (string knob in LockedKnobs)
        {
            Assert.Equal(1, Get<UISprite>(knob).alpha);
            Assert.True(Get<BoxCollider>(knob).enabled);
            Assert.Equal(0, Find(knob).transform.childCount);
        }
        Run("press LeftFlange", "drag 0 100", "release");
        // The same drag that did nothing while locked now sets the parameter to 0.5.
        Assert.Equal(0.5f, Param("Left", "Flange"), 3);
        Assert.True(Find("EffectItem/CheckMark").activeSelf);
        Assert.False(Find("EffectItem/BuyBtn").activeSelf);
        Assert.False(ShopManager.PackagePurchased(ShopManager.PackType.Cam));
        Assert.NotNull(Find("PresetBtn/Lock(Clone)"));
        // Buying Effect alone leaves Cam unbought, the preset lock in place and banner ads on.
        Assert.False(AMEvents.Ad.Banner.Disabled);
    }

    [Fact]
    public void Job23_AfterAReturnToMainAPurchaseUnlocksOnlyTheLiveLocks()
    {
        Load(1);
        // Extras, back, back rebuilds the main screen, so the purchase must unlock the new knobs
        // without touching destroyed ones.
        Run("click ExtrasBtn", "wait 0.5", "click BackBtn", "wait 0.5", "click BackBtn");
        StoreTestControl.ApproveNextPurchase();
        Run("click RightEcho/Lock");
        Assert.True(WaitUntil(() => ShopManager.PackagePurchased(ShopManager.PackType.Effect)));
        Run("wait 0.1");
        Assert.Equal(0, Find("RightEcho").transform.childCount);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void Job23_FullPackageMarksPacksZeroAndOneAndUnlocksAll()
    {
        Load(1);
        Run("wait 1");
        string song = FirstSong();
        StoreTestControl.ApproveNextPurchase();
        Run("click ShopBtn", "click FullPackageItem/BuyBtn");
        Assert.True(WaitUntil(() => ShopManager.PackagePurchased(ShopManager.PackType.FullPackage)));
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Cam));
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Effect));
        // Only the full package turns banner ads off, and it marks both single packs as bought.
        Assert.True(AMEvents.Ad.Banner.Disabled);
        Run("wait 0.1");
        foreach (string item in new[] { "CamItem", "EffectItem", "FullPackageItem" })
        {
            Assert.True(Find(item + "/CheckMark").activeSelf);
            Assert.False(Find(item + "/BuyBtn").activeSelf);
        }
        Assert.Null(Find("PresetBtn/Lock(Clone)"));
        Assert.All(LockedKnobs, knob => Assert.True(Get<BoxCollider>(knob).enabled));
        Run("click PresetBtn", "wait 1");
        // With every pack bought, the preset button now changes the first song.
        Assert.NotEqual(song, FirstSong());
    }

    [Fact]
    public void Job24_AlertButtonHidesItShowsAnAdAndClosesTheShop()
    {
        Load(1);
        int ads = 0;
        AMEvents.Ad.Interstitial.Impression += () => ads++;
        Run("click ShopBtn");
        // No purchase was approved here, so opening the shop brings up the internet alert on its
        // own.
        Assert.True(WaitUntil(AlertShown));
        Assert.Equal(1, Get<UIPanel>("ShopPanel").alpha);
        Assert.Equal(0, ads);
        // The OK button hides the alert, shows one interstitial ad and closes the shop.
        Run("click OkBtn");
        Assert.False(AlertShown());
        Assert.Equal(1, ads);
        Assert.Equal(0, Get<UIPanel>("ShopPanel").alpha);
    }

    [Fact]
    public void Job24_AfterAReturnToMainADeclineReachesOnlyTheLiveCheck()
    {
        Load(1);
        // After the rebuild the decline must reach only the live check; a stale one would log that
        // its coroutine could not start.
        Run("click ExtrasBtn", "wait 0.5", "click BackBtn", "wait 0.5", "click BackBtn", "click ShopBtn", "click CamItem/BuyBtn");
        Assert.True(WaitUntil(AlertShown));
        Run("wait 0.5");
        Assert.DoesNotContain("Coroutine couldn't be started", Log);
    }
}
