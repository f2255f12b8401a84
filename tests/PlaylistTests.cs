/*
 * Tests the deck playlists: the preset's song rows, playing by row click with highlighting,
 * sliding panels that close each other, and adding picked files as rows, including undecodable,
 * upper-case-extension and MPEG-2 files. Positions are read as local coordinates, so the open and
 * closed values are in the parent's space.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlaylistTests : MainFixture
{
    static float X(string path) => Commands.Resolve(path).transform.localPosition.x;

    static float Y(string path) => Commands.Resolve(path).transform.localPosition.y;

    /// <summary>
    /// Reads the first label under the row, which holds the song name.
    /// </summary>
    static string Label(string side, int i) => Row(side, i).GetComponentInChildren<UILabel>().text;

    [Fact]
    public void Job06_PlaylistsNameTheDecksSongsAndARowClickPlaysAndHighlightsIt()
    {
        Load(1);
        Run("wait 0.6");
        // The right deck lists Songs 1 and 3 and the left lists Songs 2 and 4, with no third row.
        Assert.Equal("Preset4 Song 1", Label("Right", 0));
        Assert.Equal("Preset4 Song 3", Label("Right", 1));
        Assert.Equal("Preset4 Song 2", Label("Left", 0));
        Assert.Equal("Preset4 Song 4", Label("Left", 1));
        Assert.Null(Row("Right", 2));

        // Clicking row #1 plays Song 3, for which CurSong reports 2, and moves the highlight
        // there. The left deck stays empty.
        Run("click RightPlaylist/Scroll View/Grid/#1");
        Assert.Equal("Preset4 Song 3", Song("Right"));
        Assert.Equal(2, CurSong("Right"));
        Assert.True(Disk("Right").isPlaying);
        Assert.Equal("Pause", Sprite("RightControls/PlayBtn"));
        Assert.True(Lit("Right", 1));
        Assert.False(Lit("Right", 0));

        Run("click RightPlaylist/Scroll View/Grid/#0");
        Assert.Equal("Preset4 Song 1", Song("Right"));
        Assert.True(Lit("Right", 0));
        Assert.False(Lit("Right", 1));
        Assert.Null(Song("Left"));
    }

    [Fact]
    public void Job06_PanelButtonsSlidePanelsInAndOutAndCloseTheOthers()
    {
        Load(1);
        Run("wait 0.6");
        // Playlists sit at ±1285 when closed and ±640 when open, and pads sit at -648 when closed
        // and -432 when open.
        Assert.Equal(1285, X("RightPlaylist"));
        Run("click RightPlaylistBtn", "wait 0.4");
        Assert.Equal(640, X("RightPlaylist"));

        // Opening another panel closes the open one and clears its button's state.
        Run("click LeftPlaylistBtn", "wait 0.4");
        Assert.Equal(-640, X("LeftPlaylist"));
        Assert.Equal(1285, X("RightPlaylist"));
        Assert.False(Get<OtherButtonControl>("RightPlaylistBtn").state);

        Run("click RightEffectsBtn", "wait 0.4");
        Assert.Equal(640, X("RightEffects"));
        Assert.Equal(-1285, X("LeftPlaylist"));

        Run("click Pads2Btn", "wait 0.4");
        Assert.Equal(-432, Y("Pads2"));
        Run("click Pads1Btn", "wait 0.4");
        Assert.Equal(-432, Y("Pads1"));
        Assert.Equal(-648, Y("Pads2"));

        // Closer closes everything that is open, pads and side panels alike.
        Run("click Closer", "wait 0.4");
        Assert.Equal(-648, Y("Pads1"));
        Assert.Equal(1285, X("RightEffects"));
        Assert.False(Get<OtherButtonControl>("Pads1Btn").state);
        Assert.False(Get<OtherButtonControl>("RightEffectsBtn").state);

        Run("click LeftPlaylistBtn", "wait 0.4", "click LeftPlaylistBtn", "wait 0.4");
        Assert.Equal(-1285, X("LeftPlaylist"));
    }

    [Fact]
    public void Job07_APickedFileBecomesARowOfThatDeckWhoseClickLoadsAndPlaysIt()
    {
        Load(1);
        // The picked file becomes row 2, a LoadedTrack clone, on the right deck only, and the
        // dialog is gone.
        AddTrack("Right", "mine.wav");
        Assert.Null(Commands.Resolve("PopupOpenFile(Clone)"));
        Assert.Equal("LoadedTrack(Clone)", Row("Right", 2).name);
        Assert.Equal("mine.wav", Row("Right", 2).GetComponentInChildren<UILabel>().text);
        Assert.Null(Row("Left", 2));

        // Clicking it loads the 8 s clip and plays it with CurSong 30, and the highlight moves to
        // that row.
        Run("click RightPlaylist/Scroll View/Grid/#2", "wait 0.5");
        Assert.Equal("mine", Song("Right"));
        Assert.Equal(8f, Disk("Right").clip.length);
        Assert.True(Disk("Right").isPlaying);
        Assert.Equal(30, CurSong("Right"));
        Assert.True(Lit("Right", 2));
        Assert.False(Lit("Right", 0));
        Assert.Equal("Pause", Sprite("RightControls/PlayBtn"));

        // An upper-case extension is listed and played as well.
        AddTrack("Right", "LOUD.WAV");
        Run("click RightPlaylist/Scroll View/Grid/#3", "wait 0.5");
        Assert.Equal("LOUD", Song("Right"));
    }

    [Fact]
    public void Job07_AFileThatFailsToDecodeLeavesTheNeedleMoving()
    {
        // Text saved as .wav does not decode. The row is still added, and the needle of the right
        // deck, already playing, must keep turning.
        File.WriteAllText(Path.Combine(DataPath, "broken.wav"), "not a wave file");
        Load(1);
        Run("wait 1", "click RightControls/PlayBtn", "click RightAddTrackBtn", "wait 0.3");
        Browse(Path.Combine(DataPath, "broken.wav"));
        Run("wait 0.3");
        Assert.Equal("broken.wav", Row("Right", 2).GetComponentInChildren<UILabel>().text);
        float needle = Angle("RightNeedle");
        Run("wait 0.5");
        Assert.NotEqual(needle, Angle("RightNeedle"));
    }

    [Fact]
    public void Job07_AnAddedMpeg2Mp3PlaysItsFullLength()
    {
        // 45 silent MPEG-2 Layer III frames, 22.05 kHz mono at 8 kbit/s: 26 bytes and 576 samples each.
        string mp3 = Path.Combine(DataPath, "short.mp3");
        var frame = new byte[26];
        frame[0] = 0xFF; frame[1] = 0xF3; frame[2] = 0x10; frame[3] = 0xC0;
        using (var file = File.Create(mp3))
            for (int i = 0; i < 45; i++)
                file.Write(frame, 0, frame.Length);
        Load(1);
        Run("wait 1", "click RightAddTrackBtn");
        Browse(mp3);
        Run("click RightPlaylist/Scroll View/Grid/LoadedTrack(Clone)", "wait 0.1");
        // 45 frames × 576 samples = 25920 samples. It must still be playing 1.1 s later.
        Assert.Equal(25920, Disk("Right").clip.samples);
        Run("wait 1.1");
        Assert.Equal("short", Song("Right"));
        Assert.True(Disk("Right").isPlaying);
    }

    [Fact]
    public void Job07_TheUpItemGoesToTheParentFolderAndADoubleTapAddsTheFileOnce()
    {
        string sub = Path.Combine(DataPath, "sub");
        Directory.CreateDirectory(sub);
        string mine = WriteTone("mine.wav", 1);
        Load(1);
        // Steps from the parent into DataPath and then into sub. Entry #0 is the up item, after
        // which the listing must show sub again.
        Run("wait 1", "click RightAddTrackBtn", "click " + Path.GetDirectoryName(DataPath), "click " + DataPath, "click " + sub);
        Run("click PopupOpenFile(Clone)/Scroll View/Grid/#0");
        Assert.NotNull(Find(sub));
        // Two quick taps on the file must add only one row: row 2 exists and row 3 does not.
        Run("click " + mine, "click " + mine, "wait 0.5");
        Assert.Equal("mine.wav", Row("Right", 2).GetComponentInChildren<UILabel>().text);
        Assert.Null(Row("Right", 3));
    }

    [Fact]
    public void LeftAddTrackBtnAddsTheRowToTheLeftDeckOnly()
    {
        // A file added on the left deck gets numTrack 30 too, and the right playlist stays at two
        // rows.
        Load(1);
        AddTrack("Left", "mine.wav");
        Assert.Equal("mine.wav", Row("Left", 2).GetComponentInChildren<UILabel>().text);
        Assert.Equal(30, Row("Left", 2).GetComponent<TrackControl>().numTrack);
        Assert.Null(Row("Right", 2));
    }
}
