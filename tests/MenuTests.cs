// Jobs 2-8 and 13: start-up, main menu, level select, ball shop, ball select, product shop, settings
// and social, played through the MainMenu scene; then the player records they rest on.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own Play inside a using block, drives the MainMenu scene with text
    /// commands, and then checks shown objects, printed log lines and ObscuredPrefs values.
    /// </summary>
    public class MenuTests
    {
        // Starts at the main menu; with data, a restart that reads the saves from disk.
        static Play Launch(string data = null, params string[] args)
        {
            // The extra run of 0.1 s lets the menu finish its first frames, so every caller's
            // assertions see a started menu rather than one still loading.
            return (data == null ? new Play(args) : Play.Restart(data, args)).Do("run 0.1");
        }

        /// <summary>
        /// Tests use this to tell which logo, group background or ball picture is on screen.
        /// </summary>
        static string Sprite(string path)
        {
            return Host.Find(path).GetComponent<Image>().sprite.name;
        }

        /// <summary>
        /// Reads a Toggle's state, which the tests use for the page indicators and for the selected
        /// entry in the ball grid.
        /// </summary>
        static bool IsOn(string path)
        {
            return Host.Find(path).GetComponent<Toggle>().isOn;
        }

        [Fact]
        public void StartUpLoadsDataLogsAndKeepsSavesUnlessTampered()
        {
            // Both values outlive the first Play, so the later launches can reuse its save
            // directory and the test can edit the file between them.
            string data, file;
            using (Play play = Launch())
            {
                Assert.Equal("Play", play.Text("Play/Label"));
                Assert.True(play.Printed("Loaded locale file for English."));
                // Saves are written on focus loss, every 180 s and on quit.
                file = Path.Combine(play.Data, "PlayerPrefs.json");
                // The locale and the gold are changed first so that each of the writes checked
                // below has new data to store.
                play.Do("click Settings", "click AddGold", "click English");
                // Only the launch's 0.1 s has passed and focus has not been lost, so nothing has
                // been written yet.
                Assert.False(File.Exists(file));
                play.Do("focus off");
                string saved = File.ReadAllText(file);
                // The launch's 0.1 s plus 179 s gives 179.1 s, still under the 180 s interval, so
                // the unsaved gold from this click leaves the file as it was.
                play.Do("click AddGold", "run 179");
                Assert.Equal(saved, File.ReadAllText(file));
                play.Do("run 2");
                // The assignment inside the assertion moves saved to the timed write, so the quit
                // check that follows compares against that write and not the focus-loss one.
                Assert.NotEqual(saved, saved = File.ReadAllText(file));
                play.Do("click AddGold", "quit");
                Assert.NotEqual(saved, File.ReadAllText(file));
                // The quit has flushed every save, so this directory is what the next two launches
                // read.
                data = play.Data;
            }
            using (Play play = Launch(data))
            {
                play.Do("click BallShop", "run 0.1");
                // AddGold was clicked three times at 10000 gold and 50 big coins each, which gives
                // 30000 and 150.
                Assert.Equal("30000", play.Text("GoldCount"));
                Assert.Equal("150", play.Text("BallShopWindow/BigCoinCount"));
            }
            // The check value covers the key, so a value copied onto another key is caught: every save goes,
            // also when the altered entry is the locale, the first one read.
            JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
            // The whole entry is copied, check value included, so only the check's cover of the
            // key can reveal the swap.
            prefs["locale"] = prefs["bigcoin"].DeepClone();
            File.WriteAllText(file, prefs.ToJsonString());
            using (Play play = Launch(data))
            {
                play.Do("click BallShop", "run 0.1");
                // Gold back at zero and the missing big-coin key show that every save was dropped,
                // not only the altered locale entry.
                Assert.Equal("0", play.Text("GoldCount"));
                Assert.False(ObscuredPrefs.HasKey("bigcoin"));
            }
        }

        [Fact]
        public void MainMenuShowsVersionAndOpensLinksModesAndSocialUIs()
        {
            // The first show, right after the start, has the scripts' texts.
            using (Play play = new Play().Do("show"))
            {
                // Printed lines carry the object's path and its text, so this shows that the
                // version and the label are set before the first show.
                Assert.True(play.Printed("Canvas_Phone/MainMenuWindow/Version: v1.0.3") && play.Printed("MainMenuWindow/Play/Label: Play"));
                Assert.Equal("logo_english", Sprite("Logo"));
                Assert.True(play.Shown("Canvas_Phone") && !play.Shown("Canvas_Tablet"));
                // These three buttons only log in this setup, which is why the assertions that
                // follow read the log.
                play.Do("click Review", "click Achievements", "click Leaderboard");
                Assert.True(play.Printed("OpenURL: https://example.com/review"));
                Assert.True(play.Printed("Achievements UI opened") && play.Printed("Leaderboard UI opened"));
                // The Endless scene is built by another part of the start; unregistered, its load is refused aloud.
                play.Do("click Endless", "run 0.1");
                // Either outcome passes, so the test does not depend on whether the Endless scene
                // is registered.
                Assert.True(SceneManager.GetActiveScene().name == "Endless" || play.Printed("Scene 'Endless' couldn't be loaded"));
            }
            // With no data, the tablet flag goes straight to a fresh Play.
            using (Play play = Launch(null, "--tablet"))
            {
                Assert.True(play.Shown("Canvas_Tablet") && !play.Shown("Canvas_Phone"));
                // The tablet canvas has its own version label, which gets the same text as the
                // phone one.
                Assert.Equal("v1.0.3", play.Text("Canvas_Tablet/MainMenuWindow/Version"));
            }
        }

        [Fact]
        public void LevelSelectShowsRecordsLocksLevelsAndFollowsSlides()
        {
            using (Play play = Launch())
            {
                // Records are written before the level select opens, since it reads them when it
                // is shown.
                ObscuredPrefs.SetInt("bigcoin", 3);
                ObscuredPrefs.SetInt("1_gold_hs", 4);
                ObscuredPrefs.SetInt("1_progress_hs", 80);
                // The medal record is a string with one character per medal; here it counts as 2
                // of 3.
                ObscuredPrefs.SetString("1_bigcoin", "101");
                play.Do("click Play", "run 0.1");
                Assert.Equal("3", play.Text("LevelSelectWindow/BigCoinCount"));
                Assert.Equal(new[] { "Level 1", "4/5", "2/3", "80%" },
                    new[] { play.Text("World_1/Name"), play.Text("World_1/Gold/Count"), play.Text("World_1/Medal/Count"), play.Text("World_1/Progress/Count") });
                // The progress record of 80 becomes a slider value of 0.8, compared to three
                // decimals.
                Assert.Equal(0.8f, Host.Find("World_1/ProgressBar").GetComponent<Slider>().value, 3);
                Assert.False(play.Shown("World_2/Locked"));
                // World_3 asks for 4 big coins, one more than the 3 set above, so it stays locked
                // and shows its price.
                Assert.Equal("4", play.Text("World_3/Locked/Count"));
                Assert.True(play.Shown("Group_0/Levels/World_4") && play.Shown("Group_1/Levels/World_5"));
                Assert.Equal("group_1", Sprite("Group_1/GroupBackground"));
                Assert.Equal("default", Sprite("Group_0/CurrentBall"));

                // Starting a locked world only logs the shortfall, with both numbers from the
                // records.
                play.Do("click World_3/Start");
                Assert.True(play.Printed("Insufficient big coin to unlock level, need 4, has 3."));

                // Scrolling to 0.8 moves the page toggle to the second page and gives the window
                // that page's background colour.
                play.Do("scroll ScrollView 0.8");
                Assert.True(IsOn("Page_1") && !IsOn("Page_0"));
                Assert.Equal(new Color(0.8f, 0.3f, 0.2f), Host.Find("LevelSelectWindow/Background").GetComponent<Image>().color);

                // Level 1 needs no medals; its World scene is another part's, refused aloud while unregistered.
                play.Do("click World_1/Start", "run 0.1");
                Assert.True(SceneManager.GetActiveScene().name == "World_1" || play.Printed("Scene 'World_1' couldn't be loaded"));
                // Back to the menu as a level's menu goes: the level select opens on the page last shown.
                MainMenuUI.ShowLevelSelectUponLoad();
                SceneManager.LoadScene("MainMenu");
                play.Do("run 0.1");
                Assert.True(IsOn("Page_1") && !IsOn("Page_0"));
                // The position is a full 1 rather than the 0.8 scrolled to earlier, so the
                // reopened view snaps to the page itself.
                Assert.Equal(1f, Host.Find("ScrollView").GetComponent<ScrollRect>().horizontalNormalizedPosition);
                Assert.Equal(new Color(0.8f, 0.3f, 0.2f), Host.Find("LevelSelectWindow/Background").GetComponent<Image>().color);
            }
        }

        [Fact]
        public void BallShopSellsForGemsAndPaysForAds()
        {
            using (Play play = Launch())
            {
                // Gold is set before the shop opens so its label starts at 600.
                ObscuredPrefs.SetInt("gold", 600);
                play.Do("click BallShop", "run 0.1");
                Assert.Equal("600", play.Text("GoldCount"));
                Assert.Equal("500", play.Text("Ball_red/Price"));
                Assert.True(play.Shown("Ball_default/Purchased") && play.Shown("Ball_star/Locked"));
                // Too few medals refuses quietly; a gem ball is bought and the gold label counts down.
                play.Do("click Ball_star/Buy", "click Ball_red/Buy", "run 0.5");
                Assert.False(play.Shown("ConfirmWindow"));
                Assert.True(play.Shown("Ball_red/Purchased") && !play.Shown("Ball_red/Price"));
                Assert.Equal(100, ObscuredPrefs.GetInt("gold"));
                // The stored gold is already 100, but after 0.5 s the label is still counting down
                // and lies between the old and new values.
                Assert.InRange(int.Parse(play.Text("GoldCount")), 101, 599);
                // After a further 0.6 s the count has finished, and the blue ball, costing more
                // than the 100 left, opens the refusal dialog.
                play.Do("run 0.6", "click Ball_blue/Buy");
                Assert.Equal("100", play.Text("GoldCount"));
                Assert.Equal("Not enough gems.", play.Text("ConfirmWindow/Message"));

                // The ad service is up from the start: the first ad pays.
                Assert.Equal("+20", play.Text("Gain"));
                // Two seconds cover the ad; its reward of 20 lifts 100 to 120, and the next reward
                // shown rises by one.
                play.Do("click OK", "click Watch", "run 2");
                Assert.Equal(120, ObscuredPrefs.GetInt("gold"));
                Assert.Equal("120", play.Text("GoldCount"));
                Assert.Equal("+21", play.Text("Gain"));
            }
        }

        [Fact]
        public void BallSelectListsOwnedBallsAndSavesTheChoice()
        {
            using (Play play = Launch())
            {
                // Red is marked owned and 6 big coins are set; the grid then holds default and
                // star but not blue.
                ObscuredPrefs.SetString("ball_red", "1");
                ObscuredPrefs.SetInt("bigcoin", 6);
                play.Do("click Play", "click SelectBall", "run 0.2");
                Assert.True(play.Shown("BallSelectWindow/Grid/default") && play.Shown("BallSelectWindow/Grid/star"));
                Assert.False(play.Shown("BallSelectWindow/Grid/blue"));
                Assert.True(IsOn("BallSelectWindow/Grid/default"));
                // One click saves the choice, closes the window and updates the ball picture in
                // both level groups.
                play.Do("click BallSelectWindow/Grid/red", "run 0.1");
                Assert.Equal("red", SaveData.GetCurrentBallID());
                Assert.False(play.Shown("BallSelectWindow"));
                Assert.Equal("red", Sprite("Group_0/CurrentBall"));
                Assert.Equal("red", Sprite("Group_1/CurrentBall"));
            }
        }

        [Fact]
        public void ProductShopUnlocksOnlyPaidPurchasesAndCannotRestore()
        {
            using (Play play = Launch())
            {
                play.Do("click ProductShop", "run 0.1");
                Assert.Equal("Remove all ads.", play.Text("remove_ad/Description"));
                // Without a simulated payment the purchase never completes, so nothing is unlocked
                // or stored.
                play.Do("click unlock_levels/Buy");
                Assert.False(play.Shown("unlock_levels/Purchased") || ObscuredPrefs.HasKey("unlock_levels"));
                // The flag is static, so it is switched off straight after the one paid purchase
                // to keep later purchases unpaid.
                UnityPurchasing.SimulatePaid = true;
                play.Do("click vip/Buy");
                UnityPurchasing.SimulatePaid = false;
                Assert.True(play.Shown("vip/Purchased"));
                // The vip product also sets the remove-ad and unlock-level entries and doubles
                // income.
                Assert.True(ObscuredPrefs.GetBool("remove_ad") && ObscuredPrefs.GetBool("unlock_levels"));
                Assert.Equal(2, SaveData.GetIncomeMultiplier());
                play.Do("click Restore");
                Assert.Equal("Restore failed.", play.Text("ConfirmWindow/Message"));
                play.Do("click ProductShopWindow/Back", "click Play", "run 0.1");
                // The unlock_levels entry set by vip opens World_5 in the level select.
                Assert.False(play.Shown("World_5/Locked"));
            }
        }

        [Fact]
        public void SettingsSwitchSoundLanguageAndData()
        {
            string data;
            using (Play play = Launch())
            {
                play.Do("click Settings", "run 0.1");
                Assert.True(play.Shown("SoundEffectOn") && play.Shown("MusicOn"));
                Assert.Equal(1f, AudioListener.volume);
                // The two sound switches, ten thousand gold with fifty big coins, and a new locale
                // are applied in one pass.
                play.Do("click SoundEffect", "click Music", "click AddGold", "click ChineseTraditional");
                Assert.False(play.Shown("SoundEffectOn") || play.Shown("MusicOn"));
                Assert.Equal(0f, AudioListener.volume);
                Assert.Equal(10000, ObscuredPrefs.GetInt("gold"));
                Assert.Equal(50, ObscuredPrefs.GetInt("bigcoin"));
                // Texts looked up from now on change; labels already shown keep theirs until the next start.
                Assert.Equal("開始", Locale.Text(1));
                play.Do("click SettingsWindow/Back", "quit");
                // The label shown at start keeps its English text even after the quit.
                Assert.Equal("Play", play.Text("Play/Label"));
                data = play.Data;
            }
            using (Play play = Launch(data))
            {
                // After the restart the saved locale gives both the label and the logo their new
                // language, and the saved sound setting keeps the volume at zero.
                Assert.Equal("開始", play.Text("Play/Label"));
                Assert.Equal("logo_cn_traditional", Sprite("Logo"));
                Assert.Equal(0f, AudioListener.volume);
                play.Do("click Settings", "click ClearData");
                // Clear data removes currency, locale and music entries alike.
                Assert.False(ObscuredPrefs.HasKey("gold") || ObscuredPrefs.HasKey("locale") || ObscuredPrefs.HasKey("bgm"));
            }
        }

        [Fact]
        public void SocialSignsInReportsLeaderboardsAndRefusesWhenSignedOut()
        {
            using (Play play = Launch())
            {
                Assert.True(play.Printed("Sign in success. Username = Player, id = local."));
                Assert.True(PlayGamesAPI.IsAuthenticated);
                // Records are written before the first report so that it includes them.
                ObscuredPrefs.SetInt("1_progress_hs", 80);
                ObscuredPrefs.SetInt("2_progress_hs", 60);
                ObscuredPrefs.SetString("1_bigcoin", "111");
                ObscuredPrefs.SetInt("1_gold_hs", 5);
                // With the launch's 0.1 s this reaches 89.1 s, short of the 90 s interval, so
                // nothing has been reported.
                play.Do("run 89");
                Assert.False(play.Printed("to tcpp"));
                // One interval (90 s) after start: 140% over 5 levels, 3 of 15 medals, 5 of 25 gold.
                play.Do("run 2");
                // Each score is the fraction times 10000: 80 + 60 = 140% over 5 levels is 28%, or
                // 2800; "111" gives 3 of 15 medals and gold 5 of 25, 20% each, or 2000.
                Assert.True(play.Printed("Report score 2800 to tcpp"));
                Assert.True(play.Printed("Report score 2000 to tmpp") && play.Printed("Report score 2000 to tgpp"));
                // Once signed out, both social buttons only log a refusal.
                PlayGamesAPI.SignOut();
                play.Do("click Achievements", "click Leaderboard");
                Assert.True(play.Printed("Failed to show achievement, not signed in."));
                Assert.True(play.Printed("Failed to show leaderboard, not signed in."));
            }
        }
    }
}
