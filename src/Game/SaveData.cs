namespace TELVEREN.Game {
  using TELVEREN.Foundation;
  using CodeStage.AntiCheat.ObscuredTypes;
  using UnityEngine;

  /// <summary>
  /// Save data.
  /// </summary>
  public class SaveData : MonoBehaviour {
    /// <summary>
    /// The ad watch count.
    /// </summary>
    public const string AD_WATCH_COUNT = "ad_watch_count";

    /// <summary>
    /// Locale key.
    /// </summary>
    public const string LOCALE_KEY = "locale";

    /// <summary>
    /// Last level select key.
    /// </summary>
    public const string LAST_LEVEL_SELECT_KEY = "last_level_select";

    /// <summary>
    /// Last level toggle key.
    /// </summary>
    public const string LAST_LEVEL_TOGGLE_KEY = "last_level_toggle";

    /// <summary>
    /// The scroll rect position key.
    /// </summary>
    public const string SCROLLRECT_POS_KEY = "scrollrect_pos";

    /// <summary>
    /// The name of sound effects enable key.
    /// </summary>
    public const string SOUND_EFFECT_KEY = "sound_effect";

    /// <summary>
    /// The name of BGM enable key.
    /// </summary>
    public const string BGM_KEY = "bgm";

    /// <summary>
    /// The gold key.
    /// </summary>
    public const string GOLD_KEY = "gold";

    /// <summary>
    /// The total bigcoin key.
    /// </summary>
    public const string TOTAL_BIGCOIN_KEY = "bigcoin";

    /// <summary>
    /// The current ball key.
    /// </summary>
    const string CURRENT_BALL_KEY = "current_ball";

    /// <summary>
    /// The last time save.
    /// </summary>
    float lastSaveTime;

    /// <summary>
    /// Gets or sets the interval.
    /// </summary>
    /// <value>The interval.</value>
    [SerializeField]
    float interval = 180.0f;

    /// <summary>
    /// The remove ad key.
    /// </summary>
    public static string REMOVE_AD_KEY = "remove_ad";

    /// <summary>
    /// The income multiplier.
    /// </summary>
    public static string INCOME_MULTIPLIER = "income_multiplier";

    /// <summary>
    /// The unlock levels key.
    /// </summary>
    public static string UNLOCK_LEVELS_KEY = "unlock_levels";

    /// <summary>
    /// The endless mode key.
    /// </summary>
    public static string ENDLESS_MODE_KEY = "endless_mode";

    /// <summary>
    /// Gets the level gold HS key.
    /// </summary>
    /// <returns>The level gold HS key.</returns>
    /// <param name="levelIdx">Level index.</param>
    public static string GOLD_HIGHSCORE_KEY(int levelIdx) {
      // Per-level keys put the index first: level 3 gives "3_gold_hs", "3_progress_hs" and
      // "3_bigcoin".
      return string.Format("{0}_gold_hs", levelIdx);
    }

    /// <summary>
    /// Gets the level progress HS key.
    /// </summary>
    /// <returns>The level progress HS key.</returns>
    /// <param name="levelIdx">Level index.</param>
    public static string PROGRESS_HIGHSCORE_KEY(int levelIdx) {
      return string.Format("{0}_progress_hs", levelIdx);
    }
    
    /// <summary>
    /// Gets the level bigcoin key.
    /// </summary>
    /// <returns>The level bigcoin key.</returns>
    /// <param name="levelIdx">Level index.</param>
    public static string LEVEL_BIGCOIN_KEY(int levelIdx) {
      return string.Format("{0}_bigcoin", levelIdx);
    }

    /// <summary>
    /// The ball key.
    /// </summary>
    /// <param name="ballID">Ball ID.</param>
    public static string BALL_KEY(string ballID) {
      // For example, ballID "red" gives "ball_red".
      return string.Format("ball_{0}", ballID);
    }

    /// <summary>
    /// Gets the income multiplier.
    /// </summary>
    /// <returns>The income multiplier.</returns>
    public static int GetIncomeMultiplier() {
      int value = ObscuredPrefs.GetInt(SaveData.INCOME_MULTIPLIER);
      // A multiplier that was never set reads as 0 and is returned as 1, so income is left
      // unchanged. A stored 0 also reads as 1.
      if (value == 0) {
        value = 1;
      }
      return value;
    }

    /// <summary>
    /// Gets the current ball ID.
    /// </summary>
    /// <returns>The current ball ID.</returns>
    public static string GetCurrentBallID() {
      // "default" is returned only when the key is absent. A stored value, even an empty string,
      // is returned as it is.
      string ballID = "default";
      string key = SaveData.CURRENT_BALL_KEY;
      if (ObscuredPrefs.HasKey(key)) {
        ballID = ObscuredPrefs.GetString(key);
      }
      return ballID;
    }

    /// <summary>
    /// Save Current ball ID.
    /// </summary>
    /// <param name="ballID">Ball ID.</param>
    public static void SetCurrentBallID(string ballID) {
      ObscuredPrefs.SetString(SaveData.CURRENT_BALL_KEY, ballID);
    }

    /// <summary>
    /// Save this instance's user data.
    /// </summary>
    public static void Save() {
      // Called on the timer, on focus loss and on quit.
      ObscuredPrefs.Save();
    }

    /// <summary>
    /// Start this script.
    /// </summary>
    void Start() {
      // The timer starts here, so the first periodic save comes interval seconds after Start (180
      // s by default).
      this.lastSaveTime = Time.time;
      // The event is static. This handler is removed in OnDestroy, so a destroyed instance is no
      // longer called.
      ObscuredPrefs.onAlterationDetected += this.ClearPrefs;
    }

    /// <summary>
    /// Update this script.
    /// </summary>
    void Update() {
      // Time.time is scaled game time. While timeScale is 0 it stops advancing and periodic saves
      // stop.
      if (Time.time - lastSaveTime < interval) {
        return;
      }
      Save();
      // The timer is reset only after a save, so periodic saves are at least interval seconds
      // apart.
      lastSaveTime = Time.time;
    }

    /// <summary>
    /// Raises the application focus event.
    /// </summary>
    /// <param name="focus">If set to <c>true</c> focus.</param>
    void OnApplicationFocus(bool focus) {
      // Only losing focus saves, for example when the app goes to the background. Regaining focus
      // does nothing.
      if (focus) {
        return;
      }
      Save();
    }

    /// <summary>
    /// Destroy this script.
    /// </summary>
    void OnDestroy() {
      ObscuredPrefs.onAlterationDetected -= this.ClearPrefs;
    }

    /// <summary>
    /// Raises the application quit event.
    /// </summary>
    void OnApplicationQuit() {
      Save();
    }

    /// <summary>
    /// When prefs file alteration detected.
    /// </summary>
    void ClearPrefs() {
      // Every ObscuredPrefs key is deleted, not only the altered one, so gold, unlocks, scores and
      // settings all reset.
      ObscuredPrefs.DeleteAll();
    }
  }
}
