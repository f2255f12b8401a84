using UnityEngine;

/// <summary>
/// An audio source and the mute state it had before AudioSourcePauseManager silenced it.
/// </summary>
public class SoundSource
{
    public bool Mute;
    public AudioSource ASource;
}
