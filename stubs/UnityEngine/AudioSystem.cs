// Stand-in for the engine's audio mixer thread (audio/media API): advances sources each frame and hands the mix to the listener.
using System;

namespace UnityEngine
{
    internal static class AudioSystem
    {
        public const int OutputSampleRate = 44100;

        internal static readonly SampleHistory listenerHistory = new SampleHistory();
        static double carry; // output frames owed to the next frame (fraction)

        /// <summary>
        /// Advances every live, playing AudioSource by dt (times pitch), mixes them into round(44100*dt)
        /// stereo frames (fraction carried over) and sends the mix to the first live AudioListener's
        /// object through OnAudioFilterRead(data, 2).
        /// </summary>
        public static void Frame(float dt)
        {
            carry += (double)OutputSampleRate * dt;
            int n = (int)Math.Floor(carry + 0.5);
            carry -= n;

            var mix = new float[n * 2];
            foreach (Object o in Object.FindObjectsOfType(typeof(AudioSource)))
            {
                float[] part = ((AudioSource)o).Render(dt, n);
                if (part != null)
                    for (int i = 0; i < mix.Length; i++)
                        mix[i] += part[i];
            }

            if (n > 0)
            {
                foreach (Object o in Object.FindObjectsOfType(typeof(AudioListener)))
                {
                    var listener = (AudioListener)o;
                    if (listener.enabled)
                    {
                        listener.gameObject.SendAudioFilterRead(mix, 2);
                        break;
                    }
                }
            }
            listenerHistory.Push(mix, n);
        }

        /// <summary>Clears all static audio state (mix history, frame fraction).</summary>
        public static void Reset()
        {
            carry = 0;
            listenerHistory.Clear();
        }
    }

    // The latest stereo samples of a source or of the mix, for spectra.
    internal sealed class SampleHistory
    {
        const int Capacity = 16384; // enough for the largest spectrum (8192 bins, FFT of 16384)
        readonly float[] left = new float[Capacity], right = new float[Capacity];
        int next; // ring position of the next sample

        public void Push(float[] stereo, int frames)
        {
            int start = Math.Max(0, frames - Capacity);
            for (int i = start; i < frames; i++)
            {
                left[next] = stereo[2 * i];
                right[next] = stereo[2 * i + 1];
                next = (next + 1) % Capacity;
            }
        }

        public void Clear()
        {
            Array.Clear(left);
            Array.Clear(right);
            next = 0;
        }

        /// <summary>
        /// numSamples magnitudes (bin k = k * 22050 / numSamples Hz) of an FFT of size 2*numSamples
        /// (rounded up to a power of two) over the latest samples, Blackman-windowed, scaled so that a
        /// full-scale sine on a bin centre gives about 1.
        /// </summary>
        public float[] Spectrum(int numSamples, int channel)
        {
            var result = new float[Math.Max(0, numSamples)];
            if (numSamples <= 0 || channel < 0 || channel > 1)
                return result;
            int size = 2;
            while (size < 2 * numSamples && size < Capacity)
                size *= 2;
            float[] source = channel == 0 ? left : right;
            var re = new double[size];
            var im = new double[size];
            double windowSum = 0;
            for (int i = 0; i < size; i++)
            {
                double w = Window(i, size);
                windowSum += w;
                re[i] = w * source[((next - size + i) % Capacity + Capacity) % Capacity];
            }
            Fft(re, im);
            int bins = Math.Min(numSamples, size / 2);
            for (int k = 0; k < bins; k++)
            {
                double scale = (k == 0 ? 1 : 2) / windowSum;
                result[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) * scale);
            }
            return result;
        }

        // Blackman.
        static double Window(int i, int n)
        {
            double x = 2 * Math.PI * i / (n - 1);
            return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
        }

        // In-place iterative radix-2 FFT; re.Length is a power of two.
        static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = -2 * Math.PI / len;
                double wr = Math.Cos(angle), wi = Math.Sin(angle);
                for (int i = 0; i < n; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = a + len / 2;
                        double tr = re[b] * cr - im[b] * ci, ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr;
                        im[b] = im[a] - ti;
                        re[a] += tr;
                        im[a] += ti;
                        double t = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = t;
                    }
                }
            }
        }
    }
}
