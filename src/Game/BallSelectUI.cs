/*
 * Rebuilds the ball list each time this object is enabled and empties it when disabled. For each
 * key in the "Balls" config that the player has purchased, it clones the template into the grid
 * and fills the clone through BallSelectTemplate.SetBallID. IsOpened turns true 0.1 s after
 * enabling and false on disable, and BallSelectTemplate checks it before closing the list. The
 * grid's horizontal scroll offset is kept in ObscuredPrefs under "scrollrect_pos": it is written
 * when this object is destroyed and read back in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using TELVEREN.Foundation;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{
    public class BallSelectUI : MonoBehaviour
    {
        public static bool IsOpened { get; private set; }

        [SerializeField]
        private GameObject template, grid;


        private void OnEnable()
        {
            // The template is active while it is cloned so the clones start active. It is hidden
            // again once the loop ends, so only the clones show.
            template.SetActive(true);

            Dbase balls = ConfigManager.I.GetConfig("Balls");
            ICollection<string> ballIds = balls.Keys;

            foreach (string ball in ballIds)
            {
                bool purchased = PlayerProperties.IsBallPurchased(ball);
                if (!purchased) continue;

                GameObject itemObj = UITools.Instantiate(template, grid);
                itemObj.name = ball;

                BallSelectTemplate ballTemplate = itemObj.GetComponent<BallSelectTemplate>();
                ballTemplate.SetBallID(ball);
            }

            template.SetActive(false);

            // IsOpened stays false during the build and for 0.1 s after it.
            Invoke("MarkAsOpened", 0.1f);
        }

        private void Start()
        {
            // With no saved offset, such as on first run, the grid keeps its layout position.
            if (!ObscuredPrefs.HasKey("scrollrect_pos"))
                return;

            RectTransform rt = grid.transform as RectTransform;
            Vector2 pos = rt.anchoredPosition;

            // Only x is restored; y keeps its current value.
            pos.x = ObscuredPrefs.GetFloat("scrollrect_pos");
            rt.anchoredPosition = pos;
        }

        private void OnDisable()
        {
            UITools.ClearObjectsInGrid(template, grid);

            IsOpened = false;
        }

        private void OnDestroy()
        {
            ObscuredPrefs.SetFloat("scrollrect_pos", (grid.transform as RectTransform).anchoredPosition.x);
        }

        private void MarkAsOpened()
        {
            IsOpened = true;
        }
    }

}
