/*
 * Keeps one persistent object that, every interval seconds, recomputes three leaderboard scores
 * and submits them through SocialReport. The scores come from locally saved per-level records and
 * the GameLevels config. Each pass walks every config entry; keys must parse as integer level
 * indices, and values must be Dbase records holding big_coin_count and gold_count.
 */
using UnityEngine;
using System.Collections;
using TELVEREN.Foundation;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{
    public class AutoReportLeaderboard : MonoBehaviour
    {
        // Hack to destroy any new objects if old object has been intializing.
        private static bool isInitialized = false;

        /// <summary>
        /// Seconds between reports; the first report also waits this long after Start.
        /// </summary>
        [SerializeField]
        private float interval = 90f;

        void Start()
        {
            // The static flag outlives scene loads, so any later instance, such as one in a
            // reloaded scene, destroys itself and only the first keeps reporting.
            if(isInitialized)
            {
                Log.Trace("Auto report leader board is initialized.");
                Destroy(gameObject);
                return;
            }
            isInitialized = true;
            DontDestroyOnLoad(gameObject);

            StartCoroutine(ReportToLeaderBoard());
        }

        IEnumerator ReportToLeaderBoard()
        {
            while(true)
            {
                yield return UnityTools.WaitForSeconds(interval);
                // Overall leaderboard
                int totalProgress = 0;

                // Lines leader board.
                var conf = ConfigManager.I.GetConfig("GameLevels");
                var levelIdxs = conf.Keys;
                foreach(string levelIdx in levelIdxs)
                {
                    var idx = int.Parse(levelIdx);
                    string key = SaveData.PROGRESS_HIGHSCORE_KEY(idx);
                    int progress = ObscuredPrefs.GetInt(key);

                    totalProgress += progress;
                }
                // The multiplication happens in int before the float division, so the score is 100
                // times the mean per-level progress, rounded. Progress 1, 2 and 0 over three
                // levels gives 300 / 3 = 100.
                int score = Mathf.RoundToInt((float)(100 * totalProgress) / levelIdxs.Count);
                SocialReport.UpdateLeaderboard("tcpp", score);

                // Medals Leader board.
                int totalPossibleMedals = 0;
                int totalMedals = 0;
                foreach(KeyValuePair<string, object> kvp in conf)
                {
                    var idx = int.Parse(kvp.Key);
                    string record = PlayerProperties.GetBigCoinRecord(idx);
                    // Each '1' in the level's record counts as one collected medal; other
                    // characters are ignored.
                    foreach(char c in record)
                        if(c == '1')
                            totalMedals ++;
                    // The as cast yields null for a non-Dbase value, which then fails on QueryInt;
                    // a missing count field reads as 0.
                    Dbase db = kvp.Value as Dbase;
                    int count = db.QueryInt("big_coin_count");
                    totalPossibleMedals += count;
                }
                // The collected fraction is scaled by 10000, so 3 of 4 medals gives 7500.
                score = Mathf.RoundToInt((10000.0f * totalMedals) / totalPossibleMedals);
                SocialReport.UpdateLeaderboard("tmpp", score);

                // Gold leader board.
                int totalPossibleGold = 0;
                int totalGold = 0;
                foreach(KeyValuePair<string, object> kvp in conf)
                {
                    var idx = int.Parse(kvp.Key);
                    var key = SaveData.GOLD_HIGHSCORE_KEY(idx);
                    var gold = ObscuredPrefs.GetInt(key);
                    totalGold += gold;
                    Dbase db = kvp.Value as Dbase;
                    int count = db.QueryInt("gold_count");
                    totalPossibleGold += count;
                }
                // Same scaling as the medal score: 150 of 200 gold gives 7500.
                score = Mathf.RoundToInt((10000.0f * totalGold) / totalPossibleGold);
                SocialReport.UpdateLeaderboard("tgpp", score);
            }
        }
    }
}
