/*
 * Shows a message in a confirmation window. A static entry point picks the window instance for the
 * active scene, activates it and sets its text.
 */
using TELVEREN.Foundation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TELVEREN.Game {

    /// Displays a window with a msg and a confirmation button.
    public class ConfirmWindow : MonoBehaviour {

        [SerializeField]
        private Text message;

        public static void StartConfirm(string message) {
            ConfirmWindow window = null;
            // The main menu scene has its own window; any other scene uses the in-game canvas
            // window.
            if (SceneManager.GetActiveScene().name == "MainMenu") {
                window = MainMenuUI.ConfirmWindow;
            }
            else {
                window = InGameCanvas.ConfirmWindow;
            }

            window._StartConfirm(message);
        }

        private void _StartConfirm(string message) {
            gameObject.SetActive(true);
            this.message.text = message;
        }
    }   // ConfirmWindow
}
