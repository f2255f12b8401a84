/*
 * Tests the extras screen: browsing with the file dialog and which files it lists, the waveform
 * texture, the turntable scratch, microphone states, the loading overlay and the inventory slots.
 * Each test reaches the screen through OpenExtras and then drives it with scripted Run commands,
 * reading objects back by path through Find and Get. Files the dialogs must see are written under
 * DataPath before the dialog opens. Grid entries are named by full path, so clicks use full paths
 * and Listed strips them to their last segment.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExtrasTests : Scenario
{
    /// <summary>
    /// Loads level 1 and taps ExtrasBtn, with a half-second wait before the caller touches any
    /// extras object.
    /// </summary>
    static void OpenExtras()
    {
        Load(1);
        Run("click ExtrasBtn", "wait 0.5");
    }

    /// <summary>
    /// Takes the direct children of the dialog's grid, keeps the last path segment of each name and
    /// sorts them, so the result does not depend on creation order. An entry whose name ends in a
    /// separator gives an empty string, which the classic FileDialog listing below expects first.
    /// </summary>
    static string[] Listed(string dialog) =>
        Find(dialog + "/Scroll View/Grid").transform.Cast<Transform>().Select(t => Path.GetFileName(t.name)).OrderBy(n => n).ToArray();

    // A folder with a song, an mp3 of exactly 38,000,000 bytes, a wav one byte over, a text
    // file, a subfolder and a hidden folder.
    void MakeFolder()
    {
        WriteTone("ok.wav", 0.5f);
        WriteTone("limit.mp3", 0.1f, 38000000);
        WriteTone("big.wav", 0.1f, 38000001);
        // The expected listings below leave out notes.txt and big.wav, so the dialogs filter by
        // extension and by size.
        WriteTone("notes.txt", 0.1f);
        Directory.CreateDirectory(Path.Combine(DataPath, "sub"));
        // The expected listings keep sub but not .hidden, so a folder whose name starts with a dot
        // must not be listed.
        Directory.CreateDirectory(Path.Combine(DataPath, ".hidden"));
    }

    [Fact]
    public void Job31_FileDialogBrowsesGoesUpAndLoadsThePickedFile()
    {
        // With one second of tone, the loaded clip is expected to hold 44100 samples.
        string tone = WriteTone("tone.wav", 1);
        OpenExtras();
        // Clicks the parent folder and then DataPath to step into the folder that holds the tone.
        Run("click " + Path.GetDirectoryName(DataPath), "click " + DataPath);
        Assert.Contains("tone.wav", Listed("FileDialog"));
        // The "..." entry is named after the folder above.
        Run("click " + Path.GetDirectoryName(DataPath) + "/");
        Assert.Contains(Path.GetFileName(DataPath), Listed("FileDialog"));
        // Picking the file must load a clip named without its extension and close the dialog.
        Run("click " + DataPath, "click " + tone, "wait 0.5");
        Assert.Equal("tone", Get<AudioSource>("Sound").clip.name);
        Assert.Equal(44100, Get<AudioSource>("Sound").clip.samples);
        Assert.Null(Find("FileDialog"));
    }

    [Fact]
    public void Job31_CancelThenABackgroundTapWhileClosingLeaveBackReturningToMain()
    {
        OpenExtras();
        // Cancel starts the close and the background tap comes during it. Escape afterwards must
        // still leave level 1 loaded and must not request a quit.
        Run("click FileDialog/Cancel", "click FileDialog/Background", "wait 0.5", "key Escape");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void Job31_FileDialogsListOnlyWavAndMp3UpTo38MB()
    {
        MakeFolder();
        Load(1);
        // RightAddTrackBtn opens the other dialog, PopupOpenFile, for the same folder.
        Run("wait 1", "click RightAddTrackBtn", "click " + Path.GetDirectoryName(DataPath), "click " + DataPath);
        // The classic dialog's "..." entry is named after the folder above, the other's ends in a separator.
        Assert.Equal(new[] { Path.GetFileName(Path.GetDirectoryName(DataPath)), "limit.mp3", "ok.wav", "sub" }.OrderBy(n => n), Listed("PopupOpenFile(Clone)"));
        Run("click Cancel", "wait 0.5", "click ExtrasBtn", "wait 0.5");
        Run("click " + Path.GetDirectoryName(DataPath), "click " + DataPath);
        // No sort is needed on the expected array because the empty name of the up entry already
        // comes first.
        Assert.Equal(new[] { "", "limit.mp3", "ok.wav", "sub" }, Listed("FileDialog"));
    }

    [Fact]
    public void Job32_WaveformOfThePickedFileIsDrawnAndFollowsThePlayPosition()
    {
        string tone = WriteTone("tone.wav", 4);
        OpenExtras();
        Color unplayed = new Color(0, 136 / 255f, 238 / 255f);
        Color played = new Color(0, 1, 1);
        Texture2D wave = (Texture2D)Get<UITexture>("Wave").mainTexture;
        // The texture is 2000 by 200, and before any file is loaded the pixel tested later is
        // transparent.
        Assert.Equal(2000, wave.width);
        Assert.Equal(200, wave.height);
        Assert.Equal(Color.clear, wave.GetPixel(100, 140));
        Browse(tone);
        Run("wait 0.5", "click WaveLoadBtn");
        // The tone's mean level over each column's chunk draws a body 57 to 67 px either side of the middle.
        wave = (Texture2D)Get<UITexture>("Wave").mainTexture;
        // The middle row is 100. Row 140 is 40 px from it, inside the 57 px body, while row 170 is
        // 70 px away, past 67.
        Assert.Equal(unplayed, wave.GetPixel(100, 140));
        Assert.Equal(Color.clear, wave.GetPixel(100, 170));
        Run("click SoundPlayBtn", "wait 1");
        // Maps play time to a column: for example one second into the four-second tone gives 1/4 ×
        // 2000 = 500.
        int p = (int)(Get<AudioSource>("Sound").time / Get<AudioSource>("Sound").clip.length * 2000);
        Run("click WaveUpdateBtn");
        wave = (Texture2D)Get<UITexture>("Wave").mainTexture;
        // Row 10 must be in the played colour just left of the playhead, a darker shade at row
        // 100, and clear both halfway back and just past it.
        Assert.Equal(played, wave.GetPixel(p - 5, 10));
        Assert.Equal(new Color(0, 0.25f, 0.25f), wave.GetPixel(p - 5, 100));
        Assert.Equal(Color.clear, wave.GetPixel(p / 2, 10));
        Assert.Equal(Color.clear, wave.GetPixel(p + 5, 10));
        Texture2D before = wave;
        // Sliding to 0.5 redraws the texture: row 10 at p/2 becomes played, while p+200 stays
        // unplayed at the middle row.
        Run("slide 0.5 WaveSlider");
        wave = (Texture2D)Get<UITexture>("Wave").mainTexture;
        Assert.Equal(played, wave.GetPixel(p / 2, 10));
        Assert.Equal(unplayed, wave.GetPixel(p + 200, 100));
        // A redraw replaces the texture and destroys the one it drew before.
        Assert.True(before == null);
    }

    [Fact]
    public void Job33_TurntableScratchTurnsAndSilencesUntilRelease()
    {
        OpenExtras();
        AudioSource sound = Get<AudioSource>("Sound");
        // While the press is held after two 100-px drags, volume and pitch stay 0 and the platter
        // has turned. Release must restore both to 1 with the sound still playing.
        Run("click SoundPlayBtn", "press Turntable 1200 700", "drag 0 100", "drag 0 100", "wait 0.1");
        Assert.Equal(0, sound.volume);
        Assert.Equal(0, sound.pitch);
        Assert.NotEqual(0, Find("Turntable/Platter").transform.localEulerAngles.z);
        Run("release", "wait 0.1");
        Assert.Equal(1, sound.volume);
        Assert.Equal(1, sound.pitch);
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void Job34_MicrophoneStartsPausesResumesAndStops()
    {
        OpenExtras();
        MicrophoneRecord mic = Get<MicrophoneRecord>("Mic");
        // The microphone must stay in step through start, pause, resume and stop, and the log must
        // show no exception across the cycle.
        Run("click MicStartBtn", "wait 1");
        Assert.True(mic.Recording);
        Run("click MicPauseBtn", "wait 0.5");
        Assert.True(mic.Paused);
        Run("click MicResumeBtn", "wait 1");
        Assert.False(mic.Paused);
        Run("click MicStopBtn");
        Assert.False(mic.Recording);
        Assert.DoesNotContain("Exception", Log);

        // Stopped while paused, a new recording starts unpaused.
        Run("click MicStartBtn", "click MicPauseBtn", "click MicStopBtn", "click MicStartBtn");
        Assert.True(mic.Recording);
        Assert.False(mic.Paused);
    }

    [Fact]
    public void Job35_LoadingOverlayShowsThenCloseCancelsAndRemovesIt()
    {
        OpenExtras();
        // The shown line must be missing right after the tap and present half a second later, so
        // the overlay appears after a delay.
        Run("click LoadingBtn");
        Assert.DoesNotContain("Loading: shown", Log);
        Run("wait 0.5");
        Assert.Contains("Loading: shown", Log);
        Assert.Equal(1, Find("LoadingProgress(Clone)").transform.localScale.x);
        // Escape while the overlay shows loads level 2 but neither cancels nor removes the
        // overlay.
        Run("key Escape", "wait 1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Find("LoadingProgress(Clone)"));
        Assert.DoesNotContain("Loading: cancelled", Log);
        // Only the background tap cancels it, logs the cancel and destroys the clone.
        Run("click LoadingProgress(Clone)/Background", "wait 0.5");
        Assert.Contains("Loading: cancelled", Log);
        Assert.Null(Find("LoadingProgress(Clone)"));
        Run("click LoadingBtn", "wait 0.5");
        Assert.NotNull(Find("LoadingProgress(Clone)"));
        // A second tap while it closes leaves the file dialog's back action: back closes the dialog.
        Run("click LoadingProgress(Clone)/Background", "click LoadingProgress(Clone)/Background", "wait 0.5", "key Escape", "wait 0.5");
        // Level 2 stays loaded and no FileDialog remains after the double tap and Escape.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Null(Find("FileDialog"));
    }

    /// <summary>
    /// Reads the four slot labels in a fixed order so that two snapshots can be compared index by
    /// index.
    /// </summary>
    static string[] Slots() => new[] { "Weapon", "Shield", "Body", "Boots" }.Select(s => Get<UILabel>(s + "Slot/Label").text).ToArray();

    [Fact]
    public void Job36_InventoryEquipsAtStartAddsARandomItemAndSwapsInSlots()
    {
        OpenExtras();
        Assert.EndsWith(" Sword", Get<UILabel>("WeaponSlot/Label").text);
        Assert.Equal("sword", Get<UISprite>("WeaponSlot/Icon").spriteName);
        Assert.EndsWith(" Shield", Get<UILabel>("ShieldSlot/Label").text);
        Assert.Equal("Empty", Get<UILabel>("BodySlot/Label").text);
        Assert.Equal("Empty", Get<UILabel>("BootsSlot/Label").text);
        string[] before = Slots();
        Run("click RandomItemBtn");
        string[] after = Slots();
        // A random item must change exactly one of the four slots.
        Assert.Single(Enumerable.Range(0, 4), i => before[i] != after[i]);
        string sword = Get<UILabel>("WeaponSlot/Label").text;
        // Tapping a filled slot empties it and hides its icon, and a second tap puts the same item
        // back.
        Run("click WeaponSlot");
        Assert.Equal("Empty", Get<UILabel>("WeaponSlot/Label").text);
        Assert.False(Get<UISprite>("WeaponSlot/Icon").enabled);
        Run("click WeaponSlot");
        Assert.Equal(sword, Get<UILabel>("WeaponSlot/Label").text);
    }
}
