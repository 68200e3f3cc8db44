using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using TELVEREN.Game;
using System.Text;
using UnityEngine;

namespace TELVEREN.Game {
	
	/// <summary>
	/// Run state lives in static caches until the Record methods write it into ObscuredPrefs.
	/// </summary>
	public class PlayerProperties {

        public static int GoldHighscore {
            get { return goldHighscore; }
        }

        public static int GoldCache {
            get { return goldCache; }
        }

        public static List<int> CoinIdxCache {
            get { return coinIdxCache; }
        }

        public const string DEFAULT_BALL_ID = "default";

        public static System.Action OnGoldChange;

        private static int goldHighscore;
        private static int goldCache;
        private static List<int> coinIdxCache;

        /// Get the record of big coins in current level.
        public static string GetBigCoinRecord() {
            return GetBigCoinRecord(LevelInfo.LevelIdx);
        }

        /// Get the record of big coins in the given level.
        public static string GetBigCoinRecord(int levelIdx) {
            // The record is a string with one '0' or '1' per big coin in the level.
            string key = SaveData.LEVEL_BIGCOIN_KEY(levelIdx);
            string score = ObscuredPrefs.GetString(key);
            if (!string.IsNullOrEmpty(score)) {
                return score;
            }

            // Define the record if it doesn't exist in the DB.
            int count = LevelInfo.GetConfigValue<int>(levelIdx, "big_coin_count");
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++) {
                sb.Append(0);
            }
            return sb.ToString();
        }

        /// Add a new big coin to the cache.
        public static void AddToBigCoinCache(int coinIdx) {

            // Check whether the coin already exists in the cache.
            if (coinIdxCache.Contains(coinIdx)) {
                Log.Error("Coin index cache already contains {0}.", coinIdx);
                return;
            }

            Log.Trace("Add coin index {0} to big coin cache.", coinIdx);
            coinIdxCache.Add(coinIdx);
        }

        // Reset the big coin cache.
        public static void ResetBigCoinCache() {
            Log.Trace("Reset big coin cache.");
            // Must be called before AddToBigCoinCache or RecordCachedBigCoin, as the list starts
            // null.
            coinIdxCache = new List<int>(8);
        }
        
        /// Record all big coins that have been scored this run.
        public static void RecordCachedBigCoin() {
            if (coinIdxCache.Count <= 0) {
                Log.Trace("Did not score any new big coin this run.");
                return;
            }

            Log.Trace("Recording {0} cached big coin.", coinIdxCache.Count);
            // Uses the current level, so this must run before LevelInfo.LevelIdx changes.
            string score = GetBigCoinRecord();
            char[] scoreChars = score.ToCharArray();
            foreach (int item in coinIdxCache) {
                // Each index must be below the level's big coin count or this throws.
                scoreChars[item] = '1';
            }
            score = new string(scoreChars);
            string key = SaveData.LEVEL_BIGCOIN_KEY(LevelInfo.LevelIdx);
            ObscuredPrefs.SetString(key, score);

            int record = ObscuredPrefs.GetInt("bigcoin");
            // Adds the run's count to the total even if some coins were already '1' in the record.
            ObscuredPrefs.SetInt("bigcoin", record + coinIdxCache.Count);
        }

        /// Add gold to the temporary storage for the current run.
        public static void AddToGoldCache(int amount, bool addToHighscore) {
            // goldCache is what gets banked; goldHighscore only counts amounts flagged for the
            // level score.
            goldCache += amount;
            if (addToHighscore) {
                goldHighscore += amount;
            }
        }
        
        /// Record all gold gained from the last run and apply it to the
        /// player database.
        public static void RecordCachedGold() {
            int baseGold = LevelInfo.GetConfigValue<int>("base_gold");
            // Example: cache 40 with base_gold 10 and multiplier 2 banks 100.
            int gained = goldCache + baseGold;

            // Apply income multiplier if a multiplier is set.
            if (ObscuredPrefs.HasKey(SaveData.INCOME_MULTIPLIER)) {
                int mult = ObscuredPrefs.GetInt(SaveData.INCOME_MULTIPLIER);
                gained *= mult;
            }

            Log.Trace("Recording {0} gained gold from cache.", gained);
            int totalGold = ObscuredPrefs.GetInt("gold");
            ObscuredPrefs.SetInt("gold", totalGold + gained);

            // Send out gold changed event.
            if (OnGoldChange != null) {
                OnGoldChange();
            }
        }

        /// Take the gold amount away from the user.
        /// Implements a raw spending logic. Caller of this function must
        /// make sure the money can be spent and game states updated after
        /// spending.
        public static void SpendGold(int amount) {
            int totalGold = ObscuredPrefs.GetInt("gold");
            // Fails silently apart from the log, so callers must check the balance first.
            if (amount > totalGold) {
                Log.Error("Insufficient gold for player to spend.");
                return;
            }

            Log.Trace("Spending {0} gold.", amount);
            ObscuredPrefs.SetInt("gold", totalGold - amount);

            // Send out gold changed event.
            if (OnGoldChange != null) {
                OnGoldChange();
            }
        }

        // Clears all cache except for player's database.
        public static void ResetGoldCache() {
            Log.Trace("Reset gold cache.");
            goldCache = 0;
            goldHighscore = 0;
        }

        /// Updates the player's gold highscore in the database for the
        /// given levelIdx.
        public static void UpdateGoldHighScore(int levelIdx) {
            Log.Trace("Update gold highscore for level index {0}.", levelIdx);
            string key = SaveData.GOLD_HIGHSCORE_KEY(levelIdx);
            int record = ObscuredPrefs.GetInt(key);
            // Only higher scores are written; the record starts at 0 when the key is missing.
            if (goldHighscore > record) {
                ObscuredPrefs.SetInt(key, goldHighscore);
            }
        }

        /// Checks the player's database to determine if a ball has been
        /// purchased or unlocked by the player.
        public static bool IsBallPurchased(string ballID) {
            // The default ball is always owned and is not looked up in the config.
            if (ballID == DEFAULT_BALL_ID) {
                return true;
            }

            Dbase cfgs = ConfigManager.I.GetConfig("Balls");
            Dbase ballCfg = cfgs.QueryDbase(ballID);

            string type = ballCfg.QueryString("unlock_type");
            // Big-coin balls unlock from the running total; others need their own saved key.
            if (type == "big_coin") {
                int require = ballCfg.QueryInt("count");
                int total = ObscuredPrefs.GetInt("bigcoin");
                return require <= total;
            }
            else {
                string key = SaveData.BALL_KEY(ballID);
                return ObscuredPrefs.HasKey(key);
            }
        }
    }
}
