using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

// Fixture plus what the job tests share: the console log (Debug and the host print there) and
// waits on things that finish in real time (an http check) rather than on the simulated clock.
public abstract class Scenario : Fixture, IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringBuilder log = new StringBuilder();

    protected Scenario()
    {
        Console.SetOut(new StringWriter(log));
    }

    protected string Log => log.ToString();

    protected static GameObject Find(string path) => Commands.Resolve(path);

    // Simulated steps of 0.05 s until the condition holds or about five real seconds pass.
    protected static bool WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 250 && !condition(); i++)
        {
            Run("wait 0.05");
            Thread.Sleep(20);
        }
        return condition();
    }

    // A stereo 16-bit 44.1 kHz sine of the given length, in a file under DataPath.
    protected string WriteTone(string name, float seconds, long padTo = 0)
    {
        string path = Path.Combine(DataPath, name);
        int frames = (int)(44100 * seconds);
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + frames * 4);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)2);
            w.Write(44100);
            w.Write(44100 * 4);
            w.Write((short)4);
            w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(frames * 4);
            for (int i = 0; i < frames; i++)
            {
                short s = (short)(16000 * Math.Sin(2 * Math.PI * 440 * i / 44100));
                w.Write(s);
                w.Write(s);
            }
            if (padTo > w.BaseStream.Length)
                w.BaseStream.SetLength(padTo);
        }
        return path;
    }

    // Clicks through a file dialog from the root folder down to the file, as a user browses.
    protected static void Browse(string file)
    {
        string dir = Path.GetDirectoryName(file);
        var chain = new List<string>();
        for (; Path.GetDirectoryName(dir) != null; dir = Path.GetDirectoryName(dir))
            chain.Insert(0, dir);
        foreach (string folder in chain)
            Run("click " + folder);
        Run("click " + file);
    }

    // Adds a tone through the deck's add button and file dialog, then plays it from its row.
    protected void PlayTone(string side, float seconds)
    {
        string tone = WriteTone("tone.wav", seconds);
        Run("wait 1", "click " + side + "AddTrackBtn");
        Browse(tone);
        Run("click " + side + "Playlist/Scroll View/Grid/LoadedTrack(Clone)");
    }

    public new void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
    }
}
