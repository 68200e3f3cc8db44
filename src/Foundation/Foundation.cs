/*
 * Provides separate static helpers. AntiCheat stamps a document with a whitespace-insensitive
 * checksum header and, apart from that, encodes each character as a numeric line that
 * DecryptDocument reverses. ConfigManager keeps comment-stripped JSON configs by name in one
 * shared instance. Locale's static string table must be filled by Load before Text or Format can
 * read it. Utils random helpers share one Random, and ConvertWeightToPercentile output feeds
 * SelectRandomIdxFromPercentile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;


namespace TELVEREN.Foundation {
public class AntiCheat {

    private static string IntegrityCookieName = "\"integrity_cookie\"";

    /// <summary>
    /// Skipping whitespace means that reformatting spaces, tabs and newlines leaves the result
    /// unchanged.
    /// </summary>
    private static int CalcIntegrityCookieOfString(string text) {
        int sgn = 20151208;
        foreach (char c in text) {
            if (!Char.IsWhiteSpace(c)) sgn = (sgn ^ 19801126) + c;
        }
        return sgn;
    }

    public static string CreateIntegrityCookie(string document) {
        string name = AntiCheat.IntegrityCookieName;
        int nameLength = name.Length;
        // Stamping an already stamped document replaces its first line instead of nesting headers;
        // with no newline, IndexOf gives -1 and all the text is kept.
        if (nameLength < document.Length && document.Substring(0, nameLength) == name) {
            int pos = document.IndexOf('\n');
            document = document.Substring(pos + 1);
        }
        return String.Format("{0}:{1}\n{2}", name, CalcIntegrityCookieOfString(document), document);
    }

    public enum VerifyResult { PASSED, FAILED, MISSED }

    /// <summary>
    /// MISSED means an absent or malformed header, including an unparsable number; FAILED means a
    /// readable number that disagrees with the body's checksum.
    /// </summary>
    public static VerifyResult VerifyIntegrityCookie(string documentWithIntegrityCookie) {
        string name = AntiCheat.IntegrityCookieName;
        int nameLength = name.Length;

        if (nameLength < documentWithIntegrityCookie.Length
            && documentWithIntegrityCookie.Substring(0, nameLength) != name) {
            return VerifyResult.MISSED;
        }

        int pos = documentWithIntegrityCookie.IndexOf('\n');
        if (pos == -1) return VerifyResult.MISSED;
        string documentExceptLine0 = documentWithIntegrityCookie.Substring(pos + 1);
        int integrityCookie = CalcIntegrityCookieOfString(documentExceptLine0);

        string line0 = documentWithIntegrityCookie.Substring(0, pos);
        pos = line0.IndexOf(':');
        if (pos == -1) return VerifyResult.MISSED;
        string integrityCookieCipher = line0.Substring(pos + 1);
        int storedIntegrityCookie = 0;
        if (!Int32.TryParse(integrityCookieCipher, out storedIntegrityCookie)) return VerifyResult.MISSED;

        return storedIntegrityCookie == integrityCookie ? VerifyResult.PASSED : VerifyResult.FAILED;
    }

    /// <summary>
    /// Each character becomes one decimal line: XOR with the low byte of a key that starts at 100
    /// and rises per character, plus one; 'A' (65) first gives 65 ^ 100 + 1 = 38.
    /// </summary>
    public static string EncryptDocument(string document) {
        StringBuilder stb = new StringBuilder();
        int key = 100;
        foreach (char c in document) {
            stb.AppendFormat("{0}\n", ((c ^ (key & 0xFF)) + 1));
            key++;
        }
        return stb.ToString();
    }

    /// <summary>
    /// Blank lines don't advance the key, which keeps it aligned with one line per character; 38 as
    /// the first line gives (38 - 1) ^ 100 = 65, 'A'. A non-numeric line or a negative result
    /// returns null.
    /// </summary>
    public static string DecryptDocument(string document) {
        string[] parts = document.Split('\n');
        StringBuilder stb = new StringBuilder();
        int key = 100;
        foreach (string part in parts) {
            string line = part.Trim();
            if (String.IsNullOrEmpty(line)) continue;
            int c = 0;
            if (!int.TryParse(line, out c)) return null;
            c = (c - 1) ^ (key & 0xFF);
            key++;
            if (c < 0) return null;
            stb.Append((char) c);
        }
        return stb.ToString();
    }
}

public class ConfigManager {
    private Dictionary<string, Dbase> configs;

    private ConfigManager() {
        this.configs = new Dictionary<string, Dbase>();
    }

    private static ConfigManager instance = new ConfigManager();
    public static ConfigManager I { get { return ConfigManager.instance; } }

    /// <summary>
    /// Cuts from each "# " through the end of its line, or to the end of the text when no newline
    /// follows; "# " inside a JSON string is cut too. "x # note\ny" becomes "x y".
    /// </summary>
    public static string RemoveCommentInJson(string content) {
        StringBuilder stb = new StringBuilder();
        int i = 0;
        while (true) {
            int pos = content.IndexOf("# ", i);
            if (pos < 0) {
                stb.Append(content, i, content.Length - i);
                break;
            }
            stb.Append(content, i, pos - i);
            i = content.IndexOf('\n', pos) + 1;
            if (i <= 0) break;
        }
        return stb.ToString();
    }

    /// <summary>
    /// Null content unloads the name; otherwise the result replaces any earlier entry, and a
    /// JsonReader exception leaves the old one in place.
    /// </summary>
    public Dbase LoadConfig(string name, string content) {
        if (content == null) {
            if (this.configs.ContainsKey(name)) this.configs.Remove(name);
            return null;
        } else {
            this.configs[name] = JsonReader.Deserialize<Dbase>(RemoveCommentInJson(content));
            return this.configs[name];
        }
    }

    public Dbase GetConfig(string name) {
        if (!this.configs.ContainsKey(name)) return null;
        return this.configs[name];
    }
}

public class Locale {
    private static Dictionary<int, string> pool;

    /// <summary>
    /// Each call starts a fresh table, dropping earlier keys even if parsing fails partway. "12
    /// Hello {0}  # greeting" gives key 12 and value "Hello {0}".
    /// </summary>
    public static void Load(string fileName, string text = null) {
        pool = new Dictionary<int, string>();
        if (text == null) {
            text = System.IO.File.ReadAllText(fileName);
        }
        string[] lines = text.Split('\n');
        int lineCnt = 0;
        foreach (string line0 in lines) {
            ++lineCnt;
            // Remove '\r' for Windows env.
            string line = line0.Replace('\r', ' ').Trim();
            if (line.Length == 0 || line[0] == '#') continue;
            int pos = line.IndexOf("# ");
            if (pos != -1) line = line.Substring(0, pos).Trim();
            // split key.
            int i = 0;
            while (i < line.Length && !char.IsWhiteSpace(line[i])) ++i;
            string key0 = line.Substring(0, i);
            // skip blank space.
            while (i < line.Length && char.IsWhiteSpace(line[i])) ++i;
            string val = line.Substring(i);

            int key = 0;
            if (!int.TryParse(key0, out key)) {
                throw new Exception(string.Format("Line {0} of locale file {1} has bad key: {2}.",
                        lineCnt, fileName, key0));
            }

            if (pool.ContainsKey(key)) {
                throw new Exception(string.Format("Line {0} of locale file {1} has duplicated key: {2}.",
                        lineCnt, fileName, key0));
            }
            pool.Add(key, val);
        }
    }

    public static string Text(int key) {
        string val;
        if (!pool.TryGetValue(key, out val)) {
            throw new Exception(string.Format("Locale string {0} is not defined.", key));
        }
        return val;
    }

    /// <summary>
    /// The stored text is the format string, so its placeholders must fit args or string.Format
    /// throws.
    /// </summary>
    public static string Format(int key, params object[] args) {
        string val = Text(key);
        return string.Format(val, args);
    }
}

public static class Log {

    private const string DEFAULT_ASSERT_FAIL_MESSAGE = "Assert Fail.";

    /// <summary>
    /// Without a handler, messages are formatted and then dropped.
    /// </summary>
    public static Action<Log.LogType, string> OnLog;

    /// <summary>
    /// Numbering starts at 291, so Warning, Error and Assert are 292, 293 and 294.
    /// </summary>
    public enum LogType {
        Trace = 291,
        Warning,
        Error, 
        Assert,
    }

    public static void Trace(string fmt, params object[] args) {
        string s = string.Format(fmt, args);
        if (OnLog != null) {
            OnLog(Log.LogType.Trace, s);
        }
    }

    public static void Warning(string fmt, params object[] args) {
        string s = string.Format(fmt, args);
        if (OnLog != null) {
            OnLog(Log.LogType.Warning, s);
        }
        
    }

    public static void Error(string fmt, params object[] args) {
        string s = string.Format(fmt, args);
        if (OnLog != null) {
            OnLog(Log.LogType.Error, s);
        }
        
    }

    public static void Assert(bool condition, string fmt = null, params object[] args) {

        if (condition) return;

        string s = fmt == null ? DEFAULT_ASSERT_FAIL_MESSAGE : string.Format(fmt, args);
        if (OnLog != null) {
            OnLog(Log.LogType.Assert,s);
        }
        
	}
}

public class QuadraticUtils
{
    public QuadraticUtils ()
    {
    }

    public static float CalcY (float a, float b, float c, float x)
    {
        return (float) ((a * Math.Pow (x, 2)) + (b * x) + c);
    }

    /// <summary>
    /// For a=1, b=-3, c=2 the discriminant is 9 - 8 = 1, so x1 = (3 + 1) / 2 = 2 and x2 = 1; a
    /// negative discriminant makes Math.Sqrt return NaN for both.
    /// </summary>
    public static void Formula (float a, float b, float c, out float x1, out float x2)
    {
        double sqrt = Math.Sqrt ((Math.Pow (b, 2) - (4 * a * c)));
        x1 = (float) (-b + sqrt) / (2 * a);
        x2 = (float) (-b - sqrt) / (2 * a);
    }
}


public static class Utils {

    private static Random rnd = new Random();

    public static int ToUnixTime() {
        return ToUnixTime(DateTime.Now);
    }

    /// <summary>
    /// Local and UTC inputs for one instant give the same count; Convert.ToInt32 rounds to the
    /// nearest second.
    /// </summary>
    public static int ToUnixTime(DateTime dateTime) {
        DateTime unixTime = new DateTime(1970,1, 1, 0, 0, 0, DateTimeKind.Utc);
        return Convert.ToInt32((dateTime.ToUniversalTime() - unixTime).TotalSeconds);
    }

    public static DateTime FromUnixTime(int unixTime) {
        DateTime rawTime = new DateTime(1970, 1, 1,0,0,0,DateTimeKind.Utc);
        return rawTime.AddSeconds(unixTime).ToLocalTime();
    }

    public static bool Proc(double chance) {
        return Proc((int)(chance * 100));
    }

    public static bool Proc(float chance) {
        return Proc((int) (chance * 100));
    }

    /// <summary>
    /// The float and double overloads truncate to whole percent first. Range(100) is 0..99, so this
    /// passes with chance percent probability; 0 or less never does.
    /// </summary>
    public static bool Proc(int chance) {
        return chance > Range(100);
    }

    public static int Range(int max) {
        return rnd.Next(max);
    }

    public static int Range(int min, int max) {
        return rnd.Next(min, max);
    }

    /// <summary>
    /// In-place Fisher-Yates: each pass swaps slot n with a random slot from 0 to n.
    /// </summary>
    public static void Shuffle<T>(T[] list)  
    {  
        int n = list.Length;  
        while (n > 1) {  
            n--;
            int k = rnd.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    private const int MAX_PERCENTILE = 1000000;
    /// <summary>
    /// Elements must be boxed ints. {1, 1, 1}: sum 3 gives 333333, 666666, 999999, and the last is
    /// forced to 1000000 so truncation loss lands in the final bucket. A zero total divides by
    /// zero.
    /// </summary>
    public static int[] ConvertWeightToPercentile(Object[] weights) {
        int weightSum = 0;
        foreach (int weight in weights) {
            weightSum += weight;
        }

        int current = 0;
        int[] percentiles = new int[weights.Length];
        for (int i = 0; i < weights.Length; ++i) {
            // The long cast keeps weight * 1000000 from overflowing int before the division.
            current += (int)(((long)(int)weights[i] * MAX_PERCENTILE) / weightSum);
            percentiles[i] = current;
        }
        percentiles[percentiles.Length - 1] = MAX_PERCENTILE;
        return percentiles;
    }

    /// <summary>
    /// Returns the first index whose threshold exceeds a roll in 0..999999; with 333333, 666666,
    /// 1000000, a roll of 500000 gives 1. A zero weight before the last is never chosen.
    /// </summary>
    public static int SelectRandomIdxFromPercentile(int[] percentile) {
        int roll = rnd.Next(0, MAX_PERCENTILE);
        for (int i = 0; i < percentile.Length; ++i) {
            if (roll < percentile[i]) {
                return i;
            }
        }
        throw new Exception("Failed to randomly select.");
    }
}

} // namespace
