/*
 * Exercises the two decks of the Main scene (scene 1) through clicks, drags and waits. It checks
 * each disk's AudioSource, DiskControl's song index and play flag, row highlighting, button
 * sprites, saved play state and the mixer's Pitch value. MainFixture supplies the shared lookups:
 * it names each deck by prefixing "Left" or "Right" and adds tracks through the deck's add button.
 * The asserted data puts Songs 1 and 3 on the right deck and Songs 2 and 4 on the left, with
 * curSong one below the song number.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Helpers over the Main scene's decks, shared by the mixer tests.
public abstract class MainFixture : Scenario
{
    protected static AudioSource Disk(string side) => Get<AudioSource>(side + "Disk");

    /// <summary>
    /// Null while the deck has no clip; otherwise the clip name, such as "Preset4 Song 1" or an
    /// added file's name without extension.
    /// </summary>
    protected static string Song(string side) => Disk(side).clip?.name;

    protected static int CurSong(string side) => Get<DiskControl>(side + "Disk").curSong;

    /// <summary>
    /// Builds the path to entry i under that side's playlist grid and lets Commands.Resolve find
    /// the object; entry 0 is the deck's first song.
    /// </summary>
    protected static GameObject Row(string side, int i) => Commands.Resolve(side + "Playlist/Scroll View/Grid/#" + i);

    /// <summary>
    /// A row counts as lit only when its sprite's red channel is exactly 0; any other tint counts
    /// as unlit.
    /// </summary>
    protected static bool Lit(string side, int i) => Row(side, i).GetComponent<UISprite>().color.r == 0;

    protected static string Sprite(string path) => Get<UISprite>(path).spriteName;

    /// <summary>
    /// Reads a float parameter, such as Pitch in the scratch tests, from the mixer of the deck's
    /// DiskControl.
    /// </summary>
    protected static float Param(string side, string name)
    {
        Get<DiskControl>(side + "Disk").mixer.audioMixer.GetFloat(name, out float value);
        return value;
    }

    /// <summary>
    /// Folds the local z rotation into the range -180 to 180, so a backward turn compares as
    /// negative; for example, 350 degrees becomes -10.
    /// </summary>
    protected static float Angle(string path)
    {
        float z = Commands.Resolve(path).transform.localEulerAngles.z;
        return z > 180 ? z - 360 : z;
    }

    // Copies a placeholder song into the data folder and picks it through the deck's add button.
    protected void AddTrack(string side, string file)
    {
        // Every added track is a copy of the same preset 5 WAV, overwritten if present, so only
        // its file name tells decks apart, for example "right" from right.wav.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Snd", "preset5", "Preset5 Song 1.wav"), Path.Combine(DataPath, file), true);
        // Waits 0.3 s for the browser, picks the file, then waits 0.3 s more before the test
        // continues.
        Run("click " + side + "AddTrackBtn", "wait 0.3");
        Browse(Path.Combine(DataPath, file));
        Run("wait 0.3");
    }
}

public class DeckTests : MainFixture
{
    [Fact]
    public void Job02_PlayBtnPlaysTheFirstRowThenPauses()
    {
        Load(1);
        Run("click RightControls/PlayBtn");
        Assert.Equal("Preset4 Song 1", Song("Right"));
        Assert.True(Disk("Right").isPlaying);
        Assert.True(Get<DiskControl>("RightDisk").isPlaying);
        Assert.True(Lit("Right", 0));
        Assert.Equal("Pause", Sprite("RightControls/PlayBtn"));
        // Play state is saved as playStateR for the right deck and playStateL for the left: 1
        // while playing, 0 when paused or stopped.
        Assert.Equal(1, PlayerPrefs.GetInt("playStateR"));

        Run("wait 1", "click RightControls/PlayBtn");
        Assert.False(Disk("Right").isPlaying);
        Assert.False(Get<DiskControl>("RightDisk").isPlaying);
        Assert.Equal("Play", Sprite("RightControls/PlayBtn"));
        Assert.Equal(0, PlayerPrefs.GetInt("playStateR"));
        float paused = Disk("Right").time;
        // Paused after about one second of play, so the time lies between 0.9 and 1.2 s. The next
        // Play must resume within 0.1 s of it, not from the start.
        Assert.InRange(paused, 0.9f, 1.2f);

        Run("click RightControls/PlayBtn");
        Assert.True(Disk("Right").isPlaying);
        Assert.InRange(Disk("Right").time, paused, paused + 0.1f);
    }

    [Fact]
    public void PlayBtnOnTheLeftDeckPlaysItsOwnFirstRowAndSavesTheLeftState()
    {
        Load(1);
        Run("click LeftControls/PlayBtn");
        Assert.Equal("Preset4 Song 2", Song("Left"));
        Assert.True(Lit("Left", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("playStateL"));
        // Playing the left deck must write nothing for the right deck and leave it with no clip.
        Assert.False(PlayerPrefs.HasKey("playStateR"));
        Assert.Null(Song("Right"));

        Run("click LeftControls/PlayBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("playStateL"));
        Assert.Equal("Play", Sprite("LeftControls/PlayBtn"));
    }

    [Fact]
    public void Job03_StopBtnStopsRewindsAndResetsThePlatter()
    {
        Load(1);
        Run("click RightControls/PlayBtn", "wait 1");
        // A second of play must have turned the platter, so the zero angle after Stop shows a
        // reset and not an unturned disk.
        Assert.NotEqual(0, Angle("RightDisk"));

        Run("click RightControls/StopBtn");
        Assert.False(Disk("Right").isPlaying);
        Assert.Equal(0, Disk("Right").time);
        Assert.Equal(0, Angle("RightDisk"));
        Assert.Equal("Play", Sprite("RightControls/PlayBtn"));
        Assert.Equal(0, PlayerPrefs.GetInt("playStateR"));

        Run("click RightControls/PlayBtn");
        Assert.True(Disk("Right").isPlaying);
        Assert.InRange(Disk("Right").time, 0f, 0.1f);
    }

    [Fact]
    public void Job04_NextStepsThroughEachDecksSongsAndWraps()
    {
        Load(1);
        // Right deck: Next from Song 1 gives Song 3 (index 2, row 1), and another Next wraps to
        // Song 1. Left deck: Next goes from Song 2 to Song 4, then wraps back to Song 2 (index 1).
        Run("click RightControls/PlayBtn", "click RightControls/NextBtn");
        Assert.Equal("Preset4 Song 3", Song("Right"));
        Assert.Equal(2, CurSong("Right"));
        Assert.True(Lit("Right", 1));
        Assert.False(Lit("Right", 0));
        Assert.True(Disk("Right").isPlaying);
        Run("click RightControls/NextBtn");
        Assert.Equal("Preset4 Song 1", Song("Right"));
        Assert.True(Lit("Right", 0));

        Run("click LeftControls/PlayBtn", "click LeftControls/NextBtn");
        Assert.Equal("Preset4 Song 4", Song("Left"));
        Assert.True(Lit("Left", 1));
        Run("click LeftControls/NextBtn");
        Assert.Equal("Preset4 Song 2", Song("Left"));
        Assert.Equal(1, CurSong("Left"));
    }

    [Fact]
    public void Job04_PrevOnTheFirstSongWrapsToTheDecksLastSong()
    {
        Load(1);
        // Prev from the first song wraps to the deck's last one: Song 3 (index 2) on the right,
        // Song 4 (index 3) on the left.
        Run("click RightControls/PlayBtn", "click RightControls/PrevBtn");
        Assert.Equal("Preset4 Song 3", Song("Right"));
        Assert.Equal(2, CurSong("Right"));
        Assert.True(Lit("Right", 1));
        Assert.True(Disk("Right").isPlaying);

        Run("click LeftControls/PlayBtn", "click LeftControls/PrevBtn");
        Assert.Equal("Preset4 Song 4", Song("Left"));
        Assert.Equal(3, CurSong("Left"));
        Run("click LeftControls/PrevBtn");
        Assert.Equal("Preset4 Song 2", Song("Left"));
    }

    [Fact]
    public void Job04_NextAndPrevStepIntoAndOutOfAddedTracksOnBothDecks()
    {
        Load(1);
        AddTrack("Right", "right.wav");
        AddTrack("Left", "left.wav");

        // On the right, two Next presses pass Song 3 and land on the added track at index 30; Next
        // again wraps to Song 1, and two Prev presses go back through the added track to Song 3.
        Run("click RightControls/PlayBtn", "click RightControls/NextBtn", "click RightControls/NextBtn", "wait 0.5");
        Assert.Equal("right", Song("Right"));
        Assert.Equal(30, CurSong("Right"));
        Assert.True(Disk("Right").isPlaying);
        Run("click RightControls/NextBtn");
        Assert.Equal("Preset4 Song 1", Song("Right"));
        Run("click RightControls/PrevBtn", "wait 0.5");
        Assert.Equal("right", Song("Right"));
        Run("click RightControls/PrevBtn");
        Assert.Equal("Preset4 Song 3", Song("Right"));

        // On the left, Prev from Song 2 goes straight to the added track at index 31, in row 2;
        // Prev then reaches Song 4, and Next goes forward through the added track back to Song 2.
        Run("click LeftControls/PlayBtn", "click LeftControls/PrevBtn", "wait 0.5");
        Assert.Equal("left", Song("Left"));
        Assert.Equal(31, CurSong("Left"));
        Assert.True(Lit("Left", 2));
        Run("click LeftControls/PrevBtn");
        Assert.Equal("Preset4 Song 4", Song("Left"));
        Run("click LeftControls/NextBtn", "wait 0.5");
        Assert.Equal("left", Song("Left"));
        Run("click LeftControls/NextBtn");
        Assert.Equal("Preset4 Song 2", Song("Left"));
    }

    [Fact]
    public void Job04_ASongAtItsEndMovesOnByItself()
    {
        Load(1);
        // After 8 s of play Song 1 has ended by itself, and the deck must already be playing Song
        // 3 in row 1.
        Run("click RightControls/PlayBtn", "wait 8");
        Assert.Equal("Preset4 Song 3", Song("Right"));
        Assert.True(Disk("Right").isPlaying);
        Assert.True(Lit("Right", 1));
    }

    [Fact]
    public void Job05_LoopBtnLoopsTheSongAndHoldsItFromMovingOn()
    {
        Load(1);
        Run("click RightControls/LoopBtn", "click RightControls/PlayBtn");
        Assert.True(Disk("Right").loop);
        Assert.Equal("Loop on", Sprite("RightControls/LoopBtn"));

        // Nine seconds is longer than the 8 s after which Song 1 moves on when loop is off, so
        // still hearing Song 1 shows that looping held it.
        Run("wait 9");
        Assert.Equal("Preset4 Song 1", Song("Right"));
        Assert.True(Disk("Right").isPlaying);

        // Turning loop off mid-song lets the deck move on to Song 3 within the next 8 s.
        Run("click RightControls/LoopBtn", "wait 8");
        Assert.False(Disk("Right").loop);
        Assert.Equal("Loop", Sprite("RightControls/LoopBtn"));
        Assert.Equal("Preset4 Song 3", Song("Right"));
    }

    [Fact]
    public void Job10_SynhBtnRestartsEveryPlayingDeck()
    {
        Load(1);
        // Sync rewinds every deck that is playing to 0, within 0.05 s.
        Run("click RightControls/PlayBtn", "click LeftControls/PlayBtn", "wait 2", "click TopBar/SynhBtn");
        Assert.InRange(Disk("Right").time, 0f, 0.05f);
        Assert.InRange(Disk("Left").time, 0f, 0.05f);
        Assert.True(Disk("Right").isPlaying && Disk("Left").isPlaying);

        // The left deck is paused near 1 s before this sync, so it keeps its time while the
        // playing right deck is rewound.
        Run("wait 1", "click LeftControls/PlayBtn", "click TopBar/SynhBtn");
        Assert.InRange(Disk("Right").time, 0f, 0.05f);
        Assert.InRange(Disk("Left").time, 0.9f, 1.1f);
        Assert.False(Disk("Left").isPlaying);

        // These Play clicks swap the states: right pauses near 1 s and left resumes, so only left
        // is rewound.
        Run("wait 1", "click RightControls/PlayBtn", "click LeftControls/PlayBtn", "click TopBar/SynhBtn");
        Assert.InRange(Disk("Left").time, 0f, 0.05f);
        Assert.InRange(Disk("Right").time, 0.9f, 1.1f);
        Assert.False(Disk("Right").isPlaying);
    }

    [Fact]
    public void Job11_DragOnADiskSeeksWithPitchAndReleaseResumes()
    {
        Load(1);
        // Pressing the disk pauses its audio; the x coordinate of the press decides which drag
        // direction plays forward, as the next test shows.
        Run("click RightControls/PlayBtn", "wait 2", "press RightDisk 1000 500");
        Assert.False(Disk("Right").isPlaying);
        float held = Disk("Right").time;

        // From this press, a +10 drag plays forward at Pitch 1.5 and moves 0.1 to 0.13 s ahead; a
        // -10 drag sets Pitch 0.2 and brings the time back to within 0.05 s of the held time.
        Run("drag 0 10");
        Assert.True(Disk("Right").isPlaying);
        Assert.Equal(1.5f, Param("Right", "Pitch"));
        Assert.InRange(Disk("Right").time, held + 0.1f, held + 0.13f);

        Run("drag 0 -10");
        Assert.Equal(0.2f, Param("Right", "Pitch"));
        Assert.InRange(Disk("Right").time, held, held + 0.05f);

        // Release restores Pitch 1 and keeps the deck playing.
        Run("release");
        Assert.Equal(1f, Param("Right", "Pitch"));
        Assert.True(Disk("Right").isPlaying);
    }

    [Fact]
    public void ScratchDirectionFlipsAcrossEachDecksLine()
    {
        Load(1);
        // On the left deck the same +10 drag gives Pitch 1.5 at x 300 but 0.2 at x 600. On the
        // right, a press at x 1800 needs -10 for 1.5, the opposite of a press at x 1000.
        Run("click LeftControls/PlayBtn", "wait 2", "press LeftDisk 300 500", "drag 0 10");
        Assert.Equal(1.5f, Param("Left", "Pitch"));
        Run("release", "press LeftDisk 600 500", "drag 0 10");
        Assert.Equal(0.2f, Param("Left", "Pitch"));
        Run("release");

        Run("click RightControls/PlayBtn", "wait 2", "press RightDisk 1800 500", "drag 0 -10");
        Assert.Equal(1.5f, Param("Right", "Pitch"));
        Run("drag 0 10");
        Assert.Equal(0.2f, Param("Right", "Pitch"));
    }

    [Fact]
    public void ScratchOnTheRightDeckCrossesIntoTheNeighbouringSongs()
    {
        Load(1);
        // Scratching back from the start of Song 3 crosses into Song 1 at 7.85 to 7.95 s;
        // scratching forward again returns to Song 3 at index 2.
        Run("click RightControls/PlayBtn", "click RightControls/NextBtn", "press RightDisk 1000 500", "drag 0 -10");
        Assert.Equal("Preset4 Song 1", Song("Right"));
        Assert.InRange(Disk("Right").time, 7.85f, 7.95f);

        Run("drag 0 10");
        Assert.Equal("Preset4 Song 3", Song("Right"));
        Assert.Equal(2, CurSong("Right"));
    }

    [Fact]
    public void Job12_PlatterAndNeedleTurnWhilePlayingAndTheNeedleResetsAfterASecond()
    {
        Load(1);
        Run("click RightControls/PlayBtn", "click RightControls/NextBtn", "wait 0.5");
        // Half a second of play turns the platter to between -45 and -30 degrees. The needle sits
        // near -3 degrees on the right deck here and near -4.5 on the left deck below.
        Assert.InRange(Angle("RightDisk"), -45f, -30f);
        Assert.InRange(Angle("RightNeedle"), -3.1f, -2.8f);

        // After a pause, the platter keeps its angle and the needle is back at 0 within 0.6 s.
        Run("click RightControls/PlayBtn");
        float platter = Angle("RightDisk");
        Run("wait 0.6");
        Assert.Equal(platter, Angle("RightDisk"));
        Assert.Equal(0, Angle("RightNeedle"));

        Run("click LeftControls/PlayBtn", "wait 0.5");
        Assert.InRange(Angle("LeftNeedle"), -4.6f, -4.4f);
        Assert.InRange(Angle("LeftDisk"), -45f, -30f);
    }
}
