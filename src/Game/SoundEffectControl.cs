/*
 * Plays coin sounds through a single AudioSource: clips[0] for gold and clips[1] for big coins, so
 * clips needs at least two entries. Starting a clip replaces any clip still sounding. Start sets
 * full or zero volume from the saved sound-effect flag.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace TELVEREN.Game
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundEffectControl : MonoBehaviour
    {
        [SerializeField]
        private AudioSource soundEffect;

        [SerializeField]
        private AudioClip[] clips;
        #region Methods

        //Just for playing coin collect sound.
        public void PlayBigCoinEffect()
        {
            soundEffect.clip = clips[1];
            soundEffect.Play();
        }

        //small coin sound
        public void PlayGoldEffect()
        {
            soundEffect.clip = clips[0];
            soundEffect.Play();
        }

        #endregion

        #region Mono
        void Start()
        {
            // The source ignores AudioListener.volume, so only the saved flag sets how loud it is.
            soundEffect.ignoreListenerVolume = true;
            bool isSfxEnabled = ObscuredPrefs.GetBool("sound_effect");
            soundEffect.volume = isSfxEnabled ? 1f : 0f;
        }
        #endregion

    }
}
