// Stand-in for the engine's microphone (audio/media API): one device that records silence on the simulated clock.
namespace UnityEngine
{
    public static class Microphone
    {
        const string DeviceName = "Stand-in Microphone";

        static AudioClip clip;
        static bool recording, looping;
        static double position; // frames recorded into clip

        public static string[] devices => new[] { DeviceName };

        // null or "" means the default (only) device.
        static bool Known(string deviceName) => string.IsNullOrEmpty(deviceName) || deviceName == DeviceName;

        /// <summary>Starts recording into a new mono clip of lengthSec*frequency frames (silence here).</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (!Known(deviceName))
            {
                Debug.LogError("Microphone: no device named " + deviceName);
                return null;
            }
            if (lengthSec <= 0 || frequency <= 0)
            {
                Debug.LogError("Microphone.Start: length and frequency must be positive");
                return null;
            }
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            looping = loop;
            position = 0;
            recording = true;
            return clip;
        }

        public static void End(string deviceName)
        {
            if (Known(deviceName))
                recording = false;
        }

        // Called by AudioSystem.Frame: the head moves with simulated time; what it passes stays silent.
        internal static void Advance(float dt)
        {
            if (!recording || clip == null)
                return;
            position += (double)dt * clip.frequency;
            if (position >= clip.samples)
            {
                if (looping)
                    position %= clip.samples;
                else
                {
                    position = 0;
                    recording = false;
                }
            }
        }

        internal static void Reset()
        {
            clip = null;
            recording = looping = false;
            position = 0;
        }
    }
}
