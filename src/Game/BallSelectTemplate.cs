/*
 * Shows one purchased ball as an entry in the selection list. BallSelectUI clones this item and
 * calls SetBallID. SetBallID labels the item and looks up its picture through the ball's "texture"
 * entry in the "Balls" config. SelectBall(true) saves the ball as current, closes the list if it
 * counts as opened, and raises OnBallSelect.
 */
using UnityEngine;
using UnityEngine.UI;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{

    public class BallSelectTemplate : MonoBehaviour
    {

        /// <summary>
        /// Static, so a subscriber hears about a selection from any item, and only after the ball
        /// ID has been saved.
        /// </summary>
        public static System.Action OnBallSelect;

        [SerializeField]
        private Text ballName;

        [SerializeField]
        private BallSelectUI ballSelectUI;

        [SerializeField]
        private Image ballPicture;

        [SerializeField]
        private GameObject selected;

        [SerializeField]
        private Toggle toggle;

        private string ballID;

        public void SelectBall(bool on)
        {
            Log.Trace("Selected ball, status {0} gameobject {1}.", on, name);
            // A false call only logs, so nothing is saved or closed.
            if (!on) return;

            SaveData.SetCurrentBallID(ballID);

            // SetBallID can turn the toggle on while the list is still being built; IsOpened stays
            // false until 0.1 s after OnEnable, so a selection reaching here then leaves the list
            // open.
            if (BallSelectUI.IsOpened)
                ballSelectUI.gameObject.SetActive(false);

            if (OnBallSelect != null)
                OnBallSelect();
        }

        public void SetBallID(string ballID)
        {
            this.ballID = ballID;

            if (ballName != null)
                ballName.text = ballID;

            Dbase balls = ConfigManager.I.GetConfig("Balls");
            Dbase ball = balls.QueryDbase(this.ballID);

            string texture = ball.QueryString("texture");
            Sprite sprite = SpriteList.GetSprite(texture);

            ballPicture.sprite = sprite;

            // The item whose ball is already the saved one starts switched on.
            if (SaveData.GetCurrentBallID() == ballID)
            {
                toggle.isOn = true;
            }
        }

    }

}
