/*
 * Fills the in-game menu each time it is enabled, based on InGameCanvas.CurrentMode. Lost shows
 * progress and restart only. Won shows the gold earned, the ad-reward offer, and the level's gold
 * and big-coin records with "new" markers. Paused shows the stored records and a resume button.
 * Gold earned is first shown as base plus collected gold, then animated after goldAnimDelay to
 * that amount times the income multiplier. WatchAd plays a Unity ad; a finished ad adds the
 * level's ad reward to stored "gold" and animates the shown figure up by the same amount. Start
 * sets the level name and the VIP icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{

    public class GameMenuUI : MonoBehaviour
    {

        /// <summary>
        /// progressNew marks a new progress record, goldCount holds the earned-gold display and
        /// watchAdButton offers the ad reward; each mode in OnEnable switches them.
        /// </summary>
        [SerializeField]
        GameObject progressNew, goldCount,
            watchAdButton;

        [SerializeField]
        private Text progressMenu, levelName,
            goldGained, goldHighscore, bigCoinHighscore,
            adGoldReward;

        [SerializeField]
        private GameObject goldParent, bigCoinParent, goldNew, bigCoinNew;
       
        [SerializeField]
        private GameObject resumeButton, restartButton, vipIcon;

        /// <summary>
        /// Seconds to wait before the multiplier animation and before the ad-reward animation.
        /// </summary>
        [SerializeField]
        private float goldAnimDelay = 0.25f,
            adGoldAnimDelay = 1.0f;



        public void WatchAd()
        {
            // With no ad ready, only a localized confirm message is shown and no reward path
            // starts.
            if (!AdvertisementCommon.IsAdvertisementReady())
            {
                ConfirmWindow.StartConfirm(UITools.Text(12));
                return;
            }

            Log.Trace("Watch ad.");

            ShowOptions options = new ShowOptions();
            options.resultCallback = result =>
            {
                Log.Trace("Show unity ads result: {0}.", result);

                // Hidden whatever the result, so the ad is offered once per showing of the won
                // menu.
                watchAdButton.SetActive(false);

                switch (result)
                {
                    case ShowResult.Failed:
                        break;
                    case ShowResult.Skipped:
                        break;
                    case ShowResult.Finished:
                        Dbase levelConf = ConfigManager.I.GetConfig("GameLevels");
                        Dbase conf = levelConf.QueryDbase(LevelInfo.LevelIdx.ToString());
                        int goldAmount = ObscuredPrefs.GetInt("gold");
                        int baseAmount = conf.QueryInt("ad_gold_reward");
                        // Passes watch count 0, so the reward depends only on the level's
                        // "ad_gold_reward", unlike the shop, which passes the stored count.
                        int adGold = Formula.CalculateAdGold(baseAmount, 0);

                        // The reward is stored at once; the shown figure only catches up after
                        // adGoldAnimDelay.
                        ObscuredPrefs.SetInt("gold", goldAmount + adGold);

                        StartCoroutine(PlayAdGoldAnim(adGoldAnimDelay));
                        break;
                    default:
                        break;
                }
            };

            Advertisement.Show(null, options);
        }

        private IEnumerator PlayAdGoldAnim(float delay)
        {
            yield return UnityTools.WaitForSeconds(delay);

            Dbase levelConf = ConfigManager.I.GetConfig("GameLevels");
            Dbase conf = levelConf.QueryDbase(LevelInfo.LevelIdx.ToString());

            int baseAmount = conf.QueryInt("ad_gold_reward");
            int adGold = Formula.CalculateAdGold(baseAmount, 0);
            // Counts on from whatever the label shows, e.g. 240 shown plus a reward of 50 animates
            // to 290.
            int old = int.Parse(goldGained.text);

            NumberIncrementAnim anim = goldGained.GetComponent<NumberIncrementAnim>();
            anim.StartIncrement(old + adGold);
        }

        private IEnumerator PlayGoldAnim(float delay)
        {
            yield return UnityTools.WaitForSeconds(delay);
            
            // Multiplies the shown start value, e.g. 120 with a multiplier of 2 animates to 240.
            // OnEnable must set the label before this runs.
            int multiplier = SaveData.GetIncomeMultiplier();
            int start = int.Parse(goldGained.text);
            int target = start * multiplier;

            NumberIncrementAnim anim = goldGained.GetComponent<NumberIncrementAnim>();
            anim.StartIncrement(target);
        }

        private void OnEnable()
        {
            // The percentage is shown in every mode.
            int progress = LevelInfo.CalcLevelProgress();
            progressMenu.text = string.Format("{0}%", progress);

            switch (InGameCanvas.CurrentMode)
            {
                case InGameCanvas.GameModes.Lost:
                    resumeButton.SetActive(false);
                    restartButton.SetActive(true);

                    int progressForProgressBar = LevelInfo.CalcLevelProgress();
                    string lvlProgressKey = SaveData.PROGRESS_HIGHSCORE_KEY(LevelInfo.LevelIdx);
                    // The marker needs progress strictly above the stored per-level record, so
                    // matching the record does not show it. This class only reads that record.
                    bool progressReached = progressForProgressBar > ObscuredPrefs.GetInt(lvlProgressKey);
                    progressNew.SetActive(progressReached);
                    // A lost run shows 0 gold and hides every gold and record element.
                    goldGained.text = 0.ToString();

                    goldCount.SetActive(false);
                    watchAdButton.SetActive(false);

                    goldParent.SetActive(false);
                    bigCoinParent.SetActive(false);
                    goldNew.SetActive(false);
                    bigCoinNew.SetActive(false);
                    break;
                case InGameCanvas.GameModes.Won:
                    resumeButton.SetActive(false);
                    restartButton.SetActive(true);
                    progressForProgressBar = LevelInfo.CalcLevelProgress();
                    lvlProgressKey = SaveData.PROGRESS_HIGHSCORE_KEY(LevelInfo.LevelIdx);
                    progressReached = progressForProgressBar > ObscuredPrefs.GetInt(lvlProgressKey);
                    progressNew.SetActive(progressReached);
                    goldCount.SetActive(true);
                    watchAdButton.SetActive(true);

                    goldParent.SetActive(true);
                    bigCoinParent.SetActive(true);

                    // Gold earned is the level's "base_gold" plus the gold collected this run,
                    // e.g. 100 + 20 = 120. This is the start value for PlayGoldAnim.
                    int baseGoldGain = LevelInfo.GetConfigValue<int>("base_gold");
                    int bonusGoldGain = PlayerProperties.GoldCache;
                    int goldGain = baseGoldGain + bonusGoldGain;
                    goldGained.text = goldGain.ToString();
                    Log.Trace("Set starting gold {0}.", goldGain);

                    StartCoroutine(PlayGoldAnim(goldAnimDelay));

                    Dbase levelConf = ConfigManager.I.GetConfig("GameLevels");
                    Dbase conf = levelConf.QueryDbase(LevelInfo.LevelIdx.ToString());
                    int baseAmount = conf.QueryInt("ad_gold_reward");
                    int adGold = Formula.CalculateAdGold(baseAmount, 0);
                    adGoldReward.text = string.Format("+{0}", adGold);

                    // When the level config hides records, both record panels are hidden and the
                    // break skips all record work below.
                    if (conf.QueryBoolean("hide_highscore"))
                    {
                        bigCoinParent.SetActive(false);
                        goldParent.SetActive(false);
                        
                        break;
                    }
                    

                    // The big-coin record is a string with '1' at each collected coin's position.
                    // This run's collected indexes are merged in, and any index that was not yet
                    // '1' makes it a new record. For example, "010" with indexes {0, 1} becomes
                    // "110" and sets newRecord. The merged string is used here only for the count
                    // shown.
                    List<int> coinIndexes = PlayerProperties.CoinIdxCache;
                    string bigCoins = PlayerProperties.GetBigCoinRecord();
                    char[] bigCoinsArray = bigCoins.ToCharArray();
                    bool newRecord = false;

                    foreach (int index in coinIndexes)
                    {
                        if (bigCoinsArray[index] == '1')
                            continue;

                        newRecord = true;
                        bigCoinsArray[index] = '1';
                    }

                    bigCoins = new string(bigCoinsArray);
                    bigCoinNew.SetActive(newRecord);

                    string lvlGoldHighscoreKey = SaveData.GOLD_HIGHSCORE_KEY(LevelInfo.LevelIdx);
                    int gold = ObscuredPrefs.GetInt(lvlGoldHighscoreKey);
                    // The marker needs this run's gold to be strictly above the stored level
                    // record. The higher value is shown over the level's "gold_count", e.g. stored
                    // 30, this run 34, out of 50 gives "34/50" with the marker.
                    bool goldIsHighscore = PlayerProperties.GoldHighscore > gold;
                    goldNew.SetActive(goldIsHighscore);

                    goldHighscore.text = string.Format("{0}/{1}", 
                        goldIsHighscore ? PlayerProperties.GoldHighscore : gold, 
                        LevelInfo.GetConfigValue<int>(LevelInfo.LevelIdx, "gold_count"));

                    // The number of '1' characters is the count of big coins ever collected on
                    // this level.
                    int numBigGoldsHighscore = 0;
                    foreach (char c in bigCoins)
                    {
                        if (c == '1')
                            ++numBigGoldsHighscore;
                    }

                    bigCoinHighscore.text = string.Format("{0}/{1}", 
                        numBigGoldsHighscore, 
                        LevelInfo.GetConfigValue<int>(LevelInfo.LevelIdx, "big_coin_count"));

                    break;
                // Paused shares its branch with any other mode. It shows only stored records, with
                // no values from the current run.
                case InGameCanvas.GameModes.Paused:
                default:
                    goldCount.SetActive(false);
                    watchAdButton.SetActive(false);
                    progressNew.SetActive(false);
                    goldNew.SetActive(false);
                    bigCoinNew.SetActive(false);
                    resumeButton.SetActive(true);
                    restartButton.SetActive(false);

                    levelConf = ConfigManager.I.GetConfig("GameLevels");
                    conf = levelConf.QueryDbase(LevelInfo.LevelIdx.ToString());

                    // Hidden the same way as in the won branch, but the branch carries on to its
                    // closing steps.
                    if (conf.QueryBoolean("hide_highscore"))
                    {
                        bigCoinParent.SetActive(false);
                        goldParent.SetActive(false);
                    }
                    else
                    {
                        goldParent.SetActive(true);
                        bigCoinParent.SetActive(true);

                        lvlGoldHighscoreKey = SaveData.GOLD_HIGHSCORE_KEY(LevelInfo.LevelIdx);
                        gold = ObscuredPrefs.GetInt(lvlGoldHighscoreKey);
                        goldHighscore.text = string.Format("{0}/{1}", 
                            gold,
                            LevelInfo.GetConfigValue<int>(LevelInfo.LevelIdx, "gold_count"));

                        // Uses the stored record as it stands, without this run's coins.
                        bigCoins = PlayerProperties.GetBigCoinRecord();
                        numBigGoldsHighscore = 0;
                        foreach (char c in bigCoins)
                        {
                            if (c == '1')
                                ++numBigGoldsHighscore;
                        }
                        bigCoinHighscore.text = string.Format("{0}/{1}",
                            numBigGoldsHighscore, 
                            LevelInfo.GetConfigValue<int>(LevelInfo.LevelIdx, "big_coin_count"));
                    }

                    goldNew.SetActive(false);
                    bigCoinNew.SetActive(false);
                    break;
            }
        }

        private void Start()
        {
            // "in_game_name" may be a literal string, shown as is with a warning, or an int locale
            // ID, formatted with the level index. Any other type leaves the label unchanged.
            object name = LevelInfo.GetConfigValue<object>("in_game_name");

            if (name is string)
            {
                Log.Warning("Game level {0} needs to have in game name replaced by locale code.", LevelInfo.LevelIdx);

                levelName.text = name as string;
            }

            if (name is int)
            {
                int id = (int)name;

                levelName.text = UITools.Format(id, LevelInfo.LevelIdx);
            }

            // The icon depends only on whether the income-multiplier key exists, not on its value.
            if (ObscuredPrefs.HasKey(SaveData.INCOME_MULTIPLIER))
                vipIcon.SetActive(true);
            else
                vipIcon.SetActive(false);
        }

    }
}
