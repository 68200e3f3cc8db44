/*
 * Shows "+N" for the gold the next shop ad pays. The base "gold_reward" from "AdConfig" and the
 * stored "ad_watch_count" go through Formula.CalculateAdGold. The label refreshes on every enable,
 * or when UpdateControl is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TELVEREN.Foundation;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{
    public class BallShopAdTemplate : MonoBehaviour
    {
        [SerializeField]
        private Text adGoldGain;

        public void UpdateControl()
        {
            int watchCount = ObscuredPrefs.GetInt("ad_watch_count");
            Dbase conf = ConfigManager.I.GetConfig("AdConfig");

            int baseGoldGain = conf.QueryInt("gold_reward");
            int bonusGold = Formula.CalculateAdGold(baseGoldGain, watchCount);
            adGoldGain.text = string.Format("+{0}", bonusGold);
        }

        private void OnEnable()
        {
            UpdateControl();
        }
    }
}
