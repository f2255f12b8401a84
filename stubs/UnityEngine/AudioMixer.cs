// Stand-in for the engine's audio mixer assets (audio/media API): keeps exposed parameter values, no DSP.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        // Every parameter name counts as exposed.
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        /// <summary>False (value 0) for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer)
        {
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; }
    }
}
