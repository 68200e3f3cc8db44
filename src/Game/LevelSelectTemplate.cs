/*
 * Shows one level entry in the level-select list and enters that level. SetLevelIndex must run
 * first. It stores the index, fills the name, gold, progress and big-coin records from saved data
 * and the GameLevels config, and shows the lock overlay when the player's big coins are below the
 * level's unlock_count. StartLevel applies the same rule before loading the World_ scene for the
 * index. Both let any level through once the unlock-levels key is saved.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TELVEREN.Game
{
    public class LevelSelectTemplate : MonoBehaviour
    {
        [SerializeField]
        private Slider progressSlider;

        [SerializeField]
        private Text levelName;

        [SerializeField]
        private Text goldHighscore;

        [SerializeField]
        private Text medalHighscore;

        [SerializeField]
        private Text progressHighscore;

        [SerializeField]
        private Text medalUnlockCount;

        [SerializeField]
        private GameObject locked;

        /// <summary>
        /// Key into the GameLevels config and the save keys, and also the number in the loaded
        /// scene name.
        /// </summary>
        private int levelIndex;

        public void StartLevel()
        {
            if (ObscuredPrefs.HasKey(SaveData.UNLOCK_LEVELS_KEY))
            {
                Log.Trace("User has purchased unlock levels.");
                EnterLevel();
                return;
            }

            Dbase config = ConfigManager.I.GetConfig("GameLevels");
            Dbase facingConfig = config.QueryDbase(levelIndex.ToString());

            int medalCost = facingConfig.QueryInt("unlock_count");

            // The coin count is only compared, never reduced here: 5 big coins open a level whose
            // unlock_count is 5.
            int bigcoin = ObscuredPrefs.GetInt("bigcoin");

            if (bigcoin < medalCost)
            {
                Log.Trace("Insufficient big coin to unlock level, need {0}, has {1}.", medalCost, bigcoin);
                return;
            }

            EnterLevel();
        }

        public void SetLevelIndex(int levelIdx)
        {
            levelIndex = levelIdx;

            Dbase config = ConfigManager.I.GetConfig("GameLevels");
            Dbase facingConfig = config.QueryDbase(levelIndex.ToString());
            
      

            // name may be a literal string or an int locale code; an int is formatted together
            // with the level index.
            object nameCode = LevelInfo.GetConfigValue<object>(levelIndex, "name");

            if(nameCode is string)
            {
                Log.Warning("Game level {0} needs to have name replaced by locale code.", levelIndex);
                levelName.text = nameCode as string;
            }

            if(nameCode is int)
            {
                int code = (int)nameCode;
                levelName.text = UITools.Format(code, levelIndex);
            }



            string key = SaveData.GOLD_HIGHSCORE_KEY(levelIndex);

            int highscore = ObscuredPrefs.GetInt(key);

            int total = LevelInfo.GetConfigValue<int>(levelIndex, "gold_count");
            goldHighscore.text = string.Format("{0}/{1}", highscore, total);

            // Levels without gold hide the whole gold row by deactivating the text's parent.
            if(total == 0)
            {
                goldHighscore.transform.parent.gameObject.SetActive(false);
            }

            key = SaveData.PROGRESS_HIGHSCORE_KEY(levelIndex);

            highscore = ObscuredPrefs.GetInt(key);
            // Progress is read as a percentage, so 75 shows as "75%" and sets the slider to 0.75
            // of its range.
            progressHighscore.text = string.Format("{0:0}%", highscore);

            progressSlider.normalizedValue = highscore / 100.0f;

            total = LevelInfo.GetConfigValue<int>(levelIndex, "big_coin_count");

            if(total == 0)
            {
                medalHighscore.transform.parent.gameObject.SetActive(false);
            }

            // Every '1' in the record counts as one collected big coin, so "101" gives 2.
            string record = PlayerProperties.GetBigCoinRecord(levelIndex);

            highscore = 0;

            foreach (char c in record)
            {
                if (c == '1')
                {
                    highscore++;
                }
            }

            medalHighscore.text = string.Format("{0}/{1}", highscore, total);


            // Once unlock-levels is bought, the lock is hidden and the cost label is left as it
            // was.
            if (ObscuredPrefs.HasKey(SaveData.UNLOCK_LEVELS_KEY))
            {
                locked.SetActive(false);
                return;
            }


            int medalCost = facingConfig.QueryInt("unlock_count");
            
            int bigcoin = ObscuredPrefs.GetInt("bigcoin");

            if (bigcoin < medalCost)
            {
                locked.SetActive(true);
                medalUnlockCount.text = string.Format("{0}", medalCost);
            }
            else
            {
                locked.SetActive(false);
            }
        }

        /// <summary>
        /// Scene names must follow World_&lt;index&gt;, so level 3 loads World_3.
        /// </summary>
        private void EnterLevel()
        {
            SceneManager.LoadScene(string.Format("World_{0}", levelIndex));
        }
    }
}
