/*
 * Mutes every AudioSource in the scene while an interstitial or rewarded ad is showing or the app
 * loses focus, then restores each source's own mute setting. Pause saves each source's previous
 * mute flag in a list before muting it, and Unpause writes those flags back and empties the list.
 * The Paused flag turns repeated Pause or Unpause calls into no-ops, so overlapping ad and focus
 * events cannot overwrite the saved flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioSourcePauseManager : MonoBehaviour
{
    public bool Paused { get; private set; }
    /// <summary>
    /// Saved mute flags from the last Pause; valid only while Paused is true.
    /// </summary>
    List<SoundSource> sources = new List<SoundSource>();

    void Start()
    {
        AMEvents.Ad.Interstitial.Impression += Pause;
        AMEvents.Ad.Interstitial.Closed += Unpause;

        AMEvents.Ad.RewardedVideo.Impression += Pause;
        AMEvents.Ad.RewardedVideo.Closed += Unpause;

        AMEvents.Ad.Interstitial.VideoImpression += Pause;
        AMEvents.Ad.Interstitial.VideoFinished += Unpause;
    }

    void Pause()
    {
        if(Paused == false)
        {
            sources.Clear();

            Paused = true;
            // Only sources that exist at pause time are captured, so sources created later are
            // neither muted nor restored.
            var _sources = FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().ToArray();
            foreach (AudioSource _aSource in _sources)
            {
                SoundSource source = new SoundSource()
                {
                    Mute = _aSource.mute,
                    ASource = _aSource
                };
                _aSource.mute = true;
                sources.Add(source);
            }
        }
    }

    void Unpause()
    {
        if (Paused)
        {
            Paused = false;
            foreach (var source in sources)
            {
                source.ASource.mute = source.Mute;
            }
            sources.Clear();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus) Unpause();
        else Pause();
    }

    void OnDestroy()
    {
        AMEvents.Ad.Interstitial.Impression -= Pause;
        AMEvents.Ad.Interstitial.Closed -= Unpause;

        AMEvents.Ad.RewardedVideo.Impression -= Pause;
        AMEvents.Ad.RewardedVideo.Closed -= Unpause;

        AMEvents.Ad.Interstitial.VideoImpression -= Pause;
        AMEvents.Ad.Interstitial.VideoFinished -= Unpause;
    }
}
