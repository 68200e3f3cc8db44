/*
 * Holds the level's scene references behind static accessors that read one instance set in Awake,
 * and drives the start and end of a run. Awake freezes time, applies the stored audio setting and
 * swaps in the player's chosen ball prefab. StartGame then unfreezes time and clears the per-run
 * gold and big-coin caches. EndGame freezes time again, stops the ball and notifies OnEndGame
 * listeners. On a win it commits the cached rewards and checks achievements; on a loss it shrinks
 * the ball and plays the death effect. Either way it then saves level progress and may queue an ad
 * counter.
 */
using UnityEngine;
using System.Collections;
using TELVEREN.Foundation;
using Utils = TELVEREN.Foundation.Utils;

namespace TELVEREN.Game
{
    public class GameLevel : MonoBehaviour
    {
        /// <summary>
        /// Points to the GameLevel that woke most recently; every static accessor below reads
        /// through it, so none can be used before Awake has run.
        /// </summary>
        public static GameLevel I
        {
            get { return instance; }
        }

        static GameLevel instance;

        [SerializeField] Transform deadEffect;
        [SerializeField] BallProperties ballProperties;
        [SerializeField] Transform player;
        [SerializeField] AutoMove autoMove;
        [SerializeField] HorizontalMove horizontalMove;
        [SerializeField] VerticalJump verticalJump;
        [SerializeField] PlayerControl playerControl;
        [SerializeField] CameraXPosition cameraControl;
        [SerializeField] CameraShake cameraShake;
        [SerializeField] AudioSource audioSource;
        [SerializeField] SoundEffectControl soundEffect;
        [SerializeField] bool isInvincible;

        public static Transform Player
        {
            get { return instance.player; }
        }

        public static Transform Ball
        {
            get { return instance.ballProperties.ball; }
        }

        public static Transform DeadEffect
        {
            get { return instance.deadEffect; }
        }
        
        public static AutoMove AutoMove
        {
            get { return instance.autoMove; }
        }

        public static HorizontalMove HorizontalMove
        {
            get { return instance.horizontalMove; }
        }

        public static VerticalJump VerticalJump
        {
            get { return instance.verticalJump; }
        }

        public static PlayerControl PlayerControl
        {
            get { return instance.playerControl; }
        }

        public static SphereCollider BallCollider
        {
            get { return instance.ballProperties.ballCollider; }
        }

        public static Rigidbody BallRigidbody
        {
            get { return instance.ballProperties.ballRigidbody; }
        }

        public static MeshRenderer BallMeshRenderer
        {
            get { return instance.ballProperties.ballMeshRenderer; }
        }

        public static GameObject BuffEffect
        {
            get { return instance.ballProperties.buffEffect; }
        }
        
        public static AutoRotate AutoRotate
        {
            // Looks the component up on each call instead of caching it, and always reads
            // whichever ball LoadBall installed last.
            get { return instance.ballProperties.ball.GetComponent<AutoRotate>(); }
        }
        
        public static CameraXPosition CameraControl
        {
            get { return instance.cameraControl; }
        }
        
        public static CameraShake CameraShake
        {
            get { return instance.cameraShake; }
        }

        public static AudioSource AudioSource
        {
            get { return instance.audioSource; }
        }

        public static SoundEffectControl SoundEffect
        {
            get { return instance.soundEffect; }
        }
        
        public static bool IsInvincible
        {
            get { return instance.isInvincible; }
        }

        bool started;
        public bool Started
        {
            get { return started; }
        }

        bool ended;
        public bool Ended
        {
            get { return ended; }
        }

        /// <summary>
        /// Receives true on a win and false on a loss; it is invoked only the first time EndGame
        /// runs.
        /// </summary>
        public System.Action<bool> OnEndGame;

        public void StartGame ()
        {
            if (started) {
                Log.Trace ("Game has already started.");
                return;
            }

            Log.Trace ("Starting game.");
            Time.timeScale = 1.0f;

            started = true;
            PlayerProperties.ResetGoldCache ();
            PlayerProperties.ResetBigCoinCache ();
        }

