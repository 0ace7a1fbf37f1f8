/*
 * Assembles the whole playable scene in code: a camera, one GameObject per manager component, four
 * walls, the prefabs that managers clone at run time, and a canvas holding the main menu, the
 * gameplay UI and every popup. It then fills each manager's public fields with the objects it
 * works on. Prefabs are built like any other object and then passed to Scene.Prefab, which takes
 * their whole tree out of the scene list so that loading the scene does not wake them. Buttons get
 * their click listeners here, while paid shop products reach their handlers through an IAPButton.
 * Host calls Build before Scene.Load, so no Awake or OnEnable fires while fields are still being
 * set.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that Unity would load: the camera, one object for each manager, the
/// canvas with every menu and popup, the prefabs, and each button's listeners. Sprites, clips and
/// materials are blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Number of colour themes. One fill, obstacle and background prefab, one pen sprite and one
    /// colour-selector button are made per theme, and theme.colors lists exactly three colours to
    /// match; the ball prefabs use their own literal 3 instead.
    /// </summary>
    const int Themes = 3;

    /// <summary>
    /// Must run while the scene is not yet playing, so that each AddComponent skips Awake and
    /// OnEnable and every manager first sees its fields at Scene.Load. Objects enter Scene.objects
    /// in the order they are created here, and name lookups scan them in that order.
    /// </summary>
    public static void Build()
    {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 5f;
        camera.transform.position = new Vector3(0, 0, -10);

        // Each manager lives on its own root GameObject named after it. The locals are kept so
        // that later steps can wire one manager's fields to objects made for another.
        var game = Obj("GameManager").AddComponent<GameManager>();
        var ui = Obj("UIManager").AddComponent<UIManager>();
        var audio = Obj("AudioManager").AddComponent<AudioManager>();
        var coins = Obj("CoinManager").AddComponent<CoinManager>();
        var score = Obj("ScoreManager").AddComponent<ScoreManager>();
        var ink = Obj("InkManager").AddComponent<InkManager>();
        var draw = Obj("DrawController").AddComponent<DrawController>();
        var pooler = Obj("ObjectPooler").AddComponent<ObjectPooler>();
        var theme = Obj("ThemeManager").AddComponent<ThemeManager>();
        var rewards = Obj("RewardsManager").AddComponent<RewardsManager>();
        var shop = Obj("ShopManager").AddComponent<ShopManager>();
        var walls = Obj("WallManager").AddComponent<WallManager>();
        Obj("Play").AddComponent<Play>();

        // Two child AudioSources, one for effects and one for music; the host's status line
        // reports music as on only while musicSource is playing and not muted.
        audio.efxSource = Obj("Effects", audio.transform).AddComponent<AudioSource>();
        audio.musicSource = Obj("Music", audio.transform).AddComponent<AudioSource>();
        // Every public AudioClip field of AudioManager gets a blank clip named after the field, so
        // no clip is left null and a new clip field needs no change here.
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(audio, new AudioClip { name = field.Name });
        }

        // The left, right and top walls are solid boxes tagged Wall, so a hit reflects the ball's
        // velocity. The bottom wall has its own tag and is made a trigger, so touching it sends
        // OnTriggerEnter2D instead of a bounce.
        walls.wall1 = Wall("WallLeft", "Wall");
        walls.wall2 = Wall("WallRight", "Wall");
        walls.wall3 = Wall("WallBottom", "BottomWall");
        walls.wall3.GetComponent<Collider2D>().isTrigger = true;
        walls.wall4 = Wall("WallTop", "Wall");

        // Prefabs: three balls, and a refill, an obstacle and a background effect per theme.
        game.ballPrefabs = Enumerable.Range(0, 3).Select(i => Prefab(Body<CircleCollider2D>("Ball" + i, "Player", false), o =>
        {
            // Each ball prefab is a non-trigger circle tagged Player with a Ball and a
            // Rigidbody2D; Host.Ball finds the ball in play by its Ball component.
            o.AddComponent<Ball>();
            o.AddComponent<Rigidbody2D>();
        })).ToArray();
        // Fill pickups are trigger boxes with no script of their own, so touching one only reaches
        // the ball's OnTriggerEnter2D. Obstacles are solid boxes carrying an Obstacle component.
        game.fillPrefabs = Enumerable.Range(0, Themes).Select(i => Prefab(Body<BoxCollider2D>("Fill" + i, "Fill", true), null)).ToArray();
        game.obstaclePrefabs = Enumerable.Range(0, Themes).Select(i => Prefab(Body<BoxCollider2D>("Obstacle" + i, "Obstacle", false), o => o.AddComponent<Obstacle>())).ToArray();
        theme.backgroundEffects = Enumerable.Range(0, Themes).Select(i => Prefab(Obj("Background" + i), o => o.AddComponent<ParticleSystem>())).ToArray();

        // The Line component is pointed at the prefab's own LineRenderer and EdgeCollider2D.
        // Instantiate remaps such references, so each drawn line gets its own renderer and
        // collider rather than the prefab's.
        draw.linePrefab = Prefab(Obj("Line"), o =>
        {
            o.tag = "Line";
            var line = o.AddComponent<Line>();
            line.currentLineRenderer = o.AddComponent<LineRenderer>();
            line.currentEdgeCollider2D = o.AddComponent<EdgeCollider2D>();
        });
        pooler.hitPrefab = Prefab(Obj("HitEffect"), o => o.AddComponent<ParticleSystem>());
        // Two coin layouts for the pooler: index 0 is a single coin, index 1 a row of three.
        pooler.coinPrefabs = new[] { CoinGroup("CoinSingle", 1), CoinGroup("CoinRow", 3) };
        rewards.explosionPrefab = Prefab(Obj("Explosion"), o => o.AddComponent<ParticleSystem>());

        // The two spike renderers are scene objects, not prefabs. ThemeManager holds them as
        // renderers and GameManager holds their GameObjects.
        theme.spikes = new[] { Obj("SpikesTop").AddComponent<SpriteRenderer>(), Obj("SpikesBottom").AddComponent<SpriteRenderer>() };
        game.spikes = theme.spikes.Select(r => r.gameObject).ToArray();
        // One colour per theme, in theme index order: blue, red and green.
        theme.colors = new[] { new Color(0.2f, 0.6f, 1f, 1f), new Color(1f, 0.4f, 0.4f, 1f), new Color(0.4f, 0.9f, 0.5f, 1f) };
        theme.penSprites = Enumerable.Range(0, Themes).Select(i => new Sprite { name = "Pen" + i }).ToArray();

        // The canvas: main menu, gameplay UI and the popups.
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<TabletFix>();
        Transform c = canvas.transform;

        // The coin label sits on the canvas, and its transform is also handed to
        // rewards.coinPosition further down.
        coins.coinText = Label("CoinLabel", c);
        coins.startCoins = 20;
        // The score label is a world-space TextMesh outside the canvas. UIManager holds its
        // GameObject, which starts hidden.
        score.scoreLabel = Obj("ScoreLabel").AddComponent<TextMesh>();
        ui.scoreLabel = score.scoreLabel.gameObject;
        ui.scoreLabel.SetActive(false);

        // The main menu and its start prompt are created active, so they show once the scene
        // loads. Most of the menus below are created inactive.
        ui.menuMain = Obj("MainMenu", c);
        Text title = Label("Title", ui.menuMain.transform);
        ui.startMenu = Obj("StartMenu", ui.menuMain.transform);
        Label("TapToPlay", ui.startMenu.transform, "Tap to play");
        ui.middleButtons = Obj("MiddleButtons", ui.menuMain.transform);
        Transform m = ui.middleButtons.transform;
        // These buttons open a popup by calling the matching UIManager state method with true;
        // each close button further down calls the same method with false.
        Btn("Balls", m, () => ui.MenuBallSelectorChangeState(true));
        Btn("Colors", m, () => ui.MenuColorSelectorChangeState(true));
        ui.shopButton = Btn("Shop", m, () => ui.MenuShopChangeState(true));
        Btn("Settings", m, () => ui.MenuSettingsChangeState(true));
        Btn("Rate", m, ui.ButtonRateClicked);
        Btn("Leaderboard", m, ui.ButtonLeaderboardClicked);
        Btn("VideoCoins", m, ui.ButtonWatchVideoForCoinsClicked);
        // The free-spin and free-gift buttons each get an Animator and a child timer label, which
        // RewardsManager receives along with the click handler.
        Button freeSpin = Btn("FreeSpin", m, rewards.ButtonFreeSpinClicked);
        rewards.buttonSpinAn = freeSpin.gameObject.AddComponent<Animator>();
        rewards.wheelRewardTimer = Label("WheelTimer", freeSpin.transform);
        Button freeGift = Btn("FreeGift", m, rewards.ButtonFreeGiftClicked);
        rewards.buttonGiftAn = freeGift.gameObject.AddComponent<Animator>();
        rewards.giftRewardTimer = Label("GiftTimer", freeGift.transform);
        // BuyPrice and Arrow take a theme flag: false for the balls entry, true for the themes
        // entry. The hint arrows start with both image and animator disabled.
        ui.priceBalls = Price("PriceBalls", m, false);
        ui.priceThemes = Price("PriceThemes", m, true);
        Hint("HintBalls", m, false);
        Hint("HintThemes", m, true);

        // The gameplay UI starts inactive, so Scene.Load does not wake its components; they wake
        // when it is first activated. Pause pauses the game first and then opens the pause menu.
        ui.gameplayUI = Obj("GameplayUI", c, false);
        Button pause = Btn("Pause", ui.gameplayUI.transform, () => { ui.PauseGame(); ui.MenuPauseChangeState(true); });
        ink.indicator = Obj("InkIndicator", ui.gameplayUI.transform);
        var indicator = ink.indicator.AddComponent<InkIndicator>();
        indicator.animator = ink.indicator.AddComponent<Animator>();
        indicator.clip = ink.indicator.AddComponent<Animation>();
        theme.inkIndicator = ink.indicator.AddComponent<Image>();
        // One Image is shared by InkManager and ThemeManager, so a change from either applies to
        // the same object.
        ink.fillIndicator = theme.inkFill = Obj("InkFill", ink.indicator.transform).AddComponent<Image>();
        theme.penSprite = Obj("Pen", ui.gameplayUI.transform).AddComponent<Image>();

        ui.menuBallSelector = Obj("BallSelector", c, false);
        // One selector entry per ball prefab, named by its index. The button is made without a
        // listener because SelectBall has to exist first, and its own background Image is hidden.
        // The names "0" to "2" repeat in the colour selector, and Host.Click takes the first
        // active match, so with both selectors open the ball entry wins.
        for (int i = 0; i < game.ballPrefabs.Length; i++)
        {
            var item = Btn(i.ToString(), ui.menuBallSelector.transform, null).gameObject.AddComponent<SelectBall>();
            item.gameObject.GetComponent<Button>().onClick.AddListener(item.SelectBallClick);
            item.gameObject.GetComponent<Image>().enabled = false;
            item.ballImage = Obj("Ball", item.transform).AddComponent<Image>();
            item.lockObject = Obj("Lock", item.transform);
        }
        Btn("CloseBalls", ui.menuBallSelector.transform, () => ui.MenuBallSelectorChangeState(false));

        ui.menuColorSelector = Obj("ColorSelector", c, false);
        // Same pattern per theme, with a frame and a colour image for each SelectColorButton.
        for (int i = 0; i < Themes; i++)
        {
            var item = Btn(i.ToString(), ui.menuColorSelector.transform, null).gameObject.AddComponent<SelectColorButton>();
            item.gameObject.GetComponent<Button>().onClick.AddListener(item.ThemeClicked);
            item.frame = Obj("Frame", item.transform).AddComponent<Image>();
            item.img = Obj("Color", item.transform).AddComponent<Image>();
            item.lockObject = Obj("Lock", item.transform);
        }
        Btn("CloseColors", ui.menuColorSelector.transform, () => ui.MenuColorSelectorChangeState(false));

        ui.menuShop = Obj("ShopMenu", c, false);
        Transform s = ui.menuShop.transform;
        // Two coin packs, each with a product id, a displayed price and a coin amount. Their price
        // and coin labels go into arrays sized to the number of packs, at the same index as the
        // pack.
        shop.consumables = new[]
        {
            new IAPConsumableObject { id = "coins_small", currency = "$0.99", value = 100 },
            new IAPConsumableObject { id = "coins_large", currency = "$2.99", value = 500 },
        };
        shop.nonconsumables = new[] { "remove_ads", "unlock_all_balls", "unlock_all_colors" };
        shop.buttonShopTexts = new Text[shop.consumables.Length];
        shop.shopCoinTexts = new Text[shop.consumables.Length];
        for (int i = 0; i < shop.consumables.Length; i++)
        {
            // A fresh copy of i for the lambda. Capturing i itself would give every pack's
            // listener the loop's final value 2, which is outside the two-element arrays.
            int pack = i;
            // ShopManager's handler is a purchase-complete listener on the IAPButton, not a click
            // listener, so it runs only when the purchase reports done.
            Transform button = Product("Pack" + i, s, shop.consumables[i].id, () => shop.ButtonBuyCoinsClicked(pack)).transform;
            shop.buttonShopTexts[i] = Label("Price", button);
            shop.shopCoinTexts[i] = Label("Coins", button);
        }
        // The three non-consumables are picked by index, so shop.nonconsumables must keep the
        // order remove ads, all balls, all colours.
        ui.noAdsButton = Product("RemoveAds", s, shop.nonconsumables[0], shop.ButtonRemoveAdsClicked);
        ui.buyAllBallsButton = Product("UnlockAllBalls", s, shop.nonconsumables[1], shop.UnlockAllBallsClicked);
        ui.buyAllColorsButton = Product("UnlockAllColors", s, shop.nonconsumables[2], shop.UnlockAllColorsClicked);
        Btn("Restore", s, shop.ButtonRestoreClicked);
        Btn("CloseShop", s, () => ui.MenuShopChangeState(false));

        ui.menuSettings = Obj("SettingsMenu", c, false);
        Btn("MuteMusic", ui.menuSettings.transform, audio.MuteMusic);
        Btn("MuteEffects", ui.menuSettings.transform, audio.MuteEfx);
        Btn("CloseSettings", ui.menuSettings.transform, () => ui.MenuSettingsChangeState(false));

        // The gift popup and its star effect both start inactive.
        ui.menuGift = Obj("GiftMenu", c, false);
        Transform g = ui.menuGift.transform;
        rewards.giftButton = Btn("Gift", g, rewards.GiftClicked).gameObject;
        rewards.giftAnimator = rewards.giftButton.AddComponent<Animator>();
        rewards.starsPof = Obj("StarsPof", g, false);
        rewards.starsPof.AddComponent<ParticleSystem>();
        rewards.giftCoinText = Label("GiftCoins", g);
        rewards.buttonDoubleGift = Btn("DoubleGift", g, rewards.ButtonDoubleCoinsGiftClicked).gameObject;
        Btn("CloseGift", g, () => ui.MenuGiftChangeState(false));

        ui.freeSpin = Obj("Wheel", c, false);
        Transform w = ui.freeSpin.transform;
        rewards.wheel = Obj("WheelBody", w);
        rewards.circle = Obj("Circle", rewards.wheel.transform);
        // The spin curve eases from 0 to 1 at both ends; coinRewards holds eight coin amounts.
        rewards.wheelSpinningCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        rewards.coinRewards = new[] { 5, 10, 15, 20, 25, 30, 40, 50 };
        rewards.spinButton = Btn("Spin", w, rewards.TurnWheel).gameObject;
        rewards.closeButton = Btn("CloseWheel", w, () => ui.FreeSpinState(false)).gameObject;
        rewards.claimRewardButton = Btn("Claim", w, rewards.ClaimReward).gameObject;
        rewards.doubleRewardButton = Btn("DoubleReward", w, rewards.DoubleReward).gameObject;
        // Claim and double-reward start hidden, so only Spin and CloseWheel show when the wheel
        // popup first opens.
        rewards.claimRewardButton.SetActive(false);
        rewards.doubleRewardButton.SetActive(false);
        // Both reward icons start inactive, with their Animator disabled and a Lerper attached.
        rewards.rewardIcon = RewardIcon("RewardIcon", w);
        rewards.rewardIcon2 = RewardIcon("RewardIcon2", w);
        rewards.rewardIconStartPosition = Obj("RewardIconStart", w).transform;
        rewards.rewardIcon2StartPosition = Obj("RewardIcon2Start", w).transform;
        rewards.coinPosition = coins.coinText.transform;

        ui.menuPreGameover = Obj("ContinueMenu", c, false);
        game.clockSand = Obj("ClockSand", ui.menuPreGameover.transform).AddComponent<Image>();
        // Both continue buttons call their UIManager handler first and then game.NewGame(true), in
        // that order.
        ui.buttonContinue = Btn("Continue", ui.menuPreGameover.transform, () => { ui.ContinueClicked(); game.NewGame(true); }).gameObject;
        Btn("VideoContinue", ui.menuPreGameover.transform, () => { ui.ButtonVideoContinueClicked(); game.NewGame(true); });

        ui.menuGameover = Obj("GameoverMenu", c, false);
        score.currentScoreText = Label("Score", ui.menuGameover.transform);
        score.bestScoreText = Label("Best", ui.menuGameover.transform);

        ui.menuPause = Obj("PauseMenu", c, false);
        Btn("Resume", ui.menuPause.transform, () => { ui.PauseGame(); ui.MenuPauseChangeState(false); });
        Btn("Home", ui.menuPause.transform, ui.Home);

        // The privacy popup is created active, so it is already open at start. OK closes it after
        // OkClick runs, while Accept only calls AcceptClick.
        ui.menuPrivacyPolicy = Obj("PrivacyPopup", c);
        var privacy = ui.menuPrivacyPolicy.AddComponent<PrivacyPolicy>();
        privacy.accept = Btn("Accept", ui.menuPrivacyPolicy.transform, privacy.AcceptClick).gameObject;
        privacy.ok = Btn("OK", ui.menuPrivacyPolicy.transform, () => { privacy.OkClick(); ui.menuPrivacyPolicy.SetActive(false); }).gameObject;
        privacy.check = Obj("Check", privacy.accept.transform);
        privacy.color1 = new Color(0.6f, 0.6f, 0.6f, 1f);
        privacy.color2 = new Color(0.2f, 0.8f, 0.3f, 1f);
        privacy.privacyPolicyLink = "https://example.com/privacy-policy";
        Btn("PrivacyPolicy", ui.menuPrivacyPolicy.transform, privacy.PrivacyPolicyClick);

        // Theme colours are applied to the pause button's Image, the clock sand, the title and the
        // current-score text.
        theme.colorElements = new[] { pause.GetComponent<Image>(), game.clockSand };
        theme.colorText = new[] { title, score.currentScoreText };
    }

    /// <summary>
    /// Every object here is made through this helper, and a null parent leaves it at the root.
    /// Before the scene plays, passing false only stores the flag; nothing wakes until Scene.Load
    /// or a later SetActive(true).
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// setup runs first, while the object is still in the scene list; then Scene.Prefab takes the
    /// object and all its children out of it. A null setup adds nothing.
    /// </summary>
    static GameObject Prefab(GameObject go, Action<GameObject> setup)
    {
        setup?.Invoke(go);
        return Scene.Prefab(go);
    }

    /// <summary>
    /// A physics body: the tag, a collider of type T with the given trigger flag, and a
    /// SpriteRenderer.
    /// </summary>
    static GameObject Body<T>(string name, string tag, bool trigger) where T : Collider2D, new()
    {
        GameObject go = Obj(name);
        go.tag = tag;
        go.AddComponent<T>().isTrigger = trigger;
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Wall(string name, string tag)
    {
        return Body<BoxCollider2D>(name, tag, false);
    }

    // A pooled coin group: its children each carry a Coin.
    static GameObject CoinGroup(string name, int count)
    {
        GameObject group = Obj(name);
        for (int i = 0; i < count; i++)
        {
            GameObject child = Body<PolygonCollider2D>("Coin", "Coin", true);
            child.transform.SetParent(group.transform);
            // Centres the row on the group with 0.5 spacing: a count of 3 gives x = -0.5, 0 and
            // 0.5, and a count of 1 gives 0.
            child.transform.localPosition = new Vector3(0.5f * (i - (count - 1) / 2f), 0);
            var coin = child.AddComponent<Coin>();
            coin.particles = child.AddComponent<ParticleSystem>();
            coin.animator = child.AddComponent<Animator>();
            coin.sprite = child.GetComponent<SpriteRenderer>();
        }
        // Scene.Prefab is called on the group only and recurses into each coin, so no coin stays
        // in the scene.
        return Scene.Prefab(group);
    }

    static Button Btn(string name, Transform parent, Action onClick)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // A null onClick leaves the button with no listener, for callers that attach one after
        // adding their own component.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Product(string name, Transform parent, string productId, Action onPurchaseComplete)
    {
        // The Button itself gets no listener here. The click reaches the store through the
        // IAPButton, and onPurchaseComplete holds what runs once the purchase is reported done.
        var iap = Btn(name, parent, null).gameObject.AddComponent<IAPButton>();
        iap.productId = productId;
        iap.onPurchaseComplete.Add(onPurchaseComplete);
        return iap.gameObject;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Price(string name, Transform parent, bool theme)
    {
        GameObject go = Obj(name, parent);
        var price = go.AddComponent<BuyPrice>();
        price.theme = theme;
        price.priceText = Label("Amount", go.transform);
        return go;
    }

    static void Hint(string name, Transform parent, bool theme)
    {
        GameObject go = Obj(name, parent);
        var arrow = go.AddComponent<Arrow>();
        arrow.theme = theme;
        arrow.img = go.AddComponent<Image>();
        arrow.img.enabled = false;
        arrow.animator = go.AddComponent<Animator>();
        arrow.animator.enabled = false;
    }

    static GameObject RewardIcon(string name, Transform parent)
    {
        // Reward icons start inactive with their Animator off.
        GameObject go = Obj(name, parent, false);
        go.AddComponent<Animator>().enabled = false;
        go.AddComponent<Lerper>();
        return go;
    }
}
