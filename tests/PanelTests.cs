/*
 * Tests the main level's panels: spectrum bars, the 90-second bonus countdown and the effects it
 * locks, the three-step info tour, settings, the follow-us popup and panel sizes. The bonus timer
 * is driven both by waiting and directly through Bonus.SetTime.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests : Scenario
{
    /// <summary>
    /// Skip(1) drops Visualizer_BG's own sprite, which GetComponentsInChildren returns along with
    /// the bars.
    /// </summary>
    static UISprite[] Bars() => Find("Visualizer_BG").GetComponentsInChildren<UISprite>().Skip(1).ToArray();

    [Fact]
    public void Job17_VisualizerBarsFollowTheSpectrum()
    {
        Load(1);
        Run("wait 0.5");
        Assert.All(Bars(), b => Assert.Equal(0, b.alpha));
        // The crossfader goes fully right so the right deck's tone is heard. There are 16 bars:
        // the first is lit and 100 to 157 high, the upper eight are dark, and all fade to 0 within
        // 5 s of stopping.
        Run("slide 1 CrossFade");
        PlayTone("Right", 5);
        Run("wait 0.5");
        UISprite[] bars = Bars();
        Assert.Equal(16, bars.Length);
        Assert.Equal(1, bars[0].alpha);
        Assert.InRange(bars[0].height, 100, 157);
        Assert.All(bars.Skip(8), b => Assert.Equal(0, b.alpha));
        Run("click RightControls/StopBtn", "wait 5");
        Assert.All(Bars(), b => Assert.True(b.alpha <= 0));
    }

    [Fact]
    public void Job18_BonusCountsDownAndDimsLockedEffects()
    {
        Load(1);
        UILabel time = Get<UILabel>("ThirstBonus/Time");
        // Just after load, the 90-second bonus shows 01:29.
        Assert.Equal("01:29", time.text);
        Run("wait 10");
        float done = Get<UISlider>("ThirstBonus/Progress").value;
        Assert.Equal(done, Get<UISlider>("ThirstBonus (1)/Progress").value);
        // Worked: progress 0.111 gives 90 − round(10) = 80 seconds left, shown as 01:20. For 79 to
        // 81 the seconds part stays two digits.
        int left = 90 - (int)System.Math.Round(done * 90);
        Assert.InRange(left, 79, 81);
        Assert.Equal("01:" + (left - 60), time.text);
        Assert.Equal(time.text, Get<UILabel>("ThirstBonus (1)/Time").text);
        Assert.Equal("After " + time.text, Get<UILabel>("Notification/Text").text);
        // While the bonus runs, each effect knob is dimmed, its collider is off and its lock is
        // shown.
        foreach (string knob in new[] { "LeftFlange", "LeftEcho", "LeftDistor", "RightFlange", "RightEcho", "RightDistor" })
        {
            Assert.True(Get<UISprite>(knob).alpha < 1);
            Assert.False(Get<BoxCollider>(knob).enabled);
            Assert.Equal(1, Get<UIWidget>(knob + "/Lock").alpha);
        }
        Run("click ThirstBonus");
        Assert.Equal(1, Get<UISprite>("Notification").alpha);
        Run("click Notification");
        Assert.Equal(0, Get<UISprite>("Notification").alpha);
    }

    [Fact]
    public void Job18_BonusTimeIsMinutesAndSecondsUncapped()
    {
        Load(1);
        Bonus bonus = Get<Bonus>("BonusPanel");
        UILabel time = Get<UILabel>("ThirstBonus/Time");
        // 75.6 shows 01:15, so seconds are cut down rather than rounded. 6000 shows 100:00, so
        // minutes are not capped.
        bonus.SetTime(75.6f);
        Assert.Equal("01:15", time.text);
        Assert.Equal("01:15", Get<UILabel>("ThirstBonus (1)/Time").text);
        Assert.Equal("After 01:15", Get<UILabel>("Notification/Text").text);
        bonus.SetTime(6000);
        Assert.Equal("100:00", time.text);
    }

    [Fact]
    public void Job18_BonusEndsAfter90SecondsAndDoesNotRestart()
    {
        Load(1);
        // After 91 s the timer reads 00:00 and bonusNum is saved as 1. A fresh load then still
        // shows 01:30 after 3 s, so the countdown does not run again.
        Run("wait 91");
        Assert.Equal("00:00", Get<UILabel>("ThirstBonus/Time").text);
        Assert.Equal(1, Get<UISlider>("ThirstBonus/Progress").value);
        Assert.Equal(1, PlayerPrefs.GetInt("bonusNum"));
        Load(1);
        Run("wait 3");
        Assert.Equal("01:30", Get<UILabel>("ThirstBonus/Time").text);
    }

    [Fact]
    public void Job19_InfoTourRunsItsThreeSteps()
    {
        Load(1);
        // Timeline: at 1 s step one dims the background to 0.7 and enlarges RightPlaylistBtn. By 3
        // s it has cleared, and by 5 s step two highlights Pads1Btn. By 9 s step three shows, and
        // by 11 s everything is hidden.
        Run("click InfoBtn", "wait 1");
        Assert.Equal(0.7f, Get<UISprite>("InfoBg").alpha, 3);
        Assert.Equal(1, Get<UILabel>("InfoLabel1").alpha);
        Assert.Equal(1.5f, Find("RightPlaylistBtn").transform.localScale.x);
        Assert.True(Get<OtherButtonControl>("RightPlaylistBtn").state);
        Run("wait 2");
        Assert.Equal(0, Get<UILabel>("InfoLabel1").alpha);
        Assert.Equal(1, Find("RightPlaylistBtn").transform.localScale.x);
        Assert.False(Get<OtherButtonControl>("RightPlaylistBtn").state);
        Run("wait 2");
        Assert.Equal(1, Get<UILabel>("InfoLabel2").alpha);
        Assert.Equal(1.5f, Find("Pads1Btn").transform.localScale.x);
        Assert.True(Get<OtherButtonControl>("Pads1Btn").state);
        Run("wait 4");
        Assert.Equal(0, Get<UILabel>("InfoLabel2").alpha);
        Assert.False(Get<OtherButtonControl>("Pads1Btn").state);
        Assert.Equal(1, Get<UILabel>("InfoLabel3").alpha);
        Run("wait 2");
        Assert.Equal(0, Get<UILabel>("InfoLabel3").alpha);
        Assert.Equal(0, Get<UISprite>("InfoBg").alpha);
    }

    [Fact]
    public void Job20_SettingsPanelTogglesFromItsButtonAndExitArea()
    {
        Load(1);
        UISprite panel = Get<UISprite>("SettingsPanel");
        // Both the exit area and a second tap on SettingsBtn hide the panel.
        Run("click SettingsBtn");
        Assert.Equal(1, panel.alpha);
        Run("click SettingsExit");
        Assert.Equal(0, panel.alpha);
        Run("click SettingsBtn");
        Assert.Equal(1, panel.alpha);
        Run("click SettingsBtn");
        Assert.Equal(0, panel.alpha);
    }

    [Fact]
    public void Job21_FollowUsOpensClosesAndEachLinkOpensItsAddress()
    {
        Load(1);
        UIFollowUs popup = Get<UIFollowUs>("FollowUs");
        UIWidget list = Get<UIWidget>("FollowUs/#1");
        // Entry #0 closes the popup and disables its own collider. Tapping a link also closes the
        // popup, and the log must hold the OpenURL line.
        Run("click FollowUs", "wait 0.5");
        Assert.True(popup.showing);
        Assert.Equal(1, list.alpha);
        Assert.Equal(1, list.transform.localScale.x);
        Run("click FollowUs/#0", "wait 0.5");
        Assert.False(popup.showing);
        Assert.Equal(0, list.alpha);
        Assert.False(Get<BoxCollider>("FollowUs/#0").enabled);
        Run("click FollowUs", "click FollowUs/#1/#1");
        Assert.False(popup.showing);
        Assert.Contains("OpenURL https://www.facebook.com/pages/Sample-Studio/000000000000000\n", Log);
    }

    [Fact]
    public void Job30_PanelsAreSizedAndPlacedFromTheBackground()
    {
        Load(1);
        Run("wait 1");
        // After one second, all four side panels are 640 by 810, the three pad rows are 1728 by
        // 216, and the shop uses a width of 1920 with 1500-wide cells.
        foreach (string panel in new[] { "RightPlaylist", "RightEffects", "LeftPlaylist", "LeftEffects" })
        {
            Assert.Equal(640, Get<UIWidget>(panel).width);
            Assert.Equal(810, Get<UIWidget>(panel).height);
        }
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(1728, Get<UIWidget>("Pads" + i).width);
            Assert.Equal(216, Get<UIWidget>("Pads" + i).height);
        }
        Assert.Equal(1920, Get<UIWidget>("ShopHeader").width);
        Assert.Equal(1500, Get<UIGrid>("ShopGrid").cellWidth);
        Assert.Equal(1500, Find("EffectItem").transform.localPosition.x);
    }
}
