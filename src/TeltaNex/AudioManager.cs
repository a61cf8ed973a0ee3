using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// Plays the game's clips and music by the saved sound and music settings.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        public AudioSource musicSource;
        public AudioSource sfxSource;
        public AudioSource sfxSource2;

        /// <summary>
        /// One clip per ClipType, indexed by its value.
        /// </summary>
        public AudioClip[] clips;

        /// <summary>
        /// The music loops; the saved settings apply in the scene that holds the saved data, and
        /// the splash scene plays with sound on.
        /// </summary>
        void Start()
        {
            musicSource.loop = true;
            if (FindObjectOfType<Data>() == null)
            {
                musicSource.Play();
                return;
            }
            ToggleMusic();
            ToggleSFX();
        }

        /// <summary>
        /// The second source lets a clip play without cutting the effect that is playing.
        /// </summary>
        public void PlayClip(ClipType clipType, bool onSecondSource = false)
        {
            AudioSource source = onSecondSource ? sfxSource2 : sfxSource;
            source.clip = clips[(int)clipType];
            source.Play();
        }

        /// <summary>
        /// Applies the saved music setting (0 mutes); the caller flips the setting first.
        /// </summary>
        public void ToggleMusic()
        {
            musicSource.mute = Singleton<Data>.Instance.sessionData.GetMusic() == 0;
            if (!musicSource.isPlaying)
                musicSource.Play();
        }

        /// <summary>
        /// Applies the saved sound setting (0 mutes) to both effect sources.
        /// </summary>
        public void ToggleSFX()
        {
            bool mute = Singleton<Data>.Instance.sessionData.GetSound() == 0;
            sfxSource.mute = mute;
            sfxSource2.mute = mute;
        }
    }
}
