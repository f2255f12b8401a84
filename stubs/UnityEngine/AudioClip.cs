// Stand-in for the engine's audio clip (audio/media API): interleaved PCM samples in memory, created empty or decoded from WAV/MP3.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;
using NLayer;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Interleaved by channel: frame i, channel c is data[i * channels + c].
        internal readonly float[] data;

        AudioClip(string name, int samples, int channels, int frequency, float[] data)
        {
            this.name = name;
            this.samples = samples;
            this.channels = channels;
            this.frequency = frequency;
            this.data = data ?? new float[(long)samples * channels];
        }

        /// <summary>Frames (samples per channel).</summary>
        public int samples { get; }
        public int channels { get; }
        public int frequency { get; }
        public float length => frequency > 0 ? samples / (float)frequency : 0;

        // The clip starts silent and SetData fills it.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0)
            {
                Debug.LogError("AudioClip.Create: invalid length, channels or frequency");
                return null;
            }
            return new AudioClip(name, lengthSamples, channels, frequency, null);
        }

        // Older form whose fifth argument was the 3D flag.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
            Create(name, lengthSamples, channels, frequency, stream);

        /// <summary>Writes interleaved data starting at frame offsetSamples; what passes the end wraps to the start.</summary>
        public bool SetData(float[] data, int offsetSamples) => Copy(data, offsetSamples, true);

        /// <summary>Reads interleaved data starting at frame offsetSamples; reading past the end wraps to the start.</summary>
        public bool GetData(float[] data, int offsetSamples) => Copy(data, offsetSamples, false);

        bool Copy(float[] data, int offsetSamples, bool write)
        {
            if (data == null || offsetSamples < 0 || this.data.Length == 0)
                return false;
            int total = this.data.Length;
            int pos = (int)((long)offsetSamples * channels % total);
            int done = 0;
            while (done < data.Length)
            {
                int n = Math.Min(data.Length - done, total - pos);
                if (write)
                    Array.Copy(data, done, this.data, pos, n);
                else
                    Array.Copy(this.data, pos, data, done, n);
                done += n;
                pos = 0;
            }
            return true;
        }

        /// <summary>Decodes a .wav or .mp3 file into a clip named after the file (without extension); null on failure.</summary>
        public static AudioClip LoadFile(string path)
        {
            try
            {
                string ext = Path.GetExtension(path).ToLowerInvariant();
                AudioType type = ext == ".wav" ? AudioType.WAV : ext == ".mp3" ? AudioType.MPEG : AudioType.UNKNOWN;
                using (FileStream stream = File.OpenRead(path))
                    return Decode(stream, type, Path.GetFileNameWithoutExtension(path));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Decodes WAV or MPEG data (any other type as MPEG) from a seekable stream; null on failure or when nothing decodes.</summary>
        internal static AudioClip Decode(Stream stream, AudioType type, string name)
        {
            try
            {
                int channels, rate;
                float[] pcm;
                if (type == AudioType.WAV)
                {
                    using (var reader = new WaveFileReader(stream))
                    {
                        ISampleProvider provider = reader.ToSampleProvider();
                        channels = provider.WaveFormat.Channels;
                        rate = provider.WaveFormat.SampleRate;
                        pcm = ReadAll(provider.Read, channels * rate);
                    }
                }
                else
                {
                    using (var mpeg = new MpegFile(stream))
                    {
                        channels = mpeg.Channels;
                        rate = mpeg.SampleRate;
                        pcm = ReadAll(mpeg.ReadSamples, channels * rate);
                    }
                }
                if (channels <= 0 || rate <= 0 || pcm.Length < channels)
                    return null;
                int frames = pcm.Length / channels;
                if (pcm.Length != frames * channels)
                    Array.Resize(ref pcm, frames * channels);
                return new AudioClip(name, frames, channels, rate, pcm);
            }
            catch (Exception)
            {
                return null;
            }
        }

        static float[] ReadAll(Func<float[], int, int, int> read, int chunk)
        {
            var chunks = new List<float[]>();
            long total = 0;
            while (true)
            {
                var buffer = new float[Math.Max(chunk, 1024)];
                int got = read(buffer, 0, buffer.Length);
                if (got <= 0)
                    break;
                if (got < buffer.Length)
                    Array.Resize(ref buffer, got);
                chunks.Add(buffer);
                total += got;
            }
            var all = new float[total];
            long pos = 0;
            foreach (float[] c in chunks)
            {
                Array.Copy(c, 0, all, pos, c.Length);
                pos += c.Length;
            }
            return all;
        }
    }
}
