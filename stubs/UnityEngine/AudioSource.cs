// Stand-in for the engine's audio source (audio/media API): plays a clip and one-shots on the simulated clock, mixed by AudioSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        sealed class Voice
        {
            public AudioClip clip;
            public double position; // in clip frames
        }

        // Playback state lives apart from the copied settings, so an instantiated copy starts stopped.
        sealed class Playback
        {
            public AudioSource owner;
            public readonly Voice main = new Voice();
            public readonly List<Voice> shots = new List<Voice>();
            public readonly SampleHistory history = new SampleHistory();
            public bool playing, paused;
        }

        AudioClip clipValue;
        float volumeValue = 1, pitchValue = 1;
        Playback playback;

        Playback State
        {
            get
            {
                if (playback == null || !ReferenceEquals(playback.owner, this))
                    playback = new Playback { owner = this };
                return playback;
            }
        }

        public bool loop { get; set; }
        public bool mute { get; set; }

        /// <summary>Assigning a different clip stops the source and puts time back to 0.</summary>
        public AudioClip clip
        {
            get => clipValue;
            set
            {
                if (ReferenceEquals(clipValue, value))
                    return;
                clipValue = value;
                State.playing = false;
                State.paused = false;
                State.main.position = 0;
            }
        }

        public float volume { get => volumeValue; set => volumeValue = Math.Clamp(value, 0f, 1f); }

        /// <summary>Speed factor, -3..3; 0 freezes playback (silent).</summary>
        public float pitch { get => pitchValue; set => pitchValue = Math.Clamp(value, -3f, 3f); }

        bool Live => this && enabled && gameObject != null && gameObject.activeInHierarchy;

        public bool isPlaying => Live && !State.paused && (State.playing || State.shots.Count > 0);

        /// <summary>Seconds into the clip; setting clamps into 0..length.</summary>
        public float time
        {
            get => clipValue == null ? 0 : (float)(State.main.position / clipValue.frequency);
            set
            {
                if (clipValue == null)
                    return;
                State.main.position = Math.Clamp((double)value, 0, clipValue.length) * clipValue.frequency;
            }
        }

        /// <summary>Plays the clip from the current time (which Stop and a new clip reset to 0).</summary>
        public void Play()
        {
            if (clipValue == null)
                return;
            State.playing = true;
            State.paused = false;
        }

        public void Pause()
        {
            if (State.playing || State.shots.Count > 0)
                State.paused = true;
        }

        public void Stop()
        {
            State.playing = false;
            State.paused = false;
            State.main.position = 0;
            State.shots.Clear();
        }

        /// <summary>Plays the clip once from its start beside the main clip, at this source's volume and pitch.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            State.shots.Add(new Voice { clip = clip });
        }

        /// <summary>
        /// Magnitudes of a windowed FFT (size 2*numSamples) of the latest samples this source sent to the
        /// mix on that channel (volume and mute applied).
        /// </summary>
        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) =>
            State.history.Spectrum(numSamples, channel);

        /// <summary>Renders this frame's n stereo output frames, advancing by dt*pitch. Null when the source is not live.</summary>
        internal float[] Render(float dt, int n)
        {
            if (!Live)
                return null;
            Playback s = State;
            var output = new float[n * 2];
            if (!s.paused)
            {
                if (s.playing)
                {
                    if (clipValue == null || RenderVoice(s.main, clipValue, loop, dt, n, output))
                    {
                        s.playing = false;
                        s.main.position = 0;
                    }
                }
                for (int i = s.shots.Count - 1; i >= 0; i--)
                    if (s.shots[i].clip == null || RenderVoice(s.shots[i], s.shots[i].clip, false, dt, n, output))
                        s.shots.RemoveAt(i);
            }
            float gain = mute ? 0 : volumeValue;
            if (gain != 1)
                for (int i = 0; i < output.Length; i++)
                    output[i] *= gain;
            s.history.Push(output, n);
            return output;
        }

        // Adds the voice into output (stereo, n frames) and advances it; true when a non-looping voice ended.
        bool RenderVoice(Voice voice, AudioClip clip, bool looping, float dt, int n, float[] output)
        {
            int frames = clip.samples;
            if (frames == 0)
                return true;
            double advance = (double)dt * pitchValue * clip.frequency;
            if (pitchValue != 0 && n > 0)
            {
                double step = advance / n;
                float[] data = clip.data;
                int ch = clip.channels;
                for (int i = 0; i < n; i++)
                {
                    double p = voice.position + i * step;
                    if (looping)
                    {
                        p %= frames;
                        if (p < 0)
                            p += frames;
                    }
                    else if (p < 0 || p >= frames)
                        break;
                    int i0 = Math.Min((int)p, frames - 1);
                    int i1 = i0 + 1 < frames ? i0 + 1 : looping ? 0 : i0;
                    float frac = (float)(p - i0);
                    float l0 = data[i0 * ch], l1 = data[i1 * ch];
                    float r0 = ch > 1 ? data[i0 * ch + 1] : l0, r1 = ch > 1 ? data[i1 * ch + 1] : l1;
                    output[2 * i] += l0 + (l1 - l0) * frac;
                    output[2 * i + 1] += r0 + (r1 - r0) * frac;
                }
            }
            voice.position += advance;
            if (looping)
            {
                voice.position %= frames;
                if (voice.position < 0)
                    voice.position += frames;
                return false;
            }
            return voice.position >= frames || voice.position < 0;
        }
    }
}
