/*
 * Works out the gold for an ad: (baseGold + adWatchCount) times the rounded square root of the
 * income multiplier, plus four per stored big coin.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace TELVEREN.Game
{
    public class Formula
    {
        public static int CalculateAdGold(int baseGold, int adWatchCount)
        {
            int multiplier = SaveData.GetIncomeMultiplier();
            int bigCoin = ObscuredPrefs.GetInt("bigcoin");
            int amount = (baseGold + adWatchCount) * Mathf.RoundToInt(Mathf.Sqrt(multiplier)) + bigCoin*4;
            // For example, 12 × 3 + 20 = 56. Any total above 1250 returns 0.
            if (amount > 1250)
            {
                amount = 0;
            }
            return amount;
        }
    }
}
