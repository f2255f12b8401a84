// Stand-in for the engine's audio mixer assets (audio/media API): keeps exposed parameter values, no DSP.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        /// <summary>A mixer with one group, "Master". Every parameter name counts as exposed.</summary>
        public AudioMixer(string name = "AudioMixer")
        {
            this.name = name;
            groups.Add(new AudioMixerGroup(this, "Master"));
        }

        /// <summary>Groups whose path starts with subPath (there is only "Master").</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            groups.Where(g => string.IsNullOrEmpty(subPath) || g.name.StartsWith(subPath, StringComparison.OrdinalIgnoreCase)).ToArray();

        public bool SetFloat(string name, float value)
        {
            if (name == null)
                return false;
            values[name] = value;
            return true;
        }

        /// <summary>False (value 0) for a parameter never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            value = 0;
            return name != null && values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer, string name = "Master")
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; }
    }
}
