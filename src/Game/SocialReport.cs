namespace TELVEREN.Game {

  using TELVEREN.Foundation;

  using GooglePlayGames;
  using GooglePlayGames.BasicApi;

  using UnityEngine;
  using UnityEngine.SocialPlatforms;

  /// <summary>
  /// Report progress to Google play.
  /// </summary>
  public class SocialReport {

    /// <summary>
    /// Gold achieve.
    /// </summary>
    public const string GOLD_ACHIEVE = "goldd";

    /// <summary>
    /// Big coin achieve.
    /// </summary>
    public const string BIG_COIN_ACHIEVE = "medall";

    /// <summary>
    /// Total certain value board.
    /// </summary>
    public const string TCP_BOARD = "tcpp";

    /// <summary>
    /// Total max progress board.
    /// </summary>
    public const string TMP_BOARD = "tmpp";

    /// <summary>
    /// Total gold progress board.
    /// </summary>
    public const string TGP_BOARD = "tgpp";

    /// <summary>
    /// Update an achievement.
    /// </summary>
    /// <param name="idx">Index.</param>
    /// <param name="type">Type.</param>
    /// <param name="progress">Progress.</param>
    public static void UpdateAchievement(int idx, string type, int progress) {
      // Every method in this class returns with only a trace when not signed in. Nothing is queued
      // for a later sign-in.
      if (!PlayGamesAPI.IsAuthenticated) {
        Log.Trace("Failed to update achievement, not signed in.");
        return;
      }
      Dbase ddb = ConfigManager.I.GetConfig(
        "GooglePlayAchievements");
      // The config key is built from index and type. For example, idx 2 with GOLD_ACHIEVE gives
      // "l2_goldd", which the config maps to the service's achievement id.
      string key = string.Format("l{0}_{1}", idx, type);
      string achievement = ddb.QueryString(key);
      // Please refer to:
      // https://github.com/playgameservices/play-games-plugin-unity
      try {
        // The result arrives later in the callback. The catch covers only exceptions thrown during
        // this call.
        Social.ReportProgress(achievement, progress, (bool success) => {
          Log.Trace("Update achievement success = {0}.", success);
        });
      } catch (System.Exception ex) {
        Log.Trace("Update achievement exception: {0}.", ex);
      }
    }

    /// <summary>
    /// Update the leaderboard.
    /// </summary>
    /// <param name="board">Board.</param>
    /// <param name="score">Score.</param>
    public static void UpdateLeaderboard(string board, int score) {
      if (!PlayGamesAPI.IsAuthenticated) {
        Log.Trace("Failed to update leaderboard, not signed in.");
        return;
      }
      try {
        // board is passed straight through as the leaderboard id. Achievement ids, by contrast,
        // are looked up in config.
        Social.ReportScore(score, board, (bool success) => {
          Log.Trace("Update leader board success = {0}.", success);
        });
      } catch (System.Exception ex) {
        Log.Trace("Update leader board exception: {0}.", ex);
      }
    }

    /// <summary>
    /// Show leaderboard UI.
    /// </summary>
    public static void ShowLeaderboardUI() {
      if (!PlayGamesAPI.IsAuthenticated) {
        Log.Trace("Failed to show leaderboard, not signed in.");
        return;
      }
      Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Show achievement UI.
    /// </summary>
    public static void ShowAchievementUI() {
      if (!PlayGamesAPI.IsAuthenticated) {
        Log.Trace("Failed to show achievement, not signed in.");
        return;
      }
      Social.ShowAchievementsUI();
    }
  }
}
