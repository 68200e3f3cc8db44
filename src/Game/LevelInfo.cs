/*
 * Exposes the current level's index and config through a static instance set in Awake. It computes
 * how far the ball has travelled between the level's start and end points, and on Start it numbers
 * the big coins and plays the level's configured background music.
 */
using TELVEREN.Foundation;
using UnityEngine;
using Utils = TELVEREN.Foundation.Utils;

namespace TELVEREN.Game
{

    public class LevelInfo : MonoBehaviour
    {
        public static int LevelIdx
        {
            get { return instance.levelIdx; }
        }

        static LevelInfo instance;

        [SerializeField] int levelIdx;
        [SerializeField] Transform startPoint;
        [SerializeField] Transform endPoint;
        [SerializeField] CollectBigCoin[] bigCoins;

        public static T GetConfigValue<T> (string key)
        {
            return GetConfigValue<T> (LevelIdx, key);
        }

        /// <summary>
        /// Finds the level in the GameLevels config under its index as a string key and casts the
        /// stored value directly to T.
        /// </summary>
        public static T GetConfigValue<T> (int levelIndex, string key)
        {
            Dbase levels = ConfigManager.I.GetConfig ("GameLevels");
            Dbase level = levels.QueryDbase (levelIndex.ToString ());

            return (T)level.Query (key);
        }

        public static int CalcLevelProgress ()
        {
            return instance._CalcLevelProgress ();
        }

        int _CalcLevelProgress ()
        {
            float curPos = GameLevel.Ball.position.z - startPoint.position.z;
            float totalLength = endPoint.position.z - startPoint.position.z;

            // Percentage along z, clamped to 0 to 100. For example, start 0, end 200 and the ball
            // at 50 give 25, and a ball behind the start gives 0.
            int percent = Mathf.RoundToInt (curPos * 100 / totalLength);
            if (percent < 0) percent = 0;
            if (percent > 100) percent = 100;

            return percent;
        }
        
        void Awake ()
        {
            instance = this;
        }

        void Start()
        {
            if (bigCoins != null) {
                for (int i = 0; i < bigCoins.Length; i++) {
                    CollectBigCoin bigCoin = bigCoins [i];
                    // Each coin receives its array position as its index.
                    bigCoin.Init (i);
                }
            }

            AudioSource source = GameLevel.AudioSource;
            string bgm = GetConfigValue<string>("bgm");
            if (bgm == null) {
                Log.Error ("Bgm not set for level {0}.", levelIdx);
                return;
            }

            string path = string.Format ("Bgm/{0}", bgm);
            AudioClip bgmClip = Resources.Load (path, typeof(AudioClip)) as AudioClip;
            source.clip = bgmClip;
            source.Play ();
        }
    }
}
