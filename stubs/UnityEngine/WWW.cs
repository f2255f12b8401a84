// Stand-in for the engine's WWW download (audio/media API): file:// reads at once, http(s) requests run in the background with a short time-out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// The three-second limit is set by this stub; Unity's WWW has no such fixed time-out.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        readonly string url;
        readonly Dictionary<AudioType, AudioClip> clips = new Dictionary<AudioType, AudioClip>();
        volatile bool done;
        string errorValue;
        /// <summary>
        /// Unlike Unity's WWW, no bytes or text property exposes this data here; it is read only
        /// through GetAudioClip.
        /// </summary>
        byte[] bytesValue = Array.Empty<byte>();

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                ReadFile(url.Substring("file://".Length));
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(() => Request(url));
            else
                Finish(null, "Unsupported URL");
        }

        /// <summary>
        /// Jumps straight from 0 to 1; Unity's WWW reports fractional progress while it downloads.
        /// </summary>
        public float progress => done ? 1 : 0;
        /// <summary>Null while running and on success.</summary>
        public string error => done ? errorValue : null;
        public override bool keepWaiting => !done;

        /// <summary>The clip decoded with the type the URL's extension suggests.</summary>
        public AudioClip audioClip => GetAudioClip(true, false, TypeFromUrl());

        /// <summary>Decodes WAV or MPEG (other types: as MPEG); null before completion, on error or when decoding fails.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (!done || errorValue != null)
                return null;
            if (clips.TryGetValue(audioType, out AudioClip clip) && clip != null)
                return clip;
            using (var memory = new MemoryStream(bytesValue, false))
                clip = AudioClip.Decode(memory, audioType, ClipName());
            clips[audioType] = clip;
            return clip;
        }

        void Finish(byte[] data, string err)
        {
            bytesValue = data ?? Array.Empty<byte>();
            errorValue = err;
            done = true;
        }

        void ReadFile(string path)
        {
            try
            {
                Finish(File.ReadAllBytes(path), null);
            }
            catch (Exception e)
            {
                Finish(null, "Couldn't open file " + path + ": " + e.Message);
            }
        }

        async Task Request(string address)
        {
            try
            {
                using (HttpResponseMessage response = await http.GetAsync(address))
                {
                    byte[] data = await response.Content.ReadAsByteArrayAsync();
                    Finish(data, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (TaskCanceledException)
            {
                Finish(null, "Request timeout");
            }
            catch (Exception e)
            {
                Finish(null, "Cannot connect to destination host: " + e.Message);
            }
        }

        string ClipName() => Path.GetFileNameWithoutExtension(url.Substring(url.LastIndexOf('/') + 1));

        AudioType TypeFromUrl()
        {
            string ext = Path.GetExtension(url).ToLowerInvariant();
            return ext == ".wav" ? AudioType.WAV : ext == ".mp3" ? AudioType.MPEG : AudioType.UNKNOWN;
        }
    }
}
