// Jobs 9, 10, 11, 14, 15: playing World_1 entered from level select, its track's blocks, the level's end, the
// counter events, the diagnostics; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class LevelTests
{
    /// <summary>
    /// These read global engine state, so they describe whatever level the current Play has built.
    /// </summary>
    static Transform Ball { get { return GameLevel.Ball; } }
    static float CameraX { get { return Host.Find("Camera").transform.position.x; } }

    // A fresh game entering World_1 from level select: built, not started.
    static Play Enter()
    {
        var play = new Play();
        play.Do("click Play", "run 0.1", "click World_1/Start", "run 0.02");
        return play;
    }

    static void Begin(Play p)
    {
        // The 0.2 s wait clears the first 0.1 s after entry, in which taps on Start are ignored
        // (see the first test).
        p.Do("run 0.2", "click Start");
    }

    // Runs until the ball reaches z or the level ends.
    static void RunTo(Play p, float z)
    {
        // The loop runs at most 600 steps of 0.05 s, that is 30 s of game time, so a ball that
        // never reaches z cannot hang the test. It also stops when the level ends, so callers must
        // check Ended themselves.
        for (int i = 0; i < 600 && Ball.position.z < z && !GameLevel.I.Ended; i++)
            p.Do("run 0.05");
    }

    // Starts and steers left into the fall block; the lost menu shows 0.5 s after the fall.
    static void Lose(Play p)
    {
        Begin(p);
        // 540 is the middle of the 1080 px screen, so moving to 300 drags 240 px left.
        p.Do("touch 540", "run 0.05", "move 300", "run 1.5", "release");
    }

    static bool Near(float a, float b)
    {
        // A tolerance of 0.01 units, for positions that settle only approximately.
        return Math.Abs(a - b) < 0.01f;
    }

    static T Get<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    [Fact]
    public void PlayingStartsSteersPausesAndLeaves()
    {
        using Play p = Enter();
        Assert.True(p.Shown("Player/Ball_default"));
        p.Do("click Start", "run 0.05");
        Assert.Equal(1f, Get<AudioSource>("SoundEffect").volume);   // a new save has sound effects on
        Assert.True(p.Shown("Start"));   // taps in the first 0.1 s do nothing
        Assert.Equal(0f, Ball.position.z);
        p.Do("run 0.1", "click Start", "run 0.5");
        Assert.False(p.Shown("Start"));
        // 6 units a second for 0.5 s gives z 3.
        Assert.Equal(3f, Ball.position.z, 2);   // 6 a second
        // The end point is at z 105, so z 3 gives 300 / 105 = 2.86, shown as 3% and a bar value of
        // 0.03.
        int progress = Mathf.RoundToInt(Ball.position.z * 100 / 105);
        Assert.Equal(progress + "%", p.Text("Hud/Progress"));
        Assert.Equal(progress / 100f, Get<Slider>("ProgressBar").normalizedValue, 3);

        // From the middle at 540 to 590 is 50 px. The ball goes to x 0.5, and the camera follows
        // only half way.
        p.Do("touch 540", "run 0.1", "move 590", "run 0.3", "release");   // drag 50 px right: 0.5
        Assert.Equal(0.5f, Ball.position.x, 3);
        Assert.Equal(0.25f, CameraX, 2);
        // ControlMethod switches to pointing. 450 / 1080 is 5/12 of the width, left of the middle,
        // and puts the ball at x -0.5.
        p.Do("click ControlMethod", "touch 450", "run 0.3", "release");   // point at 5/12 of the width
        Assert.Equal(-0.5f, Ball.position.x, 3);
        Assert.InRange(CameraX, -0.35f, -0.15f);

        p.Do("click Pause", "run 1");
        float z = Ball.position.z;
        Assert.True(p.Shown("GameMenuPhone/Resume"));
        Assert.False(p.Shown("Restart") || p.Shown("Hud"));
        // While paused, another second leaves z unchanged. Resuming for 0.5 s then adds 6 * 0.5 =
        // 3.
        p.Do("run 1");
        Assert.Equal(z, Ball.position.z);
        p.Do("click Resume", "run 0.5");
        Assert.Equal(z + 3, Ball.position.z, 2);

        p.Do("touch 100", "run 1.5", "release");   // off the left edge
        // The ball choice is changed before Restart, so the rebuilt level must show Ball_red.
        SaveData.SetCurrentBallID("red");
        p.Do("click Restart", "run 0.3");
        Assert.True(p.Shown("Start") && p.Shown("Player/Ball_red"));
        Assert.Equal(0f, Ball.position.z);

        foreach (var (button, window) in new[] { ("Menu", "LevelSelectWindow"), ("BallStore", "BallShopWindow"),
            ("ProductStore", "ProductShopWindow") })
        {
            // The 0.3 s run after each re-entry is past the 0.1 s guard, so Start and Pause take
            // effect at once. Each menu button must lead to its window, and World_1/Start brings
            // the level back for the next round.
            p.Do("click Start", "click Pause", "click " + button, "run 0.1");
            Assert.True(p.Shown(window));
            p.Do("click World_1/Start", "run 0.3");
        }
    }

    [Fact]
    public void TrackBlocksDoTheirPart()
    {
        using Play p = Enter();
        Begin(p);
        Animator sidekick = Get<Animator>("Sidekick");
        MeshRenderer mesh = GameLevel.BallMeshRenderer;
        // Each entry pairs a z with a check or a steering step, in rising z, since RunTo only
        // moves forward. The drag of 100 px right at 57 must do nothing while control is off (x
        // stays 0 at 61). The drag of 40 px right at 71 gives x 0.4 at 83, the same 0.01 a pixel
        // as in the first test.
        var checks = new (float z, Action check)[]
        {
            (16.5f, () => Assert.True(PlayerProperties.GoldCache == 5 && p.Shown("Gold_4/Text") && !p.Shown("Gold_4/Model"))),
            (19, () => Assert.Equal(new[] { 0 }, PlayerProperties.CoinIdxCache)),
            (27, () => Assert.True(Ball.position.y > 1.9f && sidekick.currentState == "Jump" && PlayerProperties.CoinIdxCache.Count == 2)),
            (31, () => Assert.True(Near(Ball.position.y, 0.5f) && sidekick.currentState == "Move")),
            (38, () => Assert.True(Host.Find("Tile_2").transform.position.y < -0.6f)),
            (39, () => Assert.Equal("RGBA(0.200, 0.800, 0.300, 1.000)", mesh.material.color.ToString())),
            (41, () => Assert.Equal("RGBA(0.200, 0.800, 0.300, 1.000)", Get<MeshRenderer>("ColorGate/Mesh").material.color.ToString())),
            (44.6f, () => Assert.True(!mesh.gameObject.activeSelf && Get<Animator>("ColorGate").currentState == "Open")),
            (47, () => Assert.True(mesh.gameObject.activeSelf && mesh.material.color.ToString() == "RGBA(0.200, 0.400, 0.900, 1.000)")),
            (51, () => Assert.True(GameLevel.AutoMove.Speed == 9 && GameLevel.AutoRotate.Speed == 540 && GameLevel.BuffEffect.activeSelf)),
            (57, () => p.Do("touch 540", "run 0.05", "move 640", "run 0.2", "release")),
            (61, () => Assert.True(Near(Ball.position.x, 0) && Ball.position.y > 0.8f)),   // control off; pushed up
            (71, () => p.Do("touch 540", "run 0.05", "move 580", "run 0.3", "release")),
            // Control on again; the camera keeps to the new midpoint 1.5 +- 1 (else it would be at 0.2).
            (83, () => Assert.True(Near(Ball.position.x, 0.4f) && Near(CameraX, 0.5f) && Near(Host.Find("Barrier").transform.position.y, -1.25f))),
            (88.5f, () => Assert.Equal("Sway", Get<Animator>("MovingPlatform").currentState)),
            (103, () => Assert.True(GameLevel.Player.position.x > 0.3f && !p.Shown("Tile_2"))),
        };
        foreach (var (z, check) in checks)
        {
            RunTo(p, z);
            // RunTo also stops when the level ends, so without this a death before a check's z
            // would pass unnoticed.
            Assert.False(GameLevel.I.Ended);
            check();
        }
        // Three coin indexes in all once the last check is passed.
        Assert.Equal(3, PlayerProperties.CoinIdxCache.Count);
        Assert.Contains("Start camera shake.", p.Out.ToString());
        // No message of a method that could not be called may appear anywhere in the run's output.
        Assert.DoesNotContain("couldn't be called", p.Out.ToString());
        // One 0.05 s step must move Ricochet to an x within 3 to 5, and its animator state must
        // name the direction it moved.
        float x = Host.Find("Ricochet").transform.localPosition.x;
        p.Do("run 0.05");
        float next = Host.Find("Ricochet").transform.localPosition.x;
        Assert.True(next >= 3 && next <= 5 && next != x);
        Assert.Equal(next > x ? "Right" : "Left", Get<Animator>("Ricochet").currentState);
        // The scenery is expected merged into one mesh of 24 vertices, with Pillar_0 left without
        // a MeshRenderer of its own.
        Assert.Equal(24, Host.Find("Scenery/Combined mesh").GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        Assert.Null(Host.Find("Pillar_0").GetComponent<MeshRenderer>());

        // z 200 lies past the end at 105, so RunTo stops on the win.
        RunTo(p, 200);
        Assert.Contains("Triggered win block.", p.Out.ToString());
        Assert.True(p.Shown("GameMenuPhone/WatchAd"));
        // Begin takes the Play that Do returns, so Do must return its own Play for chaining.
        Begin(p.Do("click Restart", "run 0.02"));
        // A 200 px drag right, to 740, runs the ball into the wall, and that ends the level with
        // Restart shown.
        p.Do("touch 540", "run 0.05", "move 740", "run 1.5", "release");
        Assert.Contains("Collision detected with object Track/Wall.", p.Out.ToString());
        Assert.True(GameLevel.I.Ended && p.Shown("Restart"));

        // Steering left mid-jump: the fall block ends the jump, and the ball drops with physics on.
        Begin(p.Do("click Restart", "run 0.02"));
        RunTo(p, 24.1f);   // the jump starts at about 24.3
        // mark keeps only this attempt's output for the regex below.
        int mark = p.Out.ToString().Length;
        // Switching to pointing and touching x 0 steers hard left during the jump.
        p.Do("click ControlMethod", "touch 0", "run 0.3", "release");
        Assert.Matches("(?s)Starting jump.+FallBlock.+Finish jump", p.Out.ToString().Substring(mark));
        Assert.True(!GameLevel.VerticalJump.IsJumping && GameLevel.BallRigidbody.useGravity && Ball.position.y < 0.5f);
        // This is checked over the whole output, including the earlier runs.
        Assert.DoesNotContain("The ball is already jumping.", p.Out.ToString());   // one jump a contact
    }

    [Fact]
    public void EndOfLevelBanksAWinAndShowsALoss()
    {
        using Play p = Enter();
        // With a multiplier of 2, the level's gold is shown unmultiplied at first and doubled once
        // banked.
        ObscuredPrefs.SetInt(SaveData.INCOME_MULTIPLIER, 2);
        Begin(p);
        RunTo(p, 200);
        // 10 base plus 5 coins gives 15, and after 1 s the shown count reaches the banked 30.
        Assert.Equal("15", p.Text("GoldGained"));   // base 10 + 5 coins; banked times 2
        Assert.Equal(new[] { 30, 3, 5, 100 }, new[] { "gold", "bigcoin", "1_gold_hs", "1_progress_hs" }.Select(ObscuredPrefs.GetInt));
        // One character for each big coin of level 1, all set after a full run.
        Assert.Equal("111", ObscuredPrefs.GetString("1_bigcoin"));
        Assert.Equal("5/5 3/3 100%", p.Text("GoldHighscore") + " " + p.Text("BigCoinHighscore") + " " + p.Text("ProgressMenu"));
        Assert.True(p.Shown("GoldNew") && p.Shown("BigCoinNew") && p.Shown("ProgressNew") && p.Shown("Vip") && !p.Shown("Resume"));
        foreach (string id in new[] { "CRYSTAL", "MEDAL" })
            Assert.Contains("Report progress 100 to ACHIEVEMENT_LEVEL_1_" + id + "_ID", p.Out.ToString());
        p.Do("run 1");
        Assert.Equal("30", p.Text("GoldGained"));

        Advertisement.Reset();   // the ad service down: the first request starts it and is refused
        p.Do("click WatchAd");
        Assert.Equal("No ad is ready. Try again later.", p.Text("ConfirmWindow/Message"));
        p.Do("click OK", "click WatchAd", "run 2");
        // The second request, after OK, plays the ad. It adds 62 - 30 = 32 gold and hides WatchAd.
        Assert.True(ObscuredPrefs.GetInt("gold") == 62 && p.Text("GoldGained") == "62" && !p.Shown("WatchAd"));   // + 20 + 4 a medal

        p.Do("click Restart", "run 0.02");
        Begin(p);
        // This is Lose's drag without the release. The ball enters the fall block and the level
        // ends at once, with the death effect at the ball before any menu shows.
        p.Do("touch 540", "run 0.05", "move 300", "run 0.6");
        Assert.Contains("Trigger detected with object Track/FallBlock.", p.Out.ToString());
        Assert.True(GameLevel.I.Ended && p.Shown("DeadEffect") && !p.Shown("GameMenuPhone"));
        Assert.Equal(Ball.position, Host.Find("DeadEffect").transform.position);
        // A second later the ball is scaled to zero and the effect has played past 0.9 s. The loss
        // leaves the gold and progress records from the win untouched.
        p.Do("run 1", "release");
        Assert.Equal(Vector3.zero, Ball.localScale);
        Assert.True(Get<ParticleSystem>("DeadEffect").time > 0.9f);
        Assert.True(p.Shown("Restart") && !p.Shown("Resume") && !p.Shown("GoldCount") && !p.Shown("WatchAd"));
        Assert.True(ObscuredPrefs.GetInt("gold") == 62 && ObscuredPrefs.GetInt("1_progress_hs") == 100);
    }

    [Fact]
    public void ReviewPopupAndInterstitialAdFollowLevelEnds()
    {
        using Play p = Enter();
        // Each loss counts 1 to both: the review window every 3rd, the ad every 2nd (none once remove_ad is owned).
        var reviews = new List<int>();
        var ads = new List<int>();
        // These are nine losses in a row. Reviews every 3rd loss come at counts 3 and 6, that is i
        // = 2 and 5, and none comes at i = 8, after AlreadyReviewed was chosen. Ads every 2nd loss
        // come at 1, 3 and 5, and 7 is skipped because remove_ad is owned from i = 6.
        for (int i = 0; i < 9; i++)
        {
            if (i == 6)
                ObscuredPrefs.SetBool(SaveData.REMOVE_AD_KEY, true);
            // mark limits the ad check to this loss's output.
            int mark = p.Out.ToString().Length;
            Lose(p);
            if (p.Out.ToString().Substring(mark).Contains("Ad shown: video"))
                ads.Add(i);
            if (p.Shown("ReviewWindow"))
            {
                reviews.Add(i);
                // The first popup follows the review link, which opens the URL and sets reviewed.
                // The second is dismissed with AlreadyReviewed.
                p.Do(reviews.Count == 1 ? "click ReviewLink" : "click AlreadyReviewed");
            }
            p.Do("click Restart", "run 0.02");
        }
        Assert.Contains("OpenURL: https://example.com/review", p.Out.ToString());
        Assert.True(ObscuredPrefs.GetBool("reviewed"));
        Assert.Equal(new[] { 2, 5 }, reviews);
        Assert.Equal(new[] { 1, 3, 5 }, ads);
    }

    [Fact]
    public void DiagnosticsTuneControlAndShowTheRun()
    {
        using Play p = Enter();
        Begin(p);
        // Each slider sets one PlayerControl value directly.
        p.Do("slider MapDist 8", "slider Sensitivity 0.02", "slider MinSens 0.5", "slider SwitchDist 0.4");
        PlayerControl control = GameLevel.PlayerControl;
        Assert.Equal(new[] { 8f, 0.02f, 0.5f, 0.4f },
            new[] { control.MobileMapDist, control.MobileSensitivity, control.MinMobileSens, control.MobileSwitchDist });
        // The labels use 2, 3, 4 and 3 decimals in turn.
        Assert.Equal("Map dist: 8.00 Sensitivity: 0.020 Min sens: 0.5000 Switch dist: 0.400",
            string.Join(" ", new[] { "MapDist", "Sensitivity", "MinSens", "SwitchDist" }.Select(s => p.Text(s + "/Label"))));
        p.Do("click ControlMethod");
        Assert.Equal("MethodTwo", p.Text("ControlMethod/Label"));
        p.Do("touch 648", "run 0.5", "release");   // point at 0.6 of the width: (0.6 - 0.5) * 8
        Assert.Equal(0.8f, Ball.position.x, 3);
        // ControlMethod toggles back, and its label follows.
        p.Do("click ControlMethod", "run 0.5");
        Assert.Equal("MethodOne", p.Text("ControlMethod/Label"));
        Assert.Equal("1.00, 6.00, 6.00/s", p.Text("Diagnostics/Time"));
        // Substring(5) skips the label before the number. With 1/60 s frames, the rate should land
        // between 50 and 60.
        Assert.InRange(int.Parse(p.Text("Diagnostics/Fps").Substring(5)), 50, 60);
    }

    [Fact]
    public void AdGoldFormula()
    {
        using Play fresh = new Play();   // no gold multiplier, no medals
        // A base of 1250 still pays 1250 while 1251 pays 0, so 1250 is the last base that pays.
        Assert.Equal(new[] { 20, 1250, 0 }, new[] { 20, 1250, 1251 }.Select(b => Formula.CalculateAdGold(b, 0)));   // over 1250 pays 0
        ObscuredPrefs.SetInt("bigcoin", 3);
        ObscuredPrefs.SetInt(SaveData.INCOME_MULTIPLIER, 9);
        // sqrt 9 = 3, so 12 * 3 = 36, and 3 big coins at 4 each add 12, giving 48.
        Assert.Equal(48, Formula.CalculateAdGold(10, 2));   // (10 + 2) * sqrt 9 + 3 * 4
    }

    [Fact]
    public void CounterEventFiresAtItsTarget()
    {
        // A fresh name keeps the static counter apart from other tests and earlier runs.
        string name = "test_" + Guid.NewGuid();
        int fired = 0;
        CounterEventSystem.RegisterEvent(name, 2, 3, () => fired++);   // the target is drawn from [2, 3)
        // This second registration under the same name must never fire, since fired never reaches
        // 100.
        CounterEventSystem.RegisterEvent(name, 1, 2, () => fired += 100);
        // With the target 2: 1 does not fire; 1 more reaches 2 and fires; 5 fires again from a
        // reset counter; the last 1 leaves the counter at 1, below 2.
        Assert.Equal(new[] { 0, 1, 2, 2 }, new[] { 1, 1, 5, 1 }.Select(count =>
        {
            CounterEventSystem.AddToCounter(name, count);
            return fired;
        }));   // the overshoot of 5 is not carried over
        // An unregistered name is ignored without throwing.
        CounterEventSystem.AddToCounter("no_such_event", 5);
    }

    [Fact]
    public void PlayerRecordsBankGoldAndMedals()
    {
        using Play p = Enter();
        Assert.True(SaveData.GetCurrentBallID() == "default" && SaveData.GetIncomeMultiplier() == 1);   // unset keys
        // Both caches are static, so they are cleared before counting.
        PlayerProperties.ResetGoldCache();
        PlayerProperties.ResetBigCoinCache();
        PlayerProperties.AddToBigCoinCache(2);
        PlayerProperties.AddToBigCoinCache(2);
        // Index 2 was added twice, but only one big coin is banked, and it shows as the third
        // character of level 1's record.
        PlayerProperties.RecordCachedBigCoin();
        Assert.Equal("001", PlayerProperties.GetBigCoinRecord());   // the repeat is refused
        Assert.Equal("000", PlayerProperties.GetBigCoinRecord(2));
        Assert.Equal(1, ObscuredPrefs.GetInt("bigcoin"));

        PlayerProperties.AddToGoldCache(5, true);
        PlayerProperties.AddToGoldCache(3, false);
        // Only the 5 added with true counts toward the high score, while the cache holds 8.
        Assert.True(PlayerProperties.GoldCache == 8 && PlayerProperties.GoldHighscore == 5);
        PlayerProperties.RecordCachedGold();   // + base 10
        ObscuredPrefs.SetInt(SaveData.INCOME_MULTIPLIER, 3);
        // The cache is still 8 after the first banking, so 18 and then 54 are added, 72 in all.
        PlayerProperties.RecordCachedGold();   // + (8 + 10) * 3
        PlayerProperties.SpendGold(100);   // refused: only 72
        Assert.Equal(72, ObscuredPrefs.GetInt("gold"));
        PlayerProperties.SpendGold(50);
        Assert.Equal(22, ObscuredPrefs.GetInt("gold"));

        Assert.True(PlayerProperties.IsBallPurchased("default"));
        Assert.False(PlayerProperties.IsBallPurchased("red") || PlayerProperties.IsBallPurchased("star"));
        ObscuredPrefs.SetBool(SaveData.BALL_KEY("red"), true);
        ObscuredPrefs.SetInt("bigcoin", 6);
        // Setting the red ball's key buys it. Star counts as bought once bigcoin is 6, though it
        // did not at 1.
        Assert.True(PlayerProperties.IsBallPurchased("red") && PlayerProperties.IsBallPurchased("star"));
    }

    [Fact]
    public void LevelProgressIsClamped()
    {
        using Play p = Enter();
        // The result is z / 105 as a percentage, clamped: -5 gives 0, 52.5 gives 50 and 200 gives
        // 100.
        Assert.Equal(new[] { 0, 50, 100 }, new[] { -5f, 52.5f, 200f }.Select(z =>
        {
            Ball.position = new Vector3(0, 0.5f, z);   // the end point is at z 105
            return LevelInfo.CalcLevelProgress();
        }));
    }
}
