// The World_N scenes: the level frame (GameLevel, LevelInfo, player, camera, audio, dead effect, in-game canvas
// with its menus and popups, diagnostics), which the Endless scene builds on too, and the World track.
using System;
using System.Linq;
using TELVEREN.Diagnostics;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterLevels()
    {
        foreach (string key in ReadConfig("GameLevels").Keys)
        {
            int level = int.Parse(key);
            Host.RegisterScene("World_" + key, () => BuildWorld(level));
        }
    }

    // GameLevel.Awake loads the current ball under the player; LevelInfo's big coins are the scene's to set.
    // The ball rolls along +z from the start point; the end point (at endZ) is 100% progress.
    static LevelInfo BuildLevelFrame(int levelIdx, float endZ)
    {
        // As in the main menu: game logs reach the console, and quitting in a level still saves.
        Build.Obj("LogListener").AddComponent<LogListener>();
        Build.Obj("SaveData").AddComponent<SaveData>();
        GameLevel level = Build.Obj("GameLevel").AddComponent<GameLevel>();

        GameObject info = Build.Obj("LevelInfo");
        Transform startPoint = Build.Obj("StartPoint", info).transform;
        Transform endPoint = Build.Obj("EndPoint", info, new Vector3(0, 0, endZ)).transform;
        startPoint.gameObject.AddComponent<Gizmo>();
        endPoint.gameObject.AddComponent<Gizmo>();
        LevelInfo levelInfo = info.AddComponent<LevelInfo>().Set("levelIdx", levelIdx).Set("startPoint", startPoint).Set("endPoint", endPoint);

        GameObject player = Build.Obj("Player");
        AutoMove move = player.AddComponent<AutoMove>().Set("speed", 6f).Set("direction", Vector3.forward);
        HorizontalMove steer = player.AddComponent<HorizontalMove>().Set("rightDir", Vector3.right).Set("speed", 8f);
        VerticalJump jump = player.AddComponent<VerticalJump>().Set("autoMove", move);
        PlayerControl control = player.AddComponent<PlayerControl>().Set("controlMethod", PlayerControl.ControlMethods.MethodOne)
            .Set("mobileMapDist", 6f).Set("mobileSensitivity", 0.01f).Set("minMobileSens", 0.1f).Set("mobileSwitchDist", 0.25f);
        GameObject sidekick = Build.Obj("Sidekick", player, new Vector3(-1, 0, -1));
        sidekick.AddComponent<SidekickControl>().Set("anim", sidekick.AddComponent<Animator>());

        GameObject cameraObject = Build.Obj("Camera", null, new Vector3(0, 4, -6));
        CameraXPosition cameraX = cameraObject.AddComponent<CameraXPosition>().Set("cameraXRange", 1f).Set("minMovement", 0.2f)
            .Set("moveScale", 0.5f).Set("moveSpeed", 4f);
        cameraObject.AddComponent<MaintainDistance>();
        CameraShake shake = cameraObject.AddComponent<CameraShake>();

        AudioSource bgm = Build.Obj("Bgm").AddComponent<AudioSource>();
        SoundEffectControl sounds = Build.Obj("SoundEffect").AddComponent<SoundEffectControl>();
        sounds.Set("soundEffect", sounds.GetComponent<AudioSource>())
            .Set("clips", new[] { new AudioClip { name = "gold" }, new AudioClip { name = "big_coin" } });
        GameObject dead = Build.Obj("DeadEffect", null, false);
        dead.AddComponent<ParticleSystem>();
        dead.AddComponent<UnscaledParticleAnimator>();
        Build.Obj("FallDetection").AddComponent<FallDetection>();
        level.Set("deadEffect", dead.transform).Set("player", player.transform).Set("autoMove", move).Set("horizontalMove", steer)
            .Set("verticalJump", jump).Set("playerControl", control).Set("cameraControl", cameraX).Set("cameraShake", shake)
            .Set("audioSource", bgm).Set("soundEffect", sounds);

        GameObject canvasObject = Build.Obj("InGameCanvas");
        InGameCanvas canvas = canvasObject.AddComponent<InGameCanvas>();
        Button start = Build.CaptionButton("Start", canvasObject, canvas.StartGame, 23);
        GameObject hud = Build.Obj("Hud", canvasObject, false);
        Text progress = Build.Text("Progress", hud, "0%");
        Slider bar = Build.Slider("ProgressBar", hud, 0, 1);
        Build.Button("Pause", hud, canvas.PauseGame);
        GameObject box = Build.Obj("ConfirmWindow", canvasObject, false);
        ConfirmWindow confirm = box.AddComponent<ConfirmWindow>().Set("message", Build.Text("Message", box));
        Build.CaptionButton("OK", box, () => box.SetActive(false), 9);
        canvas.Set("confirmWindow", confirm).Set("gameMenuPhone", GameMenu("GameMenuPhone", canvasObject, canvas))
            .Set("gameMenuTablet", GameMenu("GameMenuTablet", canvasObject, canvas)).Set("startGameButton", start.gameObject)
            .Set("gameHud", hud).Set("progressBar", bar).Set("progressHud", progress);

        GameObject review = Build.Obj("ReviewPopup", canvasObject);
        ReviewPopup popup = review.AddComponent<ReviewPopup>();
        GameObject window = Build.Obj("ReviewWindow", review, false);
        popup.Set("reviewWindow", window);
        Build.CaptionButton("ReviewLink", window, () => popup.OpenReviewUrl(null), 15).onClick.AddListener(() => window.SetActive(false));
        Build.CaptionButton("AlreadyReviewed", window, popup.AlreadyReviewed, 24).onClick.AddListener(() => window.SetActive(false));
        Build.Obj("InterstitialAd").AddComponent<InterstitialAd>();
        BuildDiagnostics();
        return levelInfo;
    }

    // The pause / won / lost menu; GameMenuUI shows the parts that fit the mode.
    static GameObject GameMenu(string name, GameObject parent, InGameCanvas canvas)
    {
        GameObject menu = Build.Obj(name, parent, false);
        GameMenuUI ui = menu.AddComponent<GameMenuUI>();
        GameObject gold = Build.Obj("GoldCount", menu), goldRecord = Build.Obj("GoldRecord", menu), medalRecord = Build.Obj("BigCoinRecord", menu);
        Text gained = Build.Text("GoldGained", gold, "0");
        gained.gameObject.AddComponent<NumberIncrementAnim>().Set("number", gained).Set("duration", 0.5f);
        GameObject watch = Build.CaptionButton("WatchAd", menu, ui.WatchAd, 21).gameObject;
        ui.Set("progressNew", Build.Obj("ProgressNew", menu)).Set("goldCount", gold).Set("watchAdButton", watch)
            .Set("progressMenu", Build.Text("ProgressMenu", menu)).Set("levelName", Build.Text("LevelName", menu)).Set("goldGained", gained)
            .Set("goldHighscore", Build.Text("GoldHighscore", goldRecord)).Set("bigCoinHighscore", Build.Text("BigCoinHighscore", medalRecord))
            .Set("adGoldReward", Build.Text("AdGoldReward", watch)).Set("goldParent", goldRecord).Set("bigCoinParent", medalRecord)
            .Set("goldNew", Build.Obj("GoldNew", goldRecord)).Set("bigCoinNew", Build.Obj("BigCoinNew", medalRecord))
            .Set("resumeButton", Build.CaptionButton("Resume", menu, canvas.ResumeGame, 18).gameObject)
            .Set("restartButton", Build.CaptionButton("Restart", menu, canvas.RestartScene, 19).gameObject).Set("vipIcon", Build.Obj("Vip", menu));
        Build.CaptionButton("Menu", menu, canvas.ReturnToMainMenu, 20);
        Build.CaptionButton("BallStore", menu, canvas.ReturnToMainMenuOpenBallstore, 3);
        Build.CaptionButton("ProductStore", menu, canvas.ReturnToMainMenuOpenAdstore, 7);
        return menu;
    }

    // Control tuning sliders with their labels, the control method switch, time and speed, frame rate.
    static void BuildDiagnostics()
    {
        GameObject diagnostics = Build.Obj("Diagnostics");
        AdjustPlayerControl adjust = diagnostics.AddComponent<AdjustPlayerControl>();
        var sliders = new (string name, float max, UnityAction<float> modify, string slider, string label)[]
        {
            ("MapDist", 12, adjust.ModifyMapDist, "mapDistValue", "mapDist"),
            ("Sensitivity", 0.05f, adjust.ModifySensitivity, "sensitivityValue", "sensitivity"),
            ("MinSens", 1, adjust.ModifyMinimumSensitivity, "minSensValue", "minSens"),
            ("SwitchDist", 1, adjust.ModifySwitchDist, "switchDistValue", "switchDist"),
        };
        foreach (var s in sliders)
        {
            Slider slider = Build.Slider(s.name, diagnostics, 0, s.max);
            slider.onValueChanged.AddListener(s.modify);
            adjust.Set(s.slider, slider).Set(s.label, Build.Text("Label", slider.gameObject));
        }
        GameObject method = Build.Obj("ControlMethod", diagnostics);
        SwitchControlMethod switcher = method.AddComponent<SwitchControlMethod>();
        method.GetComponent<Button>().onClick.AddListener(switcher.ToggleControlMethod);
        switcher.Set("methodName", Build.Text("Label", method));
        Text time = Build.Text("Time", diagnostics);
        time.gameObject.AddComponent<DisplayTime>().Set("timePassed", time);
        Text fps = Build.Text("Fps", diagnostics);
        fps.gameObject.AddComponent<FpsMonitor>().Set("fpsDisplay", fps);
    }

    // The World track along +z (ball at speed 6, 9 from z 50). With no input the ball wins at z 106;
    // steering right at the start hits the wall (z 6..7), steering left up to z 30 (the jump too) drops into the fall block.
    static void BuildWorld(int levelIdx)
    {
        LevelInfo levelInfo = BuildLevelFrame(levelIdx, 105);
        GameObject track = Build.Obj("Track");
        Color green = new Color(0.2f, 0.8f, 0.3f), blue = new Color(0.2f, 0.4f, 0.9f), grey = new Color(0.5f, 0.5f, 0.5f);

        // Floors, top at y = 0, as (x from, x to, z from, z to). The start is wider on the right for the wall's lane;
        // the jump tile is 24..25, the gap 25..28.5, the falling tiles 30..36, the moving platform 90..96.
        foreach (var (x0, x1, z0, z1) in new[] { (-1.5f, 3f, -2f, 10f), (-1.5f, 1.5f, 10f, 24f), (-1.5f, 1.5f, 28.5f, 30f),
            (-1.5f, 1.5f, 36f, 90f), (-1.5f, 2.5f, 96f, 112f) })
            TrackBox("Floor", track, new Vector3(x0, -1, z0), new Vector3(x1, 0, z1));
        // A 6 long arc 1.5 high (y = 1.5 - x * x / 6 around its top), 0.05 s after the ball reaches the tile: it lands past the gap.
        TrackBox("JumpTile", track, new Vector3(-1.5f, -1, 24), new Vector3(1.5f, 0, 25)).AddComponent<JumpTile>()
            .Set("steepness", 1.5f / 9).Set("height", 1.5f).Set("jumpDelay", 0.05f);
        // The tiles fall 1.2 s after the ball lands on the first, when it has rolled past the last.
        GameObject falling = Build.Obj("FallingTiles", track);
        TileGroup group = falling.AddComponent<TileGroup>();
        group.Tiles = Enumerable.Range(0, 3)
            .Select(i => TrackBox("Tile_" + i, falling, new Vector3(-1.5f, -1, 30 + 2 * i), new Vector3(1.5f, 0, 32 + 2 * i))).ToArray();
        foreach (GameObject tile in group.Tiles)
            tile.AddComponent<FallingTile>().Set("fallDelay", 1.2f).Set("destroyDelay", 1.5f).Set("fallSpeed", 4f)
                .Set("fallDir", Vector3.down).Set("tileGroup", group);
        GameObject platform = TrackBox("MovingPlatform", track, new Vector3(-1.5f, -1, 90), new Vector3(1.5f, 0, 96));
        platform.AddComponent<MovingPlatform>();
        platform.AddComponent<AnimBlock>().Set("anim", platform.AddComponent<Animator>()).Set("stateName", "Sway");
        platform.AddComponent<ActivateCameraShake>();

        TrackBox("Wall", track, new Vector3(1.5f, 0, 6), new Vector3(3, 1.5f, 7)).AddComponent<CollisionDetection>();
        TrackBox("FallBlock", track, new Vector3(-4, -3, -2), new Vector3(-1.5f, 1, 30), true).AddComponent<FallBlock>();
        // Blocks the way unless the trigger at z 74 has lowered it into the ground.
        GameObject barrier = TrackBox("Barrier", track, new Vector3(-1.5f, 0, 84), new Vector3(2.5f, 1.5f, 84.5f));
        barrier.AddComponent<CollisionDetection>();
        PositionChange lower = barrier.AddComponent<PositionChange>().Set("localPosDeltas", new[] { new Vector3(0, -2, 0) }).Set("delay", 0.2f);

        int golds = LevelInfo.GetConfigValue<int>(levelIdx, "gold_count"), bigs = LevelInfo.GetConfigValue<int>(levelIdx, "big_coin_count");
        for (int i = 0; i < golds; i++)
            Coin<CollectGold>("Gold_" + i, track, new Vector3(0, 0.5f, 11 + i), "goldObject");
        // The second big coin hangs at the top of the jump.
        Vector3[] spots = { new Vector3(0, 0.5f, 18), new Vector3(0, 2, 27), new Vector3(0, 0.5f, 94) };
        levelInfo.Set("bigCoins", Enumerable.Range(0, bigs).Select(i =>
        {
            Vector3 spot = i < spots.Length ? spots[i] : new Vector3(0, 0.5f, 97 + i);
            CollectBigCoin coin = Coin<CollectBigCoin>("BigCoin_" + i, track, spot, "bigCoinObject");
            return coin.Set("meshRenderers", coin.GetComponentsInChildren<MeshRenderer>())
                .Set("collected", new Material { name = "Collected", color = grey });
        }).ToArray());

        // Trigger gates across the track, made in this order: name, z, what it does. The colour palette has one colour,
        // so the gate always matches the ball and a run without input always ends the same.
        SwitchBallColor toGreen = null;
        ColorCheckBlock check = null;
        var gates = new (string name, float z, Action<GameObject> add)[]
        {
            ("SwitchColor", 38, g => toGreen = g.AddComponent<SwitchBallColor>().Set("colors", new[] { green })),
            ("ColorGate", 44, g => check = ColorGate(g)),
            ("ColorGroup", 40, g => g.AddComponent<ColorBlockGroup>().Set("switchBallColor", toGreen).Set("colorCheckBlocks", new[] { check })),
            ("SwitchColorBack", 46, g => g.AddComponent<SwitchBallColor>().Set("colors", new[] { blue })),
            ("SpeedUp", 50, g => g.AddComponent<ChangeSpeedBlock>().Set("modifiedSpeed", 9f).Set("effectOn", true)),
            ("CameraMidpoint", 54, g => g.AddComponent<ChangeCameraMidpointX>().Set("midpointX", 1.5f)),
            ("ControlOff", 56, g => g.AddComponent<PlayerControlBlock>().Set("state", false)),
            ("Push", 60, g => g.AddComponent<AddForceBlock>().Set("force", new Vector3(0, 4, 0)).Set("forceMode", ForceMode.VelocityChange)),
            ("ControlOn", 70, g => g.AddComponent<PlayerControlBlock>().Set("state", true)),
            ("LowerBarrier", 74, g => Mechanism(g, lower, "ChangePosition", 0)),
            ("PlatformAnim", 88, g => Mechanism(g, platform.GetComponent<AnimBlock>(), "PlayAnim", 0)),
            ("PlatformShake", 88, g => Mechanism(g, platform.GetComponent<ActivateCameraShake>(), "ShakeCamera", 0.3f)),
            ("PlatformTrigger", 88, g => Mechanism(g, platform.GetComponent<MovingPlatform>(), "Trigger", 0)),
            ("Turn", 98, g => g.AddComponent<ChangeDirectionBlock>().Set("direction", new Vector3(0.1f, 0, 1))),
            ("Win", 106, g => g.AddComponent<WinBlock>()),
        };
        foreach (var (name, z, add) in gates)
            add(TrackBox(name, track, new Vector3(-1.5f, 0, z), new Vector3(2.5f, 2, z + 0.5f), true));

        // Beside the track: a platform sliding between x 3 and 5, its animation following; pillars combined into one mesh.
        GameObject ricochet = Build.Obj("Ricochet", track, new Vector3(4, 0, 80));
        RicochetingPlatform slider = ricochet.AddComponent<RicochetingPlatform>().Set("initialDir", Vector3.right)
            .Set("leftEndX", 3f).Set("rightEndX", 5f).Set("maxSpeed", 3f).Set("minSpeed", 1f);
        ricochet.AddComponent<AnimSwitcher>().Set("stateNames", new[] { "Right", "Left" }).Set("anim", ricochet.AddComponent<Animator>())
            .Set("platform", slider);
        GameObject scenery = Build.Obj("Scenery", track, new Vector3(-4, 0, 60));
        scenery.AddComponent<CombineChildren>();
        var stone = new Material { name = "Stone", color = grey };
        Vector3[] corners = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)).ToArray();
        var cube = new Mesh { name = "Cube", vertices = corners };
        for (int i = 0; i < 3; i++)
        {
            GameObject pillar = Build.Obj("Pillar_" + i, scenery, new Vector3(0, 1, 4 * i));
            pillar.AddComponent<MeshFilter>().sharedMesh = cube;
            pillar.AddComponent<MeshRenderer>().sharedMaterial = stone;
        }
    }

    // A box collider from corner min to corner max; the track sits at the origin, so these are world places.
    static GameObject TrackBox(string name, GameObject parent, Vector3 min, Vector3 max, bool trigger = false)
    {
        GameObject go = Build.Obj(name, parent, (min + max) * 0.5f);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = max - min;
        box.isTrigger = trigger;
        return go;
    }

    // A trigger sphere with its model and its floating "+amount" text (hidden until collected).
    static T Coin<T>(string name, GameObject parent, Vector3 position, string modelField) where T : MonoBehaviour
    {
        GameObject coin = Build.Obj(name, parent, position);
        coin.AddComponent<SphereCollider>().isTrigger = true;
        GameObject model = Build.Obj("Model", coin);
        model.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Coin", color = Color.yellow };
        return coin.AddComponent<T>().Set("textMesh", Build.Obj("Text", coin, false).AddComponent<TextMesh>()).Set(modelField, model);
    }

    // The colour gate: its mesh takes the colour ColorBlockGroup gives it, its animation plays when the ball passes.
    static ColorCheckBlock ColorGate(GameObject gate)
    {
        MeshRenderer mesh = Build.Obj("Mesh", gate).AddComponent<MeshRenderer>();
        mesh.sharedMaterial = new Material { name = "Gate" };
        return gate.AddComponent<ColorCheckBlock>().Set("meshRenderer", mesh).Set("anim", gate.AddComponent<Animator>()).Set("stateName", "Open");
    }

    // A trigger that calls method on target by name after delay.
    static void Mechanism(GameObject trigger, MonoBehaviour target, string method, float delay)
    {
        trigger.AddComponent<TriggerBlock>().Set("mechanisms", new[] { target }).Set("methodName", method).Set("delayTime", delay);
    }
}
