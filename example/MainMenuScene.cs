// The MainMenu scene: the start-up objects, then a phone and a tablet canvas built alike; CanvasSwitcher
// keeps one of them, so only that canvas' MainMenuUI and windows run.
using TELVEREN.Diagnostics;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] Products = { "remove_ad", "unlock_levels", "vip" };

    static partial void RegisterMainMenu()
    {
        Host.RegisterScene("MainMenu", BuildMainMenu);
    }

    static void BuildMainMenu()
    {
        Build.Obj("ClientInit").AddComponent<ClientInit>();
        Build.Obj("ConfigLoader").AddComponent<ConfigLoader>();
        // SaveData's Start subscribes to tamper alerts before LocaleLoader's reads the first saved value.
        Build.Obj("SaveData").AddComponent<SaveData>();
        Build.Obj("LocaleLoader").AddComponent<LocaleLoader>();
        Build.Obj("LogListener").AddComponent<LogListener>();
        // IAPHandler's and AutoReportLeaderboard's Start keep their objects over scene loads
        // (PlayGamesAPI rides along) and destroy the copies a later MainMenu load brings.
        Build.Obj("IAPHandler").AddComponent<IAPHandler>();
        GameObject playGames = Build.Obj("PlayGames");
        playGames.AddComponent<PlayGamesAPI>();
        playGames.AddComponent<AutoReportLeaderboard>();
        // The canvases start inactive; the switcher's Awake turns on the one for this screen.
        CanvasSwitcher switcher = Build.Obj("CanvasSwitcher").AddComponent<CanvasSwitcher>();
        switcher.Set("canvasPhone", MenuCanvas("Canvas_Phone")).Set("canvasTablet", MenuCanvas("Canvas_Tablet"));
    }

    static GameObject MenuCanvas(string name)
    {
        GameObject canvas = Build.Obj(name, null, false);
        MainMenuUI menu = canvas.AddComponent<MainMenuUI>();
        GameObject main = Build.Obj("MainMenuWindow", canvas);
        GameObject levels = Build.Obj("LevelSelectWindow", canvas, false);
        GameObject ballSelect = Build.Obj("BallSelectWindow", canvas, false);
        GameObject ballShop = Build.Obj("BallShopWindow", canvas, false);
        GameObject products = Build.Obj("ProductShopWindow", canvas, false);
        GameObject settings = Build.Obj("SettingsWindow", canvas, false);

        Build.Image("Logo", main).gameObject.AddComponent<LocaleImageReplace>()
            .Set("english", new Sprite { name = "logo_english" })
            .Set("cnSimplified", new Sprite { name = "logo_cn_simplified" })
            .Set("cnTraditional", new Sprite { name = "logo_cn_traditional" });
        Button play = Build.CaptionButton("Play", main, Open(main, levels), 1);
        play.onClick.AddListener(menu.DonotShowBallAndAdShopUplonLoad);
        Build.CaptionButton("Endless", main, menu.StartEndlessMode, 2);
        Build.CaptionButton("Review", main, () => menu.OpenReviewUrl(null), 15);
        Build.CaptionButton("Achievements", main, menu.OpenAchievement, 25);
        Build.CaptionButton("Leaderboard", main, menu.OpenLeaderboard, 26);
        Build.CaptionButton("BallShop", main, Open(main, ballShop), 3);
        Build.CaptionButton("ProductShop", main, Open(main, products), 7);
        Build.CaptionButton("Settings", main, Open(main, settings), 6);

        BuildLevelSelect(levels, ballSelect);
        BuildBallSelect(ballSelect);
        BuildBallShop(ballShop);
        SettingsUI settingsUI = BuildSettings(canvas, settings);
        foreach (string id in Products)
        {
            GameObject item = Build.Obj(id, products);
            IAPTemplate iap = item.AddComponent<IAPTemplate>();
            iap.Set("productID", id).Set("description", Build.Text("Description", item)).Set("purchased", Build.Obj("Purchased", item, false));
            Build.Button("Buy", item, iap.Purchase);
        }
        Build.CaptionButton("Restore", products, settingsUI.RestorePurchase, 27);
        foreach (GameObject window in new[] { levels, ballShop, products, settings })
            Build.CaptionButton("Back", window, Open(window, main), 8).onClick.AddListener(menu.DonotShowBallAndAdShopUplonLoad);

        GameObject box = Build.Obj("ConfirmWindow", canvas, false);
        ConfirmWindow confirm = box.AddComponent<ConfirmWindow>().Set("message", Build.Text("Message", box));
        Build.CaptionButton("OK", box, () => box.SetActive(false), 9);

        GameObject fps = Build.Obj("Fps", canvas);
        fps.AddComponent<FpsMonitor>().Set("fpsDisplay", fps.GetComponent<Text>());

        menu.Set("confirmWindow", confirm).Set("googlePlayIcon", Build.Obj("GooglePlayIcon", main)).Set("iosIcon", Build.Obj("IosIcon", main))
            .Set("mainMenuWindow", main).Set("levelSelectWindow", levels).Set("ballShopWindow", ballShop).Set("adShopWindow", products)
            .Set("version", Build.Text("Version", main));
        return canvas;
    }

    // Level groups of 4 on pages of a scroll view; the entries' Start buttons call their own LevelSelectTemplate.
    static void BuildLevelSelect(GameObject window, GameObject ballSelect)
    {
        const int pageCount = 2;
        Image background = Build.Image("Background", window);
        ScrollRect scroll = Build.Obj("ScrollView", window).AddComponent<ScrollRect>();
        scroll.gameObject.AddComponent<SliderControl>().Set("scrollRect", scroll).Set("pageCount", pageCount);
        // ColorLerp sits before LevelSelectUI on the window, so it is set up when LevelSelectUI's Start turns on the saved page.
        ColorLerp lerp = window.AddComponent<ColorLerp>().Set("targetSprite", background)
            .Set("colors", new[] { new Color(0.2f, 0.4f, 0.8f), new Color(0.8f, 0.3f, 0.2f) });
        scroll.onValueChanged.AddListener(lerp.LerpColor);
        GameObject grid = Build.Obj("Grid", scroll.gameObject);

        GameObject group = Build.Obj("GroupTemplate", window, false);
        LevelSelectGroupTemplate g = group.AddComponent<LevelSelectGroupTemplate>();
        g.background = Build.Image("GroupBackground", group);
        g.currentBall = Build.Image("CurrentBall", group);
        g.grid = Build.Obj("Levels", group);

        GameObject entry = Build.Obj("LevelTemplate", window, false);
        LevelSelectTemplate level = entry.AddComponent<LevelSelectTemplate>();
        GameObject locked = Build.Obj("Locked", entry, false);
        level.Set("progressSlider", Build.Slider("ProgressBar", entry, 0, 1)).Set("levelName", Build.Text("Name", entry))
            .Set("goldHighscore", Build.Text("Count", Build.Obj("Gold", entry))).Set("medalHighscore", Build.Text("Count", Build.Obj("Medal", entry)))
            .Set("progressHighscore", Build.Text("Count", Build.Obj("Progress", entry)))
            .Set("medalUnlockCount", Build.Text("Count", locked)).Set("locked", locked);
        Build.Button("Start", entry, level.StartLevel);

        // Page toggles that act as one group, as a ToggleGroup would: turning one on turns the others off
        // and puts the scroll view at its page.
        GameObject pages = Build.Obj("Pages", window);
        var toggles = new Toggle[pageCount];
        for (int i = 0; i < toggles.Length; i++)
        {
            int page = i;
            toggles[i] = Build.Toggle("Page_" + i, pages, on =>
            {
                for (int j = 0; on && j < toggles.Length; j++)
                    if (j != page) toggles[j].isOn = false;
                if (on)
                    scroll.horizontalNormalizedPosition = page / (pageCount - 1f);
            });
        }
        toggles[0].isOn = true;

        window.AddComponent<LevelSelectUI>().Set("grid", grid).Set("template", group).Set("subTemplate", entry)
            .Set("bigCoinCount", Build.Text("BigCoinCount", window)).Set("toggles", toggles);
        Build.CaptionButton("SelectBall", window, () => ballSelect.SetActive(true), 14);
    }

    // Lists the owned balls; each entry's Toggle selects it.
    static void BuildBallSelect(GameObject window)
    {
        BallSelectUI ui = window.AddComponent<BallSelectUI>();
        var grid = new GameObject("Grid", typeof(RectTransform));
        grid.transform.SetParent(window.transform, false);
        GameObject template = Build.Obj("BallTemplate", window, false);
        BallSelectTemplate ball = template.AddComponent<BallSelectTemplate>();
        Toggle toggle = template.AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(ball.SelectBall);
        ball.Set("ballName", Build.Text("Name", template)).Set("ballSelectUI", ui).Set("ballPicture", Build.Image("Picture", template))
            .Set("selected", Build.Obj("Selected", template, false)).Set("toggle", toggle);
        ui.Set("template", template).Set("grid", grid);
        Build.CaptionButton("Back", window, () => window.SetActive(false), 8);
    }

    // Ball tiles with a Buy button and an ad tile with a Watch button; the gold label counts up or down.
    static void BuildBallShop(GameObject window)
    {
        ShopUI shop = window.AddComponent<ShopUI>();
        Text gold = Build.Text("GoldCount", window, "0");
        gold.gameObject.AddComponent<NumberIncrementAnim>().Set("number", gold).Set("duration", 1f);
        GameObject grid = Build.Obj("Grid", window);

        GameObject tile = Build.Obj("BallTemplate", window, false);
        BallModelTemplate model = tile.AddComponent<BallModelTemplate>();
        model.Set("ballName", Build.Text("Name", tile)).Set("unlockCountText", Build.Text("Price", tile))
            .Set("purchaseIcon", Build.Image("Icon", tile)).Set("ballPicture", Build.Image("Picture", tile))
            .Set("purchased", Build.Obj("Purchased", tile, false)).Set("locked", Build.Obj("Locked", tile, false))
            .Set("gemSprite", new Sprite { name = "gem" }).Set("medalSprite", new Sprite { name = "medal" });
        Build.Button("Buy", tile, model.TryPurchaseBall);

        GameObject adTile = Build.Obj("AdTemplate", window, false);
        adTile.AddComponent<BallShopAdTemplate>().Set("adGoldGain", Build.Text("Gain", adTile));
        Build.CaptionButton("Watch", adTile, shop.WatchAd, 21);

        shop.Set("bigCoinCount", Build.Text("BigCoinCount", window)).Set("goldCount", gold).Set("grid", grid)
            .Set("template", tile).Set("adTemplate", adTile);
    }

    // SettingsUI sits on the canvas, which is active at load, so its Start seeds the sound settings of a new save.
    static SettingsUI BuildSettings(GameObject canvas, GameObject window)
    {
        SettingsUI settings = canvas.AddComponent<SettingsUI>();
        settings.Set("soundEffectOn", Build.Obj("SoundEffectOn", window)).Set("bgmOn", Build.Obj("MusicOn", window));
        Build.Label(window, 28);
        foreach (string locale in new[] { LocaleLoader.ENGLISH, LocaleLoader.CN_SIMPLIFIED, LocaleLoader.CN_TRADITIONAL })
            Build.Button(locale, window, () => settings.ChangeLocale(locale));
        Build.CaptionButton("SoundEffect", window, settings.ToggleSoundEffect, 10);
        Build.CaptionButton("Music", window, settings.ToggleBgm, 11);
        Build.CaptionButton("Restore", window, settings.RestorePurchase, 27);
        Build.CaptionButton("ClearData", window, settings.ClearPlayerData, 16);
        Build.CaptionButton("AddGold", window, settings.AddGold, 17);
        return settings;
    }

    static UnityAction Open(GameObject from, GameObject to)
    {
        return () =>
        {
            from.SetActive(false);
            to.SetActive(true);
        };
    }
}
