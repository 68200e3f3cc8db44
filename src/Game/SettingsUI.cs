/*
 * Handles the settings screen's button actions: switching the locale, flipping the sound-effect
 * and BGM flags stored in ObscuredPrefs, restoring purchases, wiping prefs and adding currency.
 * Start sets both audio flags to true when they are missing, then calls UpdateControls.
 * UpdateControls reads the stored flags to show the on indicators and set the listener volume.
 * Each toggle writes the inverted flag before calling UpdateControls, so the UI always follows
 * what is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using TELVEREN.Foundation;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{
    /// <summary>
    /// 設定。
    /// </summary>
    public class SettingsUI : MonoBehaviour
    {
        /// <summary>
        /// Indicator that is active only while the stored sound_effect flag is true.
        /// </summary>
        [SerializeField] GameObject soundEffectOn;
        [SerializeField] GameObject bgmOn;

        /// <summary>
        /// ボタンから呼ばれることを想定しているのでメソッドの型はvoid
        /// </summary>
        public void ChangeLocale(string locale)
        {
            LocaleLoader.LoadLocale(locale);
            // The locale is loaded first so the switch applies at once, then saved under "locale"
            // so it lasts across sessions.
            ObscuredPrefs.SetString("locale", locale);

            Log.Trace("Change locale to {0}.", locale);
        }
        /// <summary>
        /// ボタンから呼ばれることを想定しているのでメソッドの型はvoid
        /// </summary>
        public void ToggleSoundEffect()
        {
            // Writing back the inverse of the current value makes repeated presses alternate
            // between true and false.
            var last = ObscuredPrefs.GetBool("sound_effect");
            ObscuredPrefs.SetBool("sound_effect", !last);

            Log.Trace("Toggle sound effect to {0}.", !last);
            UpdateControls();
        }
        /// <summary>
        /// ボタンから呼ばれることを想定しているのでメソッドの型はvoid
        /// </summary>
        public void ToggleBgm()
        {
            var last = ObscuredPrefs.GetBool("bgm");
            ObscuredPrefs.SetBool("bgm", !last);
            
            Log.Trace("Toggle bgm to {0}.", !last);
            // すぐ反映させる
            UpdateControls();
        }

        public void RestorePurchase()
        {
            IAPHandler.I.RestorePurchases();
        }

        public void ClearPlayerData()
        {
            // Deletes every PlayerPrefs key for the app.
            PlayerPrefs.DeleteAll();
        }

        public void AddGold()
        {
            // Adds to the stored totals with no cap, so 500 gold becomes 10500.
            ObscuredPrefs.SetInt("gold", (ObscuredPrefs.GetInt("gold") + 10000));
            ObscuredPrefs.SetInt("bigcoin", (ObscuredPrefs.GetInt("bigcoin") + 50));
        }

        void Start()
        {
            // Sets each flag only when its key is absent, so a choice the player already made is
            // not overwritten.
            if (!ObscuredPrefs.HasKey("sound_effect"))
            {
                ObscuredPrefs.SetBool("sound_effect", true);
            }
            if (!ObscuredPrefs.HasKey("bgm"))
            {
                ObscuredPrefs.SetBool("bgm", true);
            }

            UpdateControls();
        }

        void UpdateControls()
        {
            var enabled = ObscuredPrefs.GetBool("sound_effect");
            soundEffectOn.SetActive(enabled);

            enabled = ObscuredPrefs.GetBool("bgm");
            bgmOn.SetActive(enabled);
            // Global volume follows the bgm flag alone: 1 when on, 0 when off, which silences all
            // audio.
            AudioListener.volume = enabled ? 1 : 0;
        }
    }
}
