/*
 * Reads a minimum and maximum count from the "AdConfig" config at start and registers
 * ShowInterstitialAd under EVENT_KEY with CounterEventSystem, which calls it back later.
 */
namespace TELVEREN.Game {
  using TELVEREN.Foundation;
  using UnityEngine;
  using UnityEngine.Advertisements;

  /// <summary>
  /// Interstitial ad.
  /// </summary>
  public class InterstitialAd : MonoBehaviour {
    /// <summary>
    /// Counter event key.
    /// </summary>
    public const string EVENT_KEY = "interstitial_ad";

    /// <summary>
    /// Start this script.
    /// </summary>
    void Start() {
      Dbase ddb = ConfigManager.I.GetConfig("AdConfig");
      int minRequireCount = ddb.QueryInt("min_count");
      int maxRequireCount = ddb.QueryInt("max_count");
      CounterEventSystem.RegisterEvent(
        InterstitialAd.EVENT_KEY, minRequireCount,
        maxRequireCount, this.ShowInterstitialAd);
    }

    /// <summary>
    /// Show ad.
    /// </summary>
    void ShowInterstitialAd() {
      // If no ad is ready, this call skips that trigger and does not retry.
      if (AdvertisementCommon.IsAdvertisementReady() == false) {
        return;
      }
      Log.Trace("Show interestitial ad.");
      Advertisement.Show("video");
    }
  }
}
