/*
 * Drives the game end to end under xUnit. Every test builds a Host for a screen size and an
 * optional prefs file, then feeds it text commands through Run: taps as down, move and up with
 * pixel coordinates, wait with seconds, hit with a tag and click with a button name. It then
 * checks the managers' Instance singletons, tagged objects, PlayerPrefs and the strings that Run,
 * Status and the console give back. The singletons, Console, PlayerPrefs, Time and the IAPButton
 * and HZIncentivizedAd flags are static and shared, so parallel test runs are turned off for the
 * assembly.
 */
using System;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, each driving the scene the host builds as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// The settings test passes the same path to two Hosts to check that saved values survive a
    /// restart; the other tests pass null.
    /// </summary>
    public static Host Start(string prefsFile = null, int width = 1080, int height = 1920)
    {
        return new Host(width, height, prefsFile);
    }

    /// <summary>
    /// A tap at the screen centre, 540 by 960 on the default 1080 by 1920 screen, starts a run, as
    /// the tap-position test asserts for the same press.
    /// </summary>
    public static Host Playing()
    {
        Host host = Start();
        host.Run("down 540 960");
        host.Run("up");
        return host;
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter to capture what the command prints, such as opened URLs
    /// and purchase messages. The old writer is restored in finally, so a throwing command cannot
    /// leave later tests writing into this buffer.
    /// </summary>
    public static string Printed(Host host, string command)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { host.Run(command); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Sets the static IAPButton.paid flag for this one command only. Without the reset in finally,
    /// a failing command would leave purchases paid for every later test, including the shop test's
    /// unpaid check.
    /// </summary>
    public static void Paid(Host host, string command)
    {
        IAPButton.paid = true;
        try { host.Run(command); }
        finally { IAPButton.paid = false; }
    }

    public static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    /// <summary>
    /// Looks the ball up through Host.Ball() at each call, so it reads whichever ball is current,
    /// such as Ball2(Clone) after the ball selector.
    /// </summary>
    static Vector2 Velocity()
    {
        return Host.Ball().GetComponent<Rigidbody2D>().velocity;
    }

    [Fact]
    public void StartShowsTheMenuABallWallsThemeMusicAndPrivacy()
    {
        Host host = Start();
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        Assert.Equal("20", CoinManager.Instance.coinText.text);
        Assert.Equal(ThemeManager.Instance.colors[0], ThemeManager.Instance.colorElements[0].color);
        Assert.Equal(2f, Host.Ball().transform.position.y, 3);
        Assert.Equal(0f, Velocity().magnitude);
        var walls = Tagged("Wall").ToDictionary(w => w.name, w => w.transform.position);
        // A 1080 by 1920 screen has aspect 0.5625, so with an orthographicSize of 5 the view spans
        // 5 × 0.5625 = 2.8125 units to each side and 5 up. These expectations then sit 0.5 beyond
        // the side and top edges: 3.3125 and 5.5.
        Assert.Equal(-3.3125f, walls["WallLeft"].x, 3);
        Assert.Equal(3.3125f, walls["WallRight"].x, 3);
        Assert.Equal(5.5f, walls["WallTop"].y, 3);
        Assert.Equal(-5.5f, Tagged("BottomWall")[0].transform.position.y, 3);
        // The status line lists the open menus and the music state. Music reads off at start and
        // on after half a second of waiting.
        Assert.Contains("open: MainMenu StartMenu PrivacyPopup | music off", host.Status());
        Assert.EndsWith("music on", host.Run("wait 0.5"));
    }

    [Fact]
    public void OnlyATapInTheMiddleHalfStartsARunThatSpawnsRefillObstaclesAndCoins()
    {
        Host host = Start();
        // On a 1920-pixel-tall screen the middle half runs from 480 to 1440. Presses at 400 and
        // 1500 fall outside it and leave the menu; 960 starts the run.
        host.Run("down 540 400");
        host.Run("down 540 1500");
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        host.Run("down 540 960");
        Assert.Equal(GameState.PLAYING, UIManager.Instance.gameState);
        // A run launches the ball straight down at 11 units a second, the same speed later checks
        // expect after bounces and continues.
        Assert.Equal(new Vector2(0, -11), Velocity());
        Assert.InRange(InkManager.Instance.currentVolume, 0.99f, 1f);
        Assert.Equal("0", ScoreManager.Instance.scoreLabel.text);
        Assert.All(GameManager.Instance.spikes, s => Assert.True(s.activeSelf));
        Assert.Single(Tagged("Fill"));
        Assert.Empty(Tagged("Obstacle"));
        // Timeline: one obstacle by 1.1 s and a coin above y −10 by 2.1 s. At 4.6 s no obstacle is
        // left, and a new one appears by 5.1 s.
        host.Run("wait 1.1");
        Assert.Single(Tagged("Obstacle"));
        host.Run("wait 1");
        Assert.Contains(Tagged("Coin"), c => c.transform.position.y > -10);
        host.Run("wait 2.5");
        Assert.Empty(Tagged("Obstacle"));
        host.Run("wait 0.5");
        Assert.Single(Tagged("Obstacle"));
    }

    [Fact]
    public void ADragDrawsOneLineThatCostsInkPerSegment()
    {
        Host host = Playing();
        float ink = InkManager.Instance.currentVolume;
        // The move to 302 is only 2 pixels from the press and is expected to add no point. The
        // three collider points come from 300, 500 and 700, which makes two segments.
        host.Run("down 300 700");
        host.Run("move 302 700");
        host.Run("move 500 700");
        host.Run("move 700 700");
        host.Run("up");
        GameObject line = Assert.Single(Tagged("Line"));
        Assert.Equal(3, line.GetComponent<EdgeCollider2D>().points.Length);
        // Expected ink is the starting value less 0.005 for each of the two segments and less five
        // times 0.0006.
        Assert.Equal(ink - 2 * 0.005f - 5 * 0.0006f, InkManager.Instance.currentVolume, 4);
        // A second drag leaves a single Line that is a different object from the first. A press
        // and release with no move leaves no line at all.
        host.Run("down 300 900");
        host.Run("move 600 900");
        host.Run("up");
        Assert.NotSame(line, Assert.Single(Tagged("Line")));
        host.Run("down 300 1100");
        host.Run("up");
        Assert.Empty(Tagged("Line"));
    }

    [Fact]
    public void TheBallBouncesOffLinesAndWallsAndCollectsWhatItTouches()
    {
        Host host = Playing();
        host.Run("down 300 700");
        host.Run("move 600 700");
        host.Run("up");
        // Hitting the line removes it and sends the ball upward at an unchanged speed of 11.
        host.Run("hit Line");
        Assert.Empty(Tagged("Line"));
        Assert.True(Velocity().y > 0);
        Assert.Equal(11f, Velocity().magnitude, 3);

        host.Run("wait 1");
        float ink = InkManager.Instance.currentVolume;
        host.Run("hit Obstacle");
        // An obstacle hit costs 0.13 ink on top of a 0.0006 term, and the obstacle is gone 0.2 s
        // later.
        Assert.Equal(ink - 0.13f - 0.0006f, InkManager.Instance.currentVolume, 4);
        host.Run("wait 0.2");
        Assert.Empty(Tagged("Obstacle"));

        host.Run("hit Wall");
        // After a wall bounce each velocity component must be at least 0.75 in size, so the ball
        // is not left moving almost parallel to an axis.
        Assert.True(Math.Abs(Velocity().x) >= 0.75f && Math.Abs(Velocity().y) >= 0.75f);

        GameObject refill = Tagged("Fill")[0];
        // A refill brings ink back to nearly 1, adds 10 to the score and is replaced by a new Fill
        // object.
        host.Run("hit Fill");
        Assert.InRange(InkManager.Instance.currentVolume, 0.999f, 1f);
        Assert.Equal("10", ScoreManager.Instance.scoreLabel.text);
        Assert.NotSame(refill, Assert.Single(Tagged("Fill")));

        host.Run("wait 0.8");
        // The second hit on the same coin finds no contact, so it counts once: 20 + 1 = 21 coins.
        host.Run("hit Coin");
        Assert.StartsWith("no contact", host.Run("hit Coin"));
        Assert.Equal(21, CoinManager.Instance.coins);

        host.Run("hit BottomWall");
        // While coins remain, touching the bottom moves to PREGAMEOVER rather than straight to the
        // menu.
        Assert.Equal(GameState.PREGAMEOVER, UIManager.Instance.gameState);
    }

    [Fact]
    public void InkDrainsWhilePlayingAlertsWhenLowAndEndsTheRunWhenEmpty()
    {
        Host host = Playing();
        host.Run("wait 1");
        // One second of play drains between 0.03 and 0.04 of the full volume of 1. A second spent
        // paused drains nothing.
        Assert.InRange(InkManager.Instance.currentVolume, 0.96f, 0.97f);
        host.Run("click Pause");
        host.Run("wait 1");
        Assert.InRange(InkManager.Instance.currentVolume, 0.96f, 0.97f);
        host.Run("click Resume");
        // Half a second from 0.401, at the rate the first check shows, takes the volume to roughly
        // 0.38. The alert clip must be played exactly once.
        InkManager.Instance.currentVolume = 0.401f;
        host.Run("wait 0.5");
        Assert.Single(AudioManager.Instance.efxSource.oneShots, c => c == AudioManager.Instance.alert);
        // 0.0003 is less than 0.02 s of drain at that rate, so the ink runs out and the run ends.
        InkManager.Instance.currentVolume = 0.0003f;
        host.Run("wait 0.02");
        Assert.Equal(GameState.PREGAMEOVER, UIManager.Instance.gameState);
    }

    [Fact]
    public void ARunEndOffersAContinueWhileCoinsLast()
    {
        Host host = Playing();
        host.Run("hit BottomWall");
        Assert.True(UIManager.Instance.menuPreGameover.activeSelf);
        // With no choice made, the pre-game-over menu gives way after about 3 s to the game-over
        // menu and the MENU state.
        host.Run("wait 3.1");
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        Assert.True(UIManager.Instance.menuGameover.activeSelf);

        host.Run("down 540 960");
        host.Run("hit Fill");
        host.Run("hit BottomWall");
        // Coin trace: the video continue leaves 20 coins, and each plain continue costs 10 (20 →
        // 10 → 0). A continue keeps the score of 10 and relaunches the ball at (0, −11). At 0
        // coins the bottom wall goes straight to the game-over menu.
        host.Run("click VideoContinue");
        Assert.Equal(GameState.PLAYING, UIManager.Instance.gameState);
        Assert.Equal(20, CoinManager.Instance.coins);
        host.Run("hit BottomWall");
        host.Run("click Continue");
        Assert.Equal(GameState.PLAYING, UIManager.Instance.gameState);
        Assert.Equal(10, CoinManager.Instance.coins);
        Assert.Equal("10", ScoreManager.Instance.scoreLabel.text);
        Assert.Equal(new Vector2(0, -11), Velocity());
        Assert.False(UIManager.Instance.menuPreGameover.activeSelf);
        host.Run("hit BottomWall");
        host.Run("click Continue");
        host.Run("hit BottomWall");
        Assert.Equal(0, CoinManager.Instance.coins);
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        Assert.True(UIManager.Instance.menuGameover.activeSelf);
    }

    [Fact]
    public void GameOverShowsAndSavesTheBestScore()
    {
        Host host = Playing();
        // Two refills at 10 points each give 20, which becomes the saved best score and plays the
        // high-score clip. The second run's 10 leaves the best at 20, and the Single check shows
        // the clip played only once across both runs.
        host.Run("hit Fill");
        host.Run("hit Fill");
        host.Run("hit BottomWall");
        host.Run("wait 3.1");
        Assert.Equal("20", ScoreManager.Instance.currentScoreText.text);
        Assert.Equal("20", ScoreManager.Instance.bestScoreText.text);
        Assert.Equal(20, PlayerPrefs.GetInt("BestScore"));
        Assert.Contains(AudioManager.Instance.highScore, AudioManager.Instance.efxSource.oneShots);

        host.Run("down 540 960");
        host.Run("hit Fill");
        host.Run("hit BottomWall");
        host.Run("wait 3.1");
        Assert.Equal("10", ScoreManager.Instance.currentScoreText.text);
        Assert.Equal("20", ScoreManager.Instance.bestScoreText.text);
        Assert.Equal(20, PlayerPrefs.GetInt("BestScore"));
        Assert.Single(AudioManager.Instance.efxSource.oneShots, c => c == AudioManager.Instance.highScore);
    }

    [Fact]
    public void PauseResumeAndHome()
    {
        Host host = Playing();
        host.Run("down 300 700");
        host.Run("move 600 700");
        host.Run("up");
        host.Run("click Pause");
        Assert.Equal(GameState.PAUSED, UIManager.Instance.gameState);
        // Pause sets timeScale to 0. Home must set it back to 1 and must also clear the run's Fill
        // and Line objects.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UIManager.Instance.menuPause.activeSelf);
        host.Run("click Resume");
        Assert.Equal(GameState.PLAYING, UIManager.Instance.gameState);
        Assert.Equal(1f, Time.timeScale);
        host.Run("click Pause");
        host.Run("click Home");
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("open: MainMenu StartMenu PrivacyPopup", host.Status());
        Assert.Empty(Tagged("Fill").Concat(Tagged("Line")));
    }

    [Fact]
    public void TheBallSelectorUnlocksSelectsAndStartsARun()
    {
        Host host = Start();
        host.Run("click Balls");
        // Ball 1 costs 40, the price shown in the hint test, so it stays locked at 20 coins. After
        // adding 100, unlocking ball 2 takes the coins from 120 to 80. A click on an unlocked ball
        // selects it and opens a POPUP, and one more click starts a run 0.3 s later.
        host.Run("click 1");
        Assert.Equal(0, PlayerPrefs.GetInt("Ball1"));
        Assert.Equal(20, CoinManager.Instance.coins);
        host.Run("click 2");
        Assert.Equal(0, PlayerPrefs.GetInt("Ball2"));
        CoinManager.Instance.AddCoins(100);
        host.Run("click 2");
        Assert.Equal(1, PlayerPrefs.GetInt("Ball2"));
        Assert.Equal(80, CoinManager.Instance.coins);
        host.Run("click 2");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBall"));
        Assert.Equal("Ball2(Clone)", Host.Ball().name);
        Assert.Equal(GameState.POPUP, UIManager.Instance.gameState);
        host.Run("click 2");
        host.Run("wait 0.3");
        Assert.Equal(GameState.PLAYING, UIManager.Instance.gameState);
        Assert.False(UIManager.Instance.menuBallSelector.activeSelf);
    }

    [Fact]
    public void TheColorSelectorUnlocksAndAppliesThemes()
    {
        Host host = Start();
        ThemeManager theme = ThemeManager.Instance;
        host.Run("click Colors");
        // Theme 1 costs 80, taking 120 coins to 40. Applying it recolours the texts, swaps the pen
        // sprite and replaces Background0 with Background1. A line drawn after the selector closes
        // takes the theme colour.
        host.Run("click 1");
        Assert.Equal(0, theme.SelectedTheme());
        CoinManager.Instance.AddCoins(100);
        host.Run("click 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Theme1"));
        Assert.Equal(40, CoinManager.Instance.coins);
        Assert.Equal(1, theme.SelectedTheme());
        Assert.Equal(theme.colors[1], theme.colorText[0].color);
        Assert.Same(theme.penSprites[1], theme.penSprite.sprite);
        Assert.Single(Tagged("Untagged"), o => o.name == "Background1(Clone)");
        Assert.DoesNotContain(Tagged("Untagged"), o => o.name == "Background0(Clone)");
        host.Run("click 0");
        Assert.Equal(0, theme.SelectedTheme());
        host.Run("click 1");
        host.Run("click CloseColors");
        host.Run("down 540 960");
        host.Run("move 900 960");
        Assert.Equal(theme.colors[1], Tagged("Line")[0].GetComponent<LineRenderer>().material.color);
    }

    [Fact]
    public void TheShopSellsCoinPacksNoAdsAndUnlocks()
    {
        Host host = Start();
        host.Run("click Shop");
        // Pack0 must add 100, since 20 + 100 + 500 = 620 with Pack1 labelled +500. Without Paid,
        // the purchase prints not paid and adds nothing.
        Assert.Equal("$0.99", ShopManager.Instance.buttonShopTexts[0].text);
        Assert.Equal("+500", ShopManager.Instance.shopCoinTexts[1].text);
        Assert.StartsWith("purchase coins_small: not paid", Printed(host, "click Pack0"));
        Assert.Equal(20, CoinManager.Instance.coins);
        Paid(host, "click Pack0");
        Paid(host, "click Pack1");
        Assert.Equal(620, CoinManager.Instance.coins);
        Paid(host, "click RemoveAds");
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.False(UIManager.Instance.noAdsButton.activeSelf);
        Paid(host, "click UnlockAllBalls");
        Paid(host, "click UnlockAllColors");
        // The bitwise AND is 1 only when both the ball and the theme of the same index read 1.
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(1, PlayerPrefs.GetInt("Ball" + i) & PlayerPrefs.GetInt("Theme" + i)));
        Assert.False(UIManager.Instance.buyAllBallsButton.activeSelf || UIManager.Instance.buyAllColorsButton.activeSelf);
        Assert.DoesNotContain("did not respond", host.Run("click Restore"));
    }

    [Fact]
    public void TheLuckyWheelPaysItsSectorDoubledAfterTheAdThenCoolsDown()
    {
        Host host = Start();
        RewardsManager rewards = RewardsManager.Instance;
        host.Run("click FreeSpin");
        Assert.True(UIManager.Instance.freeSpin.activeSelf);
        host.Run("click Spin");
        // While the wheel spins, Claim has no button to press.
        Assert.StartsWith("no button", host.Run("click Claim"));
        host.Run("wait 4.1");
        // The wheel is read as eight 45-degree sectors. For example, a z angle of 100.4 rounds to
        // 100, and integer division by 45 gives sector 2. The doubled reward then adds twice that
        // sector's coins to the starting 20.
        int sector = (int)Math.Round(rewards.circle.transform.eulerAngles.z) / 45;
        host.Run("click DoubleReward");
        host.Run("click Claim");
        host.Run("wait 0.6");
        Assert.Equal(20 + 2 * rewards.coinRewards[sector], CoinManager.Instance.coins);
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        // Accepting 29 or 30 seconds allows the clock to tick over between the claim and the
        // check.
        Assert.Matches("00:00:(29|30)", rewards.wheelRewardTimer.text);
        host.Run("click FreeSpin");
        Assert.False(UIManager.Instance.freeSpin.activeSelf);
    }

    [Fact]
    public void TheGiftPaysAfterASecondDoublesOnceThenCoolsDown()
    {
        Host host = Start();
        host.Run("click FreeGift");
        Assert.True(UIManager.Instance.menuGift.activeSelf);
        host.Run("click Gift");
        Assert.Equal(20, CoinManager.Instance.coins);
        host.Run("wait 1");
        // The gift pays 40 one second after it is opened (20 → 60). DoubleGift pays another 40,
        // and a second press does not respond, giving 100. The text shows the doubled 80.
        Assert.Equal(60, CoinManager.Instance.coins);
        host.Run("click DoubleGift");
        Assert.EndsWith("did not respond", host.Run("click DoubleGift").Split(" | ")[0]);
        Assert.Equal(100, CoinManager.Instance.coins);
        Assert.Equal("80", RewardsManager.Instance.giftCoinText.text);
        host.Run("click CloseGift");
        Assert.Matches("00:00:(29|30)", RewardsManager.Instance.giftRewardTimer.text);
        host.Run("click FreeGift");
        Assert.False(UIManager.Instance.menuGift.activeSelf);
        // Writing the current time as NextRewardTime, in DateTime.ToBinary form, ends the
        // cooldown, so the next gift pays 40 again: 100 → 140.
        PlayerPrefs.SetString("NextRewardTime", DateTime.Now.ToBinary().ToString());
        host.Run("click FreeGift");
        host.Run("click Gift");
        host.Run("wait 1");
        Assert.Equal(140, CoinManager.Instance.coins);
    }

    [Fact]
    public void SettingsMuteMusicAndEffectsAndKeepThemAfterARestart()
    {
        // A temporary prefs file, deleted in finally, carries both mute settings and the 20 + 5 =
        // 25 coins from the first Host to the second after Quit.
        string prefs = Path.GetTempFileName();
        try
        {
            Host host = Start(prefs);
            host.Run("click Settings");
            host.Run("click MuteEffects");
            Assert.True(AudioManager.Instance.efxSource.mute);
            Assert.EndsWith("music off", host.Run("click MuteMusic"));
            CoinManager.Instance.AddCoins(5);
            host.Quit();

            host = Start(prefs);
            Assert.Equal("25", CoinManager.Instance.coinText.text);
            Assert.True(AudioManager.Instance.IsMusicMute() && AudioManager.Instance.IsEfxMute());
            Assert.EndsWith("music off", host.Run("wait 0.6"));
            host.Run("click Settings");
            host.Run("click MuteEffects");
            Assert.False(AudioManager.Instance.efxSource.mute);
            Assert.EndsWith("music on", host.Run("click MuteMusic"));
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void PrivacyConsentEnablesOkAndThePolicyLinkOpens()
    {
        Host host = Start();
        // OK does not respond until consent is given, and each Accept toggles PrivacyConsent
        // between 1 and 0.
        Assert.StartsWith("OK did not respond", host.Run("click OK"));
        host.Run("click Accept");
        Assert.Equal(1, PlayerPrefs.GetInt("PrivacyConsent"));
        host.Run("click Accept");
        Assert.Equal(0, PlayerPrefs.GetInt("PrivacyConsent"));
        Assert.StartsWith("OK did not respond", host.Run("click OK"));
        Assert.Contains("open URL: https://example.com/privacy-policy", Printed(host, "click PrivacyPolicy"));
        host.Run("click Accept");
        host.Run("click OK");
        Assert.False(UIManager.Instance.menuPrivacyPolicy.activeSelf);
    }

    [Fact]
    public void RateLeaderboardAndVideoForCoins()
    {
        Host host = Start();
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=", Printed(host, "click Rate"));
        Assert.Contains("leaderboard", Printed(host, "click Leaderboard"));
        // A skipped rewarded video pays nothing, and a watched one pays 10 (20 → 30).
        HZIncentivizedAd.skipped = true;
        try { Assert.Contains("ad: rewarded video shown", Printed(host, "click VideoCoins")); }
        finally { HZIncentivizedAd.skipped = false; }
        Assert.Equal(20, CoinManager.Instance.coins);
        Assert.Contains("ad: rewarded video shown", Printed(host, "click VideoCoins"));
        Assert.Equal(30, CoinManager.Instance.coins);
    }

    [Fact]
    public void UnlockHintsShowWhileAffordableAndPriceTagsHideWhenAllAreUnlocked()
    {
        Host host = Start();
        Image ballHint = UIManager.Instance.middleButtons.transform.Cast<Transform>().First(t => t.name == "HintBalls").GetComponent<Image>();
        Image themeHint = UIManager.Instance.middleButtons.transform.Cast<Transform>().First(t => t.name == "HintThemes").GetComponent<Image>();
        Assert.False(ballHint.enabled || themeHint.enabled);
        // With a ball price of 40, 20 + 40 = 60 coins afford a ball and light only the ball hint,
        // since themes cost 80. Unlocking ball 1 leaves 20 coins and clears the hint. With 40
        // more, unlocking ball 2 leaves no locked ball and hides the price tag.
        Assert.Equal("40", UIManager.Instance.priceBalls.GetComponent<BuyPrice>().priceText.text);
        CoinManager.Instance.AddCoins(40);
        host.Run("wait 0.1");
        Assert.True(ballHint.enabled);
        Assert.False(themeHint.enabled);
        host.Run("click Balls");
        host.Run("click 1");
        host.Run("wait 0.1");
        Assert.False(ballHint.enabled);
        Assert.True(UIManager.Instance.priceBalls.activeSelf);
        CoinManager.Instance.AddCoins(40);
        host.Run("click 2");
        Assert.False(UIManager.Instance.priceBalls.activeSelf);
        host.Run("click CloseBalls");
        host.Run("click Shop");
        Assert.True(UIManager.Instance.priceThemes.activeSelf);
        Paid(host, "click UnlockAllColors");
        Assert.False(UIManager.Instance.priceThemes.activeSelf);
    }

    [Fact]
    public void AFourByThreeScreenSwitchesTheCanvasScaler()
    {
        // 1536 / 2048 = 0.75 is a 4:3 screen, which must switch the scaler to a 1650 by 1920
        // reference matched on width (0). The default 1080 by 1920 screen keeps the match on
        // height (1).
        Start(null, 1536, 2048);
        CanvasScaler scaler = Tagged("Untagged").First(o => o.name == "Canvas").GetComponent<CanvasScaler>();
        Assert.Equal(new Vector2(1650, 1920), scaler.referenceResolution);
        Assert.Equal(0f, scaler.matchWidthOrHeight);
        Start();
        scaler = Tagged("Untagged").First(o => o.name == "Canvas").GetComponent<CanvasScaler>();
        Assert.Equal(1f, scaler.matchWidthOrHeight);
    }
}
