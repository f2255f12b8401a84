/*
 * Tests mixing on the main level. The crossfader splits volume between the decks and saves each
 * share. Each volume slider scales its own deck's share, and the mute icon zeroes a slider and
 * later restores it. Saved volumes return at start, automix hands play from one deck to the other,
 * and the effect knobs act on one deck only.
 */
using UnityEngine;
using Xunit;

public class MixTests : MainFixture
{
    [Fact]
    public void Job08_CrossFadeSetsBothDecksVolumesAndSavesItsStep()
    {
        Load(1);
        Assert.Equal(0.5f, Disk("Right").volume);
        Assert.Equal(0.5f, Disk("Left").volume);
        // At 0.25 the right deck gets 0.25 and the left 0.75. Both are saved, and crossFadeState
        // is 2, against 10 at 1.
        Run("slide 0.25 CrossFade");
        Assert.Equal(0.25f, Disk("Right").volume, 3);
        Assert.Equal(0.75f, Disk("Left").volume, 3);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Right"), 3);
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Left"), 3);
        Assert.Equal(2, PlayerPrefs.GetInt("crossFadeState"));

        Run("slide 1 CrossFade");
        Assert.Equal(1f, Disk("Right").volume);
        Assert.Equal(0f, Disk("Left").volume);
        Assert.Equal(10, PlayerPrefs.GetInt("crossFadeState"));
    }

    [Fact]
    public void Job08_VolumeSlidersScaleTheirDecksShareAndTheMuteIconRestoresIt()
    {
        Load(1);
        // Worked: a crossfade of 0.8 gives shares of 0.8 and 0.2, and halving both sliders gives
        // 0.4 and 0.1. Moving to 0.6 then gives 0.3 and 0.2.
        Run("slide 0.8 CrossFade", "slide 0.5 RightVolume", "slide 0.5 LeftVolume");
        Assert.Equal(0.4f, Disk("Right").volume, 3);
        Assert.Equal(0.1f, Disk("Left").volume, 3);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("volumeRight"));

        Run("slide 0.6 CrossFade");
        Assert.Equal(0.3f, Disk("Right").volume, 3);
        Assert.Equal(0.2f, Disk("Left").volume, 3);

        // Mute sets the slider to 0 and shows OffS without touching the left deck. A second click
        // restores the saved 0.5.
        Run("click OnVolumRight");
        Assert.Equal(0f, Get<UISlider>("RightVolume").value);
        Assert.Equal(0f, Disk("Right").volume);
        Assert.Equal("OffS", Get<UITexture>("OnVolumRight").mainTexture.name);
        Assert.Equal(0.2f, Disk("Left").volume, 3);

        Run("click OnVolumRight");
        Assert.Equal(0.5f, Get<UISlider>("RightVolume").value);
        Assert.Equal(0.3f, Disk("Right").volume, 3);
        Assert.Equal("OnS", Get<UITexture>("OnVolumRight").mainTexture.name);
    }

    [Fact]
    public void Job08_SavedVolumesComeBackAtStart()
    {
        // At the default crossfade of 0.5, the saved 0.25 gives 0.125. A saved 0 shows OffS at
        // start. A crossfade of 0.2 gives 0.2 × 0.25 = 0.05.
        PlayerPrefs.SetFloat("volumeRight", 0.25f);
        PlayerPrefs.SetFloat("volumeLeft", 0f);
        Load(1);
        Assert.Equal(0.125f, Disk("Right").volume);
        Assert.Equal(0f, Disk("Left").volume);
        Assert.Equal(0.25f, Get<UISlider>("RightVolume").value);
        Assert.Equal("OnS", Get<UITexture>("OnVolumRight").mainTexture.name);
        Assert.Equal(0f, Get<UISlider>("LeftVolume").value);
        Assert.Equal("OffS", Get<UITexture>("OnVolumLeft").mainTexture.name);

        Run("slide 0.2 CrossFade");
        Assert.Equal(0.05f, Disk("Right").volume, 3);
        Assert.Equal(0f, Disk("Left").volume);
    }

    [Fact]
    public void Job09_AutomixStartsTheOtherDeckAt70PercentAndSlidesTheCrossfaderOver()
    {
        Load(1);
        // Timeline: at 5.5 s the left deck is still empty. By 5.7 s it plays Song 3 with the
        // crossfader between 0.4 and 0.49. By 8 s the right deck has stopped, the crossfader is at
        // 0 and the left volume is 1. By 11.5 s the right deck plays Song 3 again.
        Run("click TopBar/AutomixBtn", "click RightControls/PlayBtn");
        Assert.Equal("Automix on", Sprite("TopBar/AutomixBtn"));

        Run("wait 5.5");
        Assert.Null(Song("Left"));
        Run("wait 0.2");
        Assert.True(Disk("Left").isPlaying);
        Assert.Equal(3, CurSong("Left"));
        Assert.InRange(Get<UISlider>("CrossFade").value, 0.4f, 0.49f);

        Run("wait 2.3");
        Assert.False(Disk("Right").isPlaying);
        Assert.Equal("Play", Sprite("RightControls/PlayBtn"));
        Assert.Equal(0f, Get<UISlider>("CrossFade").value);
        Assert.Equal(1f, Disk("Left").volume);

        Run("wait 3.5");
        Assert.Equal("Preset4 Song 3", Song("Right"));
        Assert.True(Disk("Right").isPlaying);
        Assert.InRange(Get<UISlider>("CrossFade").value, 0.05f, 0.5f);

        Run("click TopBar/AutomixBtn", "wait 5");
        Assert.Equal("Automix", Sprite("TopBar/AutomixBtn"));
        Assert.Equal("Preset4 Song 2", Song("Left"));
    }

    [Fact]
    public void Job13_KnobsSetTheirOwnDecksMixerAndDoubleClickRestoresTheDefault()
    {
        // Sets BuyPackage_1 before loading; without it, the Flange, Echo and Distor knobs are
        // dimmed with their colliders off during the bonus.
        PlayerPrefs.SetInt("BuyPackage_1", 1);
        Load(1);
        string[] knobs = { "Pitch", "Flange", "Echo", "Distor", "Low", "Mid", "High" };
        float[] start = { 1, 0, 0, 0, 1, 1, 1 };
        float[] dragged = { 1.2f, 0.1f, 0.1f, 0.1f, 1.2f, 1.2f, 1.2f };
        for (int i = 0; i < knobs.Length; i++)
        {
            Assert.Equal(start[i], Param("Right", knobs[i]));
            // A 20-px drag moves each right-deck knob by 0.2, for example Pitch from 1 to 1.2,
            // while the same left-deck knob keeps its start value.
            Run("press Right" + knobs[i], "drag 0 20", "release");
            Assert.Equal(dragged[i], Param("Right", knobs[i]), 3);
            Assert.Equal(start[i], Param("Left", knobs[i]));
        }

        // A 300-px downward drag stops at 0 for both the knob and the mixer value.
        Run("press LeftLow", "drag 0 -300", "release");
        Assert.Equal(0f, Param("Left", "Low"));
        Assert.Equal(0f, Get<UIKnob>("LeftLow").value);

        // A double click restores each knob's start value, whatever it was dragged to.
        Run("dclick RightPitch", "dclick RightEcho", "dclick LeftLow");
        Assert.Equal(1f, Param("Right", "Pitch"));
        Assert.Equal(0f, Param("Right", "Echo"));
        Assert.Equal(1f, Param("Left", "Low"));
    }
}
