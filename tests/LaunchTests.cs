/*
 * Tests the launch screen at level 0: the countdown label, the interstitial that loads level 1,
 * skipping when pack 0 is owned, the remove-ads path into the shop, cross-promo and Escape. Ads
 * are counted through the impression event, subscribed in the constructor.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LaunchTests : Fixture
{
    int ads;

    public LaunchTests()
    {
        // xUnit builds a new instance for each test, so ads starts at 0 in every test.
        AMEvents.Ad.Interstitial.Impression += () => ads++;
    }

    static string Description() => Get<UILabel>("LaunchScreen/Description").text;

    [Fact]
    public void Job01_CountdownLoadsMainAndShowsTheMandatoryInterstitial()
    {
        // Sets the opposite values first so that the asserts after Load(0) prove the launch screen
        // set them.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Application.runInBackground = false;
        Load(0);
        Assert.Equal("Application will be launched in 10", Description());
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(Application.runInBackground);

        // The label reads 8 at 3.7 s and 2 at 11.9 s with no ad yet. By 12.3 s level 1 is loaded
        // with exactly one impression and a CrossFade object.
        Run("wait 3.7");
        Assert.Equal("Application will be launched in 8", Description());
        Run("wait 8.2");
        Assert.Equal("Application will be launched in 2", Description());
        Assert.Equal(0, ads);

        Run("wait 0.4");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, ads);
        Assert.NotNull(GameObject.Find("CrossFade"));
    }

    [Fact]
    public void Job01_BoughtPackZeroSkipsTheCountdownAndItsAd()
    {
        // With pack 0 owned, level 1 loads at once, and waiting 13 s, longer than the countdown,
        // still shows no ad.
        PlayerPrefs.SetInt("BuyPackage_0", 1);
        Load(0);
        Assert.Equal(1, Application.loadedLevel);
        Run("wait 13");
        Assert.Equal(0, ads);
    }

    [Fact]
    public void Job01_RemoveAdsOpensTheShopBuyingTheFullPackage()
    {
        // Approves the purchase the shop will start, so RemoveAdsBtn ends with the full package
        // bought, the banner disabled and its check mark active.
        StoreTestControl.ApproveNextPurchase();
        Load(0);
        Run("click RemoveAdsBtn", "wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Get<UIPanel>("ShopPanel").alpha);
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.FullPackage));
        Assert.True(AMEvents.Ad.Banner.Disabled);
        Assert.True(Commands.Resolve("FullPackageItem/CheckMark").activeSelf);
        Assert.Equal(0, ads);
    }

    [Fact]
    public void Job01_CrossPromoClickOnLaunchActsAsRemoveAds()
    {
        Load(0);
        Run("cross", "wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Get<UIPanel>("ShopPanel").alpha);
    }

    [Fact]
    public void Job01_EscapeQuitsFromTheLaunchScreen()
    {
        Load(0);
        Run("key Escape");
        Assert.True(Engine.QuitRequested);
        Assert.Equal(0, Application.loadedLevel);
    }
}
