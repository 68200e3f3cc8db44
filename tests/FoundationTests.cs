// Job 1: the Foundation library (Dbase over JSON, ConfigManager, Locale, AntiCheat, Log, Utils,
// QuadraticUtils).
using System;
using System.Collections.Generic;
using TELVEREN.Foundation;
using Xunit;

// Engine state is global, so every test runs in one collection, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Covers each reader: "s" holds JSON-escaped quotes that should read back as hi "you", "a"
        /// mixes types with a null, and "big" is past int.MaxValue.
        /// </summary>
        const string Json = "{ \"i\": 3, \"f\": 1.5, \"b\": true, \"s\": \"hi \\\"you\\\"\", \"d\": { \"n\": 2 },"
            + " \"a\": [1, \"x\", null], \"e\": \"Warning\", \"big\": 5000000000 }";

        /// <summary>
        /// Every call stores under the one name FoundationTests, so each load replaces the config
        /// that the previous call left there.
        /// </summary>
        static Dbase Load(string content)
        {
            return ConfigManager.I.LoadConfig("FoundationTests", content);
        }

        [Fact]
        public void DbaseQueriesTypedValuesOfJson()
        {
            Dbase db = Load(Json);
            Assert.Equal(3, db.QueryInt("i"));
            Assert.Equal(1.5f, db.QueryFloat("f"));
            Assert.Equal(1.5, db.QueryDouble("f"));
            Assert.True(db.QueryBoolean("b"));
            Assert.Equal("hi \"you\"", db.QueryString("s"));
            Assert.Equal(2, db.QueryDbase("d").QueryInt("n"));
            Assert.Equal(new object[] { 1, "x", null }, db.QueryArray("a"));
            Assert.Equal(Log.LogType.Warning, db.QueryEnum<Log.LogType>("e"));
            // 5000000000 does not fit an int, so the raw value is expected as a long, while "i"
            // reads as an int.
            Assert.Equal(5000000000L, db["big"]);
            // A float is never narrowed: reading 1.5 as an int must throw InvalidCastException.
            Assert.Throws<InvalidCastException>(() => db.QueryInt("f"));
        }

        [Fact]
        public void DbaseMissingKeysReadAsDefaults()
        {
            Dbase db = Load(Json);
            // A missing key reads as the type's default (0, false or null) rather than throwing.
            Assert.Equal(0, db.QueryInt("none"));
            Assert.Equal(0f, db.QueryFloat("none"));
            Assert.False(db.QueryBoolean("none"));
            Assert.Null(db.QueryString("none"));
            Assert.Null(db.QueryDbase("none"));
            Assert.Null(db.QueryArray("none"));
            Assert.Null(db["none"]);
        }

        [Fact]
        public void DbaseToStringIsJsonThatReadsBackTheSame()
        {
            Dbase db = Load(Json);
            // The first output need not match the input text, but reading it and writing it out
            // again must give the same text, so the format is stable after one pass.
            string text = db.ToString();
            Dbase again = Load(text);
            Assert.Equal(text, again.ToString());
            Assert.Equal(1.5f, again.QueryFloat("f"));
            Assert.Equal("hi \"you\"", again.QueryString("s"));
            Assert.Equal(2, again.QueryDbase("d").QueryInt("n"));
            Assert.Equal(new object[] { 1, "x", null }, again.QueryArray("a"));
        }

        [Fact]
        public void ConfigManagerDropsCommentsReplacesAndUnloads()
        {
            // A # comment is cut through its newline while the space before it stays: "{ # note\n"
            // becomes "{ ". On a last line with no newline, the space before # is kept too.
            Assert.Equal("{ \"a\": 1 }", ConfigManager.RemoveCommentInJson("{ # note\n\"a\": 1 }"));
            Assert.Equal("{} ", ConfigManager.RemoveCommentInJson("{} # last line"));
            Assert.Equal(1, Load("{ \"a\": 1 # one\n }").QueryInt("a"));

            Load("{ \"a\": 2 }");
            Assert.Equal(2, ConfigManager.I.GetConfig("FoundationTests").QueryInt("a"));

            // Loading null content returns null and also drops the config already stored under
            // that name.
            Assert.Null(Load(null));
            Assert.Null(ConfigManager.I.GetConfig("FoundationTests"));
        }

        [Fact]
        public void LocaleTextAndFormat()
        {
            // The input mixes CRLF and LF endings, a comment line, a blank line and a trailing
            // comment; all of these must be stripped, leaving only keys 1 and 2.
            Locale.Load("test", "# header\r\n1 Hello world\n\n2 Level {0} # note\n");
            Assert.Equal("Hello world", Locale.Text(1));
            Assert.Equal("Level 3", Locale.Format(2, 3));
            // An unknown key throws rather than returning empty text.
            Assert.Contains("not defined", Assert.Throws<Exception>(() => Locale.Text(9)).Message);
        }

        [Fact]
        public void LocaleRejectsBadAndDuplicatedKeys()
        {
            Assert.Contains("Line 2 of locale file test has bad key: x.",
                Assert.Throws<Exception>(() => Locale.Load("test", "1 a\nx b")).Message);
            Assert.Contains("Line 3 of locale file test has duplicated key: 1.",
                Assert.Throws<Exception>(() => Locale.Load("test", "1 a\n2 b\n1 c")).Message);
        }

        [Fact]
        public void AntiCheatCookieVerifies()
        {
            string doc = AntiCheat.CreateIntegrityCookie("{ \"gold\": 5 }");
            Assert.Equal(AntiCheat.VerifyResult.PASSED, AntiCheat.VerifyIntegrityCookie(doc));
            // Swapping spaces for tabs still passes, so whitespace does not count toward the
            // check.
            Assert.Equal(AntiCheat.VerifyResult.PASSED, AntiCheat.VerifyIntegrityCookie(doc.Replace(" ", "\t")));
            // Creating a cookie for a document that already has one gives the document back
            // unchanged.
            Assert.Equal(doc, AntiCheat.CreateIntegrityCookie(doc));
            // Changing 5 to 9 breaks the check, while a document that never got a cookie reads as
            // MISSED rather than FAILED.
            Assert.Equal(AntiCheat.VerifyResult.FAILED, AntiCheat.VerifyIntegrityCookie(doc.Replace("5", "9")));
            Assert.Equal(AntiCheat.VerifyResult.MISSED, AntiCheat.VerifyIntegrityCookie("{ \"gold\": 5 }"));
        }

        [Fact]
        public void AntiCheatScramblingRoundTrips()
        {
            string text = "{ \"gold\": 5 }\n";
            string scrambled = AntiCheat.EncryptDocument(text);
            // Only the leading line of the scrambled text is pinned. An appended line makes
            // decryption return null instead of throwing.
            Assert.StartsWith("32\n", scrambled);
            Assert.Equal(text, AntiCheat.DecryptDocument(scrambled));
            Assert.Null(AntiCheat.DecryptDocument(scrambled + "bad\n"));
        }

        [Fact]
        public void LogDispatchesToOnLog()
        {
            var got = new List<string>();
            Action<Log.LogType, string> handler = (type, message) => got.Add(type + ": " + message);
            // OnLog is static, so the handler is removed in finally to keep it from collecting
            // messages from later tests.
            Log.OnLog += handler;
            try
            {
                Log.Trace("a {0}", 1);
                Log.Warning("w");
                Log.Error("e");
                // A passing assert logs nothing, and a failing one without a message falls back to
                // a fixed text.
                Log.Assert(true, "never");
                Log.Assert(false);
                Log.Assert(false, "x {0}", 2);
            }
            finally
            {
                Log.OnLog -= handler;
            }
            Assert.Equal(new[] { "Trace: a 1", "Warning: w", "Error: e", "Assert: Assert Fail.", "Assert: x 2" }, got);
        }

        [Fact]
        public void UtilsPicksByWeight()
        {
            // Weights 1, 0, 1, 2 sum to 4, so the running totals 1, 1, 2, 4 scale to millionths as
            // 250000, 250000, 500000, 1000000. The zero weight gets an empty band equal to the one
            // before it.
            int[] percentiles = Utils.ConvertWeightToPercentile(new object[] { 1, 0, 1, 2 });
            Assert.Equal(new[] { 250000, 250000, 500000, 1000000 }, percentiles);
            Assert.Equal(new[] { 500000, 1000000 }, Utils.ConvertWeightToPercentile(new object[] { 5000, 5000 }));
            var picked = new HashSet<int>();
            // Over 2000 draws, index 1, with its empty band, must never come up, while the other
            // three all should.
            for (int i = 0; i < 2000; i++) picked.Add(Utils.SelectRandomIdxFromPercentile(percentiles));
            Assert.Equal(new[] { 0, 2, 3 }, new SortedSet<int>(picked));
        }

        [Fact]
        public void UtilsProcZeroNeverHundredAlways()
        {
            // A thousand rounds make a random miss at either edge likely to show.
            for (int i = 0; i < 1000; i++)
            {
                Assert.False(Utils.Proc(0));
                Assert.True(Utils.Proc(100));
                Assert.True(Utils.Proc(1.0));
            }
        }

        [Fact]
        public void QuadraticUtilsFindsRoots()
        {
            float x1, x2;
            // x^2 - 3x + 2 factors as (x - 1)(x - 2), and the larger root is expected in x1.
            QuadraticUtils.Formula(1, -3, 2, out x1, out x2);
            Assert.Equal(2f, x1);
            Assert.Equal(1f, x2);
            Assert.Equal(0f, QuadraticUtils.CalcY(1, -3, 2, x1));
            // At x = 4: 16 - 12 + 2 = 6.
            Assert.Equal(6f, QuadraticUtils.CalcY(1, -3, 2, 4));
        }
    }
}
