/*
 * At Start, registers the "review_popup" counter event with min and max counts from
 * "ReviewConfig". When the event fires, the static PopupReview shows the review window of the
 * instance set in Start. OpenReviewUrl opens the configured "google_link" address, and
 * AlreadyReviewed stores the "reviewed" flag in ObscuredPrefs.
 */
using UnityEngine;
using TELVEREN.Foundation;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{

    public class ReviewPopup : MonoBehaviour
    {
        public const string SAVE_KEY = "reviewed";
        public const string EVENT_KEY = "review_popup";

        private static ReviewPopup instance;

        [SerializeField]
        private GameObject reviewWindow;

        /// <summary>
        /// Static so it can be passed as the event callback. It needs Start to have set instance
        /// first.
        /// </summary>
        private static void PopupReview()
        {
            instance.reviewWindow.SetActive(true);
        }

        public void OpenReviewUrl(string reviewUrl)
        {
            Dbase conf = ConfigManager.I.GetConfig("ReviewConfig");
            reviewUrl = conf.QueryString("google_link");

            Application.OpenURL(reviewUrl);
        }

        public void AlreadyReviewed()
        {
            ObscuredPrefs.SetBool(SAVE_KEY, true);
        }

        private void Start()
        {
            instance = this;

            Dbase conf = ConfigManager.I.GetConfig("ReviewConfig");

            CounterEventSystem.RegisterEvent(EVENT_KEY, conf.QueryInt("min_count"), conf.QueryInt("max_count"), PopupReview);
        }
    }

}