        public void EndGame (bool win)
        {
            if (ended) {
                Log.Trace ("Game has already ended.");
                return;
            }

            Log.Trace ("Ending game.");
            // Stops physics steps and time-scaled updates until something sets the time scale
            // back.
            Time.timeScale = 0.0f;

            ended = true;
            autoMove.SetSpeed (0);
            playerControl.enabled = false;
            // A kinematic rigidbody no longer reacts to forces or collisions, so the ball stays
            // where the run ended.
            ballProperties.ballRigidbody.isKinematic = true;

            if (OnEndGame != null) {
                OnEndGame.Invoke (win);
            }
            
            // Weights for the review popup counter come from this config, win_weight on a win and
            // lose_weight on a loss, and they are added only while the reviewed flag is unset.
            Dbase config = ConfigManager.I.GetConfig("ReviewConfig");

            if (win) {
                Log.Trace ("Level has been successfully completed.");

                // commit
                PlayerProperties.RecordCachedGold ();
                // Gold and big coins gathered during the run reach the permanent record only on a
                // win; a loss leaves them uncommitted.
                PlayerProperties.RecordCachedBigCoin ();
                PlayerProperties.UpdateGoldHighScore (LevelInfo.LevelIdx);
                if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("reviewed")) {
                    CounterEventSystem.AddToCounter ("review_popup", config.QueryInt("win_weight"));
                }
                
                // The gold achievement is reported at 100 when the level's gold high score equals
                // the gold count configured for this level.
                if (PlayerProperties.GoldHighscore == LevelInfo.GetConfigValue<int> ("gold_count")) {
                    SocialReport.UpdateAchievement (LevelInfo.LevelIdx, "goldd", 100);
                }

                // Every character of the big-coin record must be '1'. For example, "1101" fails at
                // the third character, while an empty record leaves the flag true and grants the
                // medal.
                bool collectedMedal = true;
                var bigCoinCollected = PlayerProperties.GetBigCoinRecord ();
                foreach (char c in bigCoinCollected) {
                    if (c != '1') {
                        collectedMedal = false;
                        break;
                    }
                }
                if (collectedMedal) {
                    SocialReport.UpdateAchievement (LevelInfo.LevelIdx, "medall", 100);
                }
            }else {
                Log.Trace ("Level has been failed.");
                
                // The scaler is looked up anywhere under the ball properties object; the ball
                // shrinks to zero while the death effect appears at its last position.
                ObjectScaler ballScaler = ballProperties.GetComponentInChildren<ObjectScaler> ();
                ballScaler.ScaleTo (Vector3.zero);

                deadEffect.position = ballProperties.ball.position;
                deadEffect.gameObject.SetActive (true);
                
                if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("reviewed")) {
                    CounterEventSystem.AddToCounter ("review_popup", config.QueryInt("lose_weight"));
                }
            }

            // add level progress
            string progressKey = SaveData.PROGRESS_HIGHSCORE_KEY (LevelInfo.LevelIdx);
            // Progress is a 0 to 100 percentage from LevelInfo, and the stored best is overwritten
            // only when this run goes further. For example, a stored 40 and a run of 35 keeps 40.
            int progress = LevelInfo.CalcLevelProgress ();
            if (progress > CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt (progressKey)) {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (progressKey, progress);
            }

            // Players who hold the remove-ad key skip the delayed ad counter.
            if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey (SaveData.REMOVE_AD_KEY))
                StartCoroutine (DelayedShowAd ());
        }

        /// <summary>
        /// Instantiates Balls/&lt;prefabName&gt; from Resources and replaces the current ball with
        /// it. The new ball becomes the player's first child, and the prefab's own position is kept
        /// as its local offset.
        /// </summary>
        public void LoadBall (string prefabName)
        {
            Log.Trace ("Load ball prefab {0}.", prefabName);

            // Load ball prefab
            string path = string.Format ("Balls/{0}", prefabName);
            Object ballRes = Resources.Load (path, typeof(GameObject));
            GameObject go = Instantiate (ballRes) as GameObject;
            Vector3 pos = go.transform.position;
            // Replaces the "(Clone)" suffix that Unity adds on instantiation, so the object
            // carries the resource name.
            go.name = ballRes.name;

            // Link ball properties
            BallProperties properties = go.GetComponent<BallProperties> ();
            Log.Assert (properties != null);

            // Destroys any previous ball, which can be the one assigned in the inspector when
            // Awake calls this.
            if (ballProperties != null) {
                Destroy (ballProperties.gameObject);
            }

            ballProperties = properties;
            go.transform.SetParent(player);
            go.transform.SetSiblingIndex (0);
            go.transform.localPosition = pos;
        }

        void Awake ()
        {
            instance = this;
            Time.timeScale = 0.0f;
            
            // The stored bgm flag sets the global listener volume, so it mutes every sound and not
            // only the music; with no stored value the volume is left unchanged.
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("bgm")) {
                AudioListener.volume = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("bgm") ? 1.0f : 0f;
            }

            // The saved ball ID selects an entry in the Balls config, and that entry's prefab
            // field names the resource to load.
            string ballID = SaveData.GetCurrentBallID ();
            Dbase balls = ConfigManager.I.GetConfig ("Balls");
            Dbase ball = balls.QueryDbase (ballID);
            string prefabName = ball.QueryString ("prefab");
            LoadBall (prefabName);
        }

        IEnumerator DelayedShowAd ()
        {
            yield return UnityTools.WaitForSeconds (0.5f);
            CounterEventSystem.AddToCounter ("interstitial_ad", 1);
        }
    }
}
