// Stand-in for the engine's audio listener and audio settings (audio/media API): the listener's object receives the mix.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        /// <summary>Magnitudes of a windowed FFT (size 2*numSamples) of the latest listener mix on that channel.</summary>
        public static float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) =>
            AudioSystem.listenerHistory.Spectrum(numSamples, channel);
    }

    public static class AudioSettings
    {
        public static int outputSampleRate => AudioSystem.OutputSampleRate;
    }

    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
        WAV = 20,
    }

    public enum FFTWindow
    {
        Blackman = 4,
    }
}
