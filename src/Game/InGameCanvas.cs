/*
 * Runs the in-game canvas: the start button, the HUD with progress text and bar updated every
 * frame, and the phone or tablet menu. Start registers the static instance and subscribes to
 * GameLevel's OnEndGame, and OnDestroy unsubscribes. A win shows the menu at once; a loss shows it
 * after 0.5 s. CurrentMode is set before a menu is activated, because GameMenuUI reads it in
 * OnEnable. Pause sets Time.timeScale to 0 and resume sets it back to 1; the remaining methods
 * load scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TELVEREN.Foundation;
using UnityEngine.SceneManagement;

namespace TELVEREN.Game
{

    public class InGameCanvas : MonoBehaviour
    {
        public enum GameModes
        {
            Paused, Won, Lost
        }

        /// <summary>
        /// Set in Start, so the static ConfirmWindow property only works after this canvas has
        /// started.
        /// </summary>
        private static InGameCanvas instance;

        [SerializeField]
        private ConfirmWindow confirmWindow;

        [SerializeField]
        private GameObject gameMenuPhone, gameMenuTablet;

        [SerializeField]
        private GameObject startGameButton, gameHud;

        [SerializeField]
        private Slider progressBar;

        [SerializeField]
        private Text progressHud;

        /// <summary>
        /// Stays false until 0.1 s after Start, and StartGame ignores calls until then.
        /// </summary>
        private bool canStart;

        public static GameModes CurrentMode { get; private set; }

        public static ConfirmWindow ConfirmWindow
        {
            get
            {
                return instance.confirmWindow;
            }
        }

        public void StartGame()
        {
            if (!canStart)
                return;

            Log.Trace("Start game.");

            GameLevel.I.StartGame();

            startGameButton.SetActive(false);
            gameHud.SetActive(true);
        }

        public void PauseGame()
        {
            Log.Trace("Pause game.");

            // A time scale of 0 freezes scaled time while the menu is up; ResumeGame sets it back
            // to 1.
            Time.timeScale = 0;
            // Must come before DisplayInGameMenu, since activating the menu runs its OnEnable,
            // which reads this mode.
            CurrentMode = GameModes.Paused;
            DisplayInGameMenu();
        }

        public void ResumeGame()
        {
            Log.Trace("Resume game.");

            Time.timeScale = 1;
            // Both menus are hidden because either one may be the active one.
            gameMenuTablet.SetActive(false);
            gameMenuPhone.SetActive(false);
            gameHud.SetActive(true);
        }

        public void ReturnToMainMenu()
        {
            Log.Trace("Return to main menu.");

            MainMenuUI.ShowLevelSelectUponLoad();
            SceneManager.LoadScene("MainMenu");
        }

        public void ReturnToMainMenuOpenBallstore()
        {
            Log.Trace("Return to main menu. open ballstore");

            MainMenuUI.ShowBallShopUponLoad();
            SceneManager.LoadScene("MainMenu");
        }

        public void ReturnToMainMenuOpenAdstore()
        {
            Log.Trace("Return to main menu. open adstore");
            
            MainMenuUI.ShowAdShopUponLoad();
            SceneManager.LoadScene("MainMenu");
        }

        public void RestartScene()
        {
            Log.Trace("Restart current scene.");

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        private void Start()
        {
            instance = this;
            GameLevel.I.OnEndGame += HandleOnEndGame;

            gameMenuPhone.SetActive(false);
            gameMenuTablet.SetActive(false);

            StartCoroutine(DelayedStart());
        }

        private void Update()
        {
            int progress = LevelInfo.CalcLevelProgress();
            progressHud.text = string.Format("{0}%", progress);

            if (progressBar == null)
                return;

            // normalizedValue expects 0 to 1, e.g. 45 % becomes 0.45. The text above is updated
            // even when there is no bar.
            progressBar.normalizedValue = progress / 100f;
        }

        private void OnDestroy()
        {
            GameLevel.I.OnEndGame -= HandleOnEndGame;
        }

        private void HandleOnEndGame(bool won)
        {
            if (won)
            {
                CurrentMode = GameModes.Won;
                DisplayInGameMenu();
            }
            else
            {
                CurrentMode = GameModes.Lost;
                // A loss opens the menu 0.5 s later, through DelayedDisplayGameMenu.
                StartCoroutine(DelayedDisplayGameMenu());
            }
        }

        private IEnumerator DelayedStart()
        {
            yield return UnityTools.WaitForSeconds(0.1f);

            canStart = true;
        }

        private void DisplayInGameMenu()
        {
            // Only a tablet gets the tablet menu; every other device type gets the phone menu.
            UITools.DeviceTypes deviceType = UITools.GetDeviceType();

            if (deviceType == UITools.DeviceTypes.Tablet)
            {
                gameMenuTablet.SetActive(true);
                gameMenuPhone.SetActive(false);
            }
            else
            {
                gameMenuTablet.SetActive(false);
                gameMenuPhone.SetActive(true);
            }

            gameHud.SetActive(false);
        }

        private IEnumerator DelayedDisplayGameMenu()
        {
            yield return UnityTools.WaitForSeconds(0.5f);

            DisplayInGameMenu();
        }

    }
}
