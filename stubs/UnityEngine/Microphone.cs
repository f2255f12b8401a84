// Stand-in for the engine's microphone (audio/media API): one device that hears silence.
namespace UnityEngine
{
    public static class Microphone
    {
        public static string[] devices => new[] { "Stand-in Microphone" };

        // The clip the device fills with what it hears; silence here, so it stays as created.
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) =>
            AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);

        public static void End(string deviceName)
        {
        }
    }
}
