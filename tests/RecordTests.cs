/*
 * Tests recording the mix: the record button's states, cancelling without writing, saving a
 * rec_*.wav with the right header and length, and the 30-second cap together with the saving label
 * shown while writing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RecordTests : Scenario
{
    [Fact]
    public void Job16_RecordThenSaveWritesTheMix()
    {
        Load(1);
        UISprite dialog = Get<UISprite>("SaveDialog");
        // The crossfader goes fully right and a tone plays, so the recording has signal. Cancel
        // must leave no rec_ file.
        Run("slide 1 CrossFade");
        PlayTone("Right", 5);
        Run("click RecBtn");
        Assert.Equal("Rec on", Get<UISprite>("RecBtn").spriteName);
        Run("wait 1", "click RecBtn");
        Assert.Equal("Rec", Get<UISprite>("RecBtn").spriteName);
        Assert.Equal(1, dialog.alpha);
        Run("click CanselBtn");
        Assert.Equal(0, dialog.alpha);
        Assert.Empty(Directory.GetFiles(DataPath, "rec_*"));

        Run("click RecBtn", "wait 2", "click RecBtn", "click SaveBtn", "wait 0.5");
        Assert.Equal(0, dialog.alpha);
        Assert.Equal(0, Get<UILabel>("Saving").alpha);
        string file = Assert.Single(Directory.GetFiles(DataPath, "rec_*.wav"));
        byte[] wav = File.ReadAllBytes(file);
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
        // Standard WAV header fields: channel count 2 at offset 22, rate 44100 at offset 24, and
        // data size at 40, equal to the file length minus the 44-byte header.
        Assert.Equal(2, BitConverter.ToInt16(wav, 22));
        Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
        int dataSize = BitConverter.ToInt32(wav, 40);
        Assert.Equal(wav.Length - 44, dataSize);
        // Each second is 44100 × 2 channels × 2 bytes = 176400 bytes, so 2 s is about 352800
        // bytes.
        Assert.InRange(dataSize / (44100.0 * 4), 1.9, 2.2);
        // The last tenth of the data starts dataSize/40×36 bytes in, which is 9/10 rounded down to
        // a whole 4-byte frame. Some sample there must exceed 10000, so the tone lasts to the end.
        int lastTenth = 44 + dataSize / 40 * 36;
        Assert.Contains(Enumerable.Range(0, (wav.Length - lastTenth) / 2), i => Math.Abs(BitConverter.ToInt16(wav, lastTenth + 2 * i)) > 10000);
    }

    [Fact]
    public void Job16_RecordingStopsAtThirtySecondsAndSavingShowsWhileWriting()
    {
        Load(1);
        // Recording for 35 s must keep only 30 s. The Saving label shows right after Save and is
        // gone by 3 s.
        Run("click RecBtn", "wait 35", "click RecBtn", "click SaveBtn");
        Assert.Equal(1, Get<UILabel>("Saving").alpha);
        Run("wait 3");
        Assert.Equal(0, Get<UILabel>("Saving").alpha);
        byte[] wav = File.ReadAllBytes(Assert.Single(Directory.GetFiles(DataPath, "rec_*.wav")));
        Assert.InRange(BitConverter.ToInt32(wav, 40) / (44100.0 * 4), 29.9, 30.2);
    }
}
