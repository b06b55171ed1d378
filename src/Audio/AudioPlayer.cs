/*
 * Fires sfxClip as a one-shot on the AudioSource that RequireComponent puts beside it, scaled by
 * the caller's volume.
 */
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Audio
{
    // Plays the game's sound effects
    [RequireComponent(typeof(AudioSource))]
    public class AudioPlayer : Singleton<AudioPlayer>
    {
        public AudioClip sfxClip;       // click sound

        public void PlaySFX(float volume)
        {
            GetComponent<AudioSource>().PlayOneShot(sfxClip, volume);
        }
    }
}
