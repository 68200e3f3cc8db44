namespace TELVEREN.Game {

  using TELVEREN.Foundation;
  using CodeStage.AntiCheat.ObscuredTypes;
  using UnityEngine;

  /// <summary>
  /// Locale loader.
  /// </summary>
  public class LocaleLoader : MonoBehaviour {
    /// <summary>
    /// English Locale.
    /// </summary>
    public const string ENGLISH = "English";

    /// <summary>
    /// Simplified Chinese.
    /// </summary>
    public const string CN_SIMPLIFIED = "ChineseSimplified";

    /// <summary>
    /// Traditional Chinese.
    /// </summary>
    public const string CN_TRADITIONAL = "ChineseTraditional";

    /// <summary>
    /// Chinese, cover all.
    /// </summary>
    public const string CHINESE = "Chinese";

    /// <summary>
    /// Gets or sets the current locale.
    /// </summary>
    public static string CurrentLocale { get; private set; }

    /// <summary>
    /// Load a specified locale.
    /// </summary>
    /// <param name="locale">Locale.</param>
    public static void LoadLocale(string locale) {
      // The locale name must match a TextAsset under a Resources/Locale folder, for example
      // "English" loads Locale/English.
      TextAsset ta = Resources.Load(
        string.Format("Locale/{0}", locale), typeof(TextAsset))
        as TextAsset;
      Log.Assert(ta != null);
      Log.Trace("Loaded locale file for {0}.", locale);
      LocaleLoader.CurrentLocale = locale;
      // The asset name passed here is the file name without its extension.
      Locale.Load(ta.name, ta.text);
    }

    /// <summary>
    /// Gets the current locale.
    /// </summary>
    /// <returns>The current locale.</returns>
    static string GetCurrentLocale() {
      // Any system language other than the three Chinese values falls back to English. Plain
      // "Chinese" maps to simplified, and simplified or traditional pass through unchanged, so the
      // result is always one of three locale names.
      string locale = ENGLISH;
      var lang = Application.systemLanguage.ToString();
      Log.Trace("Detecting system locale {0}.", lang);
      if (lang == LocaleLoader.CHINESE) {
        locale = LocaleLoader.CN_SIMPLIFIED;
      }
      if (lang == LocaleLoader.CN_SIMPLIFIED
        || lang == LocaleLoader.CN_TRADITIONAL) {
        locale = lang;
      }
      return locale;
    }

    /// <summary>
    /// Start this script.
    /// </summary>
    void Start() {
      string locale = ObscuredPrefs.GetString(SaveData.LOCALE_KEY);
      LocaleLoader.LoadLocale(locale == "" ? LocaleLoader.GetCurrentLocale() : locale);
    }
  }
}
