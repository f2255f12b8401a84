/*
 * Tests that the preset button reloads both playlists and the pads, how presets cycle with and
 * without the bought packs, and how pads play a one-shot on a tap and switch to a loop when held.
 * Rows are read through Row, and pad state through each pad's AudioSource and sprite name.
 */
using UnityEngine;
using Xunit;

public class PadPresetTests : MainFixture
{
    static string RowName(string side, int i) => Row(side, i).GetComponentInChildren<UILabel>().text;

    [Fact]
    public void Job14_PresetBtnReloadsBothPlaylistsAndThePadsFromTheNextPreset()
    {
        // With pack 0 owned, one press moves from Preset4 to Preset5, the right grid ends with two
        // rows, and pad #0 holds Pad01.
        PlayerPrefs.SetInt("BuyPackage_0", 1);
        Load(1);
        Run("click TopBar/PresetBtn", "wait 0.6");
        Assert.Equal("Preset5 Song 1", RowName("Right", 0));
        Assert.Equal("Preset5 Song 3", RowName("Right", 1));
        Assert.Equal("Preset5 Song 4", RowName("Left", 1));
        Assert.Equal(2, Commands.Resolve("RightPlaylist/Scroll View/Grid").transform.childCount);
        Assert.Equal("Pad01", Get<AudioSource>("Pads1/#0").clip?.name);

        Run("click RightControls/PlayBtn", "click LeftPlaylist/Scroll View/Grid/#1");
        Assert.Equal("Preset5 Song 1", Song("Right"));
        Assert.Equal("Preset5 Song 4", Song("Left"));
    }

    [Fact]
    public void Job14_PresetsHoldAtOneWithoutPackCamAndCycleOneToElevenWithIt()
    {
        Load(1);
        // Without the packs, the press keeps Preset4 and presetNum stays 1.
        Run("click TopBar/PresetBtn", "wait 0.6");
        Assert.Equal("Preset4 Song 1", RowName("Right", 0));
        Assert.Equal(1, Get<ButtonsControl>("TopBar/PresetBtn").presetNum);

        UnityEngine.Purchasing.StoreTestControl.ApproveNextPurchase();
        Run("click ShopBtn", "click CamItem/BuyBtn", "wait 0.1");
        Assert.True(ShopManager.PackagePurchased(ShopManager.PackType.Cam));
        // With Cam bought, ten presses go from Preset4 to Preset14, and an eleventh wraps back to
        // Preset4 with presetNum 1.
        for (int i = 0; i < 10; i++)
            Run("click TopBar/PresetBtn");
        Run("wait 0.6");
        Assert.Equal("Preset14 Song 1", RowName("Right", 0));
        Assert.Equal("Preset14 Song 2", RowName("Left", 0));

        Run("click TopBar/PresetBtn", "wait 0.6");
        Assert.Equal("Preset4 Song 1", RowName("Right", 0));
        Assert.Equal(1, Get<ButtonsControl>("TopBar/PresetBtn").presetNum);
    }

    [Fact]
    public void Job15_PadTapPlaysItsOneShotOnce()
    {
        Load(1);
        // On press the one-shot starts and the sprite shows pressed. After release the sprite
        // resets by 0.3 s, and by 0.6 s the pad has stopped without looping.
        Run("press Pads1/#0");
        AudioSource pad = Get<AudioSource>("Pads1/#0");
        Assert.Equal("Pad01", pad.clip?.name);
        Assert.True(pad.isPlaying);
        Assert.Equal("Pad pressed", Sprite("Pads1/#0"));

        Run("release", "wait 0.3");
        Assert.Equal("Pad", Sprite("Pads1/#0"));
        Run("wait 0.3");
        Assert.False(pad.isPlaying);
        Assert.False(pad.loop);

        // Checks the last pad of the third row, #9, which must hold Pad30.
        Run("press Pads3/#9", "release");
        Assert.Equal("Pad30", Get<AudioSource>("Pads3/#9").clip.name);
        Assert.True(Get<AudioSource>("Pads3/#9").isPlaying);
    }

    [Fact]
    public void Job15_PadHeldSwitchesToLoopAndTheNextPressStopsIt()
    {
        Load(1);
        // Held for 0.9 s in all, the pad switches to a loop that keeps playing after release.
        Run("press Pads1/#1", "wait 0.7");
        Assert.Equal("Pad pressed", Sprite("Pads1/#1"));
        Run("wait 0.2", "release", "wait 1");
        AudioSource pad = Get<AudioSource>("Pads1/#1");
        Assert.Equal("Pad loop", Sprite("Pads1/#1"));
        Assert.True(pad.loop);
        Assert.True(pad.isPlaying);

        // The next press stops the loop at once. A further tap and wait leaves the pad idle rather
        // than looping again.
        Run("press Pads1/#1");
        Assert.False(pad.isPlaying);
        Assert.Equal("Pad", Sprite("Pads1/#1"));
        Run("release", "wait 0.3", "press Pads1/#1", "release", "wait 0.6");
        Assert.False(pad.isPlaying);
        Assert.Equal("Pad", Sprite("Pads1/#1"));
    }
}
