/*
 * Drives scene 1's ad flow through scripted commands and checks the results. It counts
 * interstitial impressions with handlers on AMEvents.Ad.Interstitial.Impression and treats the
 * pause overlay as PauseScreen's alpha. It also reads the FSPaused preference, the mute state of
 * every AudioSource and a cross-promotion purchase made through the store.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AdsTests : Scenario
{
    /// <summary>
    /// The overlay is up when PauseScreen's alpha is exactly 1 and down at exactly 0; the tests
    /// compare these values directly.
    /// </summary>
    static float Overlay() => Get<UIPanel>("PauseScreen").alpha;

    static AudioSource[] Sources() => Object.FindObjectsOfType<AudioSource>();

    [Fact]
    public void Job25_BannerTimerShowsAnAdAndResumeRearmsIt()
    {
        Load(1);
        int ads = 0;
        AMEvents.Ad.Interstitial.Impression += () => ads++;
        // No ad after 59 s but one after 1.5 s more, so the timer must fire between 59 and 60.5
        // seconds.
        Run("wait 59");
        Assert.Equal(0, ads);
        Run("wait 1.5");
        Assert.Equal(1, ads);
        Assert.Equal(1, Overlay());
        Assert.Equal(1, PlayerPrefs.GetInt("FSPaused"));
        Run("click ResumeBtn");
        Assert.Equal(0, Overlay());
        Assert.Equal(0, PlayerPrefs.GetInt("FSPaused"));
        // Exactly one more ad within 61 s of resuming shows that resume starts a fresh timer.
        Run("wait 61");
        Assert.Equal(2, ads);
        Assert.Equal(1, Overlay());
    }

    [Fact]
    public void Job25_ResumeAfterAButtonAdLeavesOneTimer()
    {
        Load(1);
        int ads = 0;
        AMEvents.Ad.Interstitial.Impression += () => ads++;
        // An ad at 30 s, a resume, then 61 s must give two ads. If the first timer had kept
        // running, it would fire near 60 s and the one re-armed on resume near 91 s, giving three.
        Run("wait 30", "click AdBtn", "click ResumeBtn", "wait 61");
        Assert.Equal(2, ads);
        Assert.Equal(1, Overlay());
    }

    [Fact]
    public void Job25_AnOverlayLeftUpAtQuitDoesNotStopLaterPauses()
    {
        Load(1);
        Run("click AdBtn");
        // Resets the engine while the overlay from the first load is still up; the second load's
        // AdBtn must raise the overlay again regardless.
        Engine.Reset();
        Load(1);
        Run("click AdBtn");
        Assert.Equal(1, Overlay());
    }

    [Fact]
    public void Job25_AdButtonBannerAndInterstitialButtonShowAds()
    {
        Load(1);
        int ads = 0;
        AMEvents.Ad.Interstitial.Impression += () => ads++;
        Run("click AdBtn");
        Assert.Equal(1, ads);
        Assert.Equal(1, Overlay());
        Run("click ResumeBtn", "click InterstitialBtn");
        Assert.Equal(2, ads);
        Assert.Equal(1, Overlay());
        // The banner command raises the overlay without an interstitial impression, so the count
        // stays at 2.
        Run("click ResumeBtn", "banner");
        Assert.Equal(2, ads);
        Assert.Equal(1, Overlay());
        Run("click ResumeBtn");
        Assert.Equal(0, Overlay());
    }

    [Fact]
    public void Job25_AfterAReturnToMainOnlyTheLiveControllerPauses()
    {
        Load(1);
        // Leaves Main for the extras scene and comes back, with half-second waits around each
        // scene change. The later checks, including the Log check for exceptions, would catch a
        // controller from the first Main load that still reacts.
        Run("click ExtrasBtn", "wait 0.5", "click BackBtn", "wait 0.5", "click BackBtn", "wait 0.5", "banner");
        Assert.Equal(1, Overlay());
        Run("click ResumeBtn", "click InterstitialBtn");
        Assert.Equal(1, Overlay());
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void Job25_AllSourcesMuteDuringAnAdAndOnFocusLoss()
    {
        Load(1);
        Run("click RightControls/PlayBtn");
        bool mutedDuringAd = false;
        // Samples every source inside the impression handler, while the ad is showing; after the
        // click returns, all sources must be audible again.
        AMEvents.Ad.Interstitial.Impression += () => mutedDuringAd = Sources().All(s => s.mute);
        Run("click InterstitialBtn");
        Assert.True(mutedDuringAd);
        Assert.All(Sources(), s => Assert.False(s.mute));
        Run("focus 0");
        // Makes sure the mute checks run over a real set of sources and not an empty list.
        Assert.True(Sources().Length > 30);
        Assert.All(Sources(), s => Assert.True(s.mute));
        Run("focus 1");
        Assert.All(Sources(), s => Assert.False(s.mute));
        // Regaining focus must unmute the right deck and also leave it playing.
        Assert.True(Get<AudioSource>("RightDisk").isPlaying);
    }

    [Fact]
    public void Job25_CrossPromoClickOpensTheShopAndBuysTheFullPackage()
    {
        Load(1);
        StoreTestControl.ApproveNextPurchase();
        Run("cross");
        Assert.Equal(1, Get<UIPanel>("ShopPanel").alpha);
        // The banner's disabled flag is polled instead of read at once after the cross command.
        Assert.True(WaitUntil(() => AMEvents.Ad.Banner.Disabled));
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.FullPackage));
        Assert.Contains("Store: purchase of FullPackage approved", Log);
    }
}
