/*
 * Controls the main menu scene. Static flags set by the Show…UponLoad methods before the scene
 * loads decide in Start which of the level-select, ball-shop and ad-shop windows opens instead of
 * the main menu window. The ball and ad shop flags stay set until DonotShowBallAndAdShopUplonLoad
 * clears them. Start also registers this menu as the instance behind ConfirmWindow, applies the
 * saved bgm setting to the global audio volume, and shows the configured version.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using UnityEngine.UI;

namespace TELVEREN.Game
{
    public class MainMenuUI : MonoBehaviour
    {
        private static MainMenuUI instance;

        /// <summary>
        /// Static, so they survive scene loads; LevelSelectUI also reads showLevelSelect to restore
        /// the last toggle.
        /// </summary>
        private static bool showLevelSelect = false;

        private static bool showBallShop = false;

        private static bool showAdShop = false;

        [SerializeField]
        private ConfirmWindow confirmWindow;

        [SerializeField]
        private GameObject googlePlayIcon;

        [SerializeField]
        private GameObject iosIcon;

        [SerializeField]
        private GameObject mainMenuWindow;

        [SerializeField]
        private GameObject levelSelectWindow;

        [SerializeField]
        private GameObject ballShopWindow;

        [SerializeField]
        private GameObject adShopWindow;

        [SerializeField]
        private Text version;
        
        public static bool ShowLevelSelect
        {
            get
            {
                return showLevelSelect;
            }
        }

        /// <summary>
        /// Valid only after a MainMenuUI has run Start, because instance is set there.
        /// </summary>
        public static ConfirmWindow ConfirmWindow
        {
            get
            {
                return instance.confirmWindow;
            }
        }


        public static void ShowLevelSelectUponLoad()
        {
            showLevelSelect = true;
        }

        public static void ShowBallShopUponLoad()
        {
            showBallShop = true;
        }

        public static void ShowAdShopUponLoad()
        {
            showAdShop = true;
        }

        public void DonotShowBallAndAdShopUplonLoad()
        {
            showAdShop = false;
            showBallShop = false;
        }


        public void StartEndlessMode()
        {
            SceneManager.LoadScene("Endless");
        }

        public void OpenReviewUrl(string reviewUrl)
        {
            Dbase config = ConfigManager.I.GetConfig("ReviewConfig");
            // The URL opened is always the google_link entry of ReviewConfig, whatever is passed
            // in.
            reviewUrl = config.QueryString("google_link");

            Application.OpenURL(reviewUrl);
        }

		public void OpenAchievement()
		{
            SocialReport.ShowAchievementUI();
		}

		public void OpenLeaderboard()
		{
            SocialReport.ShowLeaderboardUI();
		}
        
        void Start()
        {
            instance = this;

            // The checks are independent, so if several flags are set, all their windows are
            // activated and the main menu is hidden.
            if (showLevelSelect)
            {
                levelSelectWindow.SetActive(true);
                mainMenuWindow.SetActive(false);
            }

            if(showBallShop)
            {
                ballShopWindow.SetActive(true);
                mainMenuWindow.SetActive(false);
            }

            if(showAdShop)
            {
                adShopWindow.SetActive(true);
                mainMenuWindow.SetActive(false);
            }



            if (ObscuredPrefs.HasKey("bgm"))
            {
                // true sets full volume and false mutes all audio; without the key, the volume is
                // left unchanged.
                AudioListener.volume = ObscuredPrefs.GetBool("bgm") ? 1.0f : 0.0f;
            }

            Dbase config = ConfigManager.I.GetConfig("VersionConfig");

            object ver = config.Query("version");

            version.text = string.Format("v{0}", ver);

            // The Google Play icon is always shown and the iOS icon always hidden, on every
            // platform.
            googlePlayIcon.SetActive(true);
            iosIcon.SetActive(false);
        }
    }
}
