/*
 * Checks system-level behaviour of scene 1: the language is taken from the build config, keyboard
 * shortcuts raise their own events, and watched PlayerPrefs keys act like one press on their
 * controls and are then cleared or refused.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SystemTests : Scenario
{
    [Fact]
    public void Job27_LanguageComesFromTheBuildConfig()
    {
        // RU set beforehand must be replaced by EN when the scene loads.
        Localization.language = "RU";
        Load(1);
        Assert.Equal("EN", Localization.language);
    }

    [Fact]
    public void Job28_ShortcutsRaiseTheirEvents()
    {
        Load(1);
        var fired = new List<string>();
        KeyboardManager.SettingsPressed += () => fired.Add("Settings");
        KeyboardManager.OpenPressed += () => fired.Add("Open");
        KeyboardManager.SavePressed += () => fired.Add("Save");
        KeyboardManager.CopyPressed += () => fired.Add("Copy");
        KeyboardManager.PastePressed += () => fired.Add("Paste");
        KeyboardManager.CutPressed += () => fired.Add("Cut");
        KeyboardManager.ZoomInPressed += () => fired.Add("ZoomIn");
        KeyboardManager.ZoomOutPressed += () => fired.Add("ZoomOut");
        KeyboardManager.ExitPressed += () => fired.Add("Exit");
        KeyboardManager.SpacePressed += () => fired.Add("Space");
        // The final plain O without Command must raise nothing, so ten events arrive for eleven
        // keys, in the order they were pressed.
        Run("key LeftCommand+Comma", "key LeftCommand+O", "key LeftCommand+S", "key LeftCommand+C", "key LeftCommand+V",
            "key LeftCommand+X", "key LeftCommand+Equals", "key LeftCommand+Minus", "key LeftCommand+Q", "key Space", "key O");
        Assert.Equal(new[] { "Settings", "Open", "Save", "Copy", "Paste", "Cut", "ZoomIn", "ZoomOut", "Exit", "Space" }, fired);
    }

    [Fact]
    public void Job29_WatchPrefsPressTheirControlsOnce()
    {
        Load(1);
        AudioSource right = Get<AudioSource>("RightDisk");
        AudioSource left = Get<AudioSource>("LeftDisk");
        Run("wait 1", "pref playR 1", "pref playL 1");
        Assert.True(right.isPlaying);
        Assert.True(left.isPlaying);
        // Each watched key is reset to 0 after its press, so it fires only once.
        Assert.Equal(0, PlayerPrefs.GetInt("playR"));
        Assert.Equal(0, PlayerPrefs.GetInt("playL"));
        Run("wait 1", "pref synh 1");
        // synh puts both decks back near the start of their songs.
        Assert.True(right.time < 0.1f && left.time < 0.1f);
        Run("pref nextR 1", "pref nextL 1");
        Assert.Equal(2, Get<DiskControl>("RightDisk").curSong);
        Assert.Equal(3, Get<DiskControl>("LeftDisk").curSong);
        Run("pref prevR 1", "pref prevL 1");
        Assert.Equal(0, Get<DiskControl>("RightDisk").curSong);
        Assert.Equal(1, Get<DiskControl>("LeftDisk").curSong);
        UISlider cross = Get<UISlider>("CrossFade");
        Run("pref crossPlus 1");
        // Plus moves the crossfader to 0.6 and two minuses take it to 0.4, so each press is a 0.1
        // step from 0.5.
        Assert.Equal(0.6f, cross.value, 3);
        Run("pref crossMinus 1", "pref crossMinus 1");
        Assert.Equal(0.4f, cross.value, 3);
        Run("wait 0.5");
        // The value still reads 0.4 after waiting, so the keys are not pressed again.
        Assert.Equal(0.4f, cross.value, 3);
        Run("pref playR 1");
        Assert.False(right.isPlaying);
        Run("pref BuyPackage_1 1");
        // Package keys are not watched controls: the write is logged as refused and the key is
        // removed.
        Assert.Contains("refused: BuyPackage_1", Log);
        Assert.False(PlayerPrefs.HasKey("BuyPackage_1"));
    }
}
