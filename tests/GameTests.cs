using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One class, so the tests run one at a time: the stand-ins' state is static.
public class GameTests
{
    /// <summary>
    /// Collects Debug.Log output once the constructor points Console.Error here.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly Engine engine;
    GameController game => engine.game;
    Rotate spinner => engine.spinner;

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        UnityPurchasing.payForTests = false;
        Console.SetError(log);
        engine = new Engine();
    }

    void Play(string commands)
    {
        foreach (var line in commands.Split(';'))
            Assert.True(engine.Command(line), line);
    }

    /// <summary>
    /// The stub's Find returns only objects active in the hierarchy, so this works for texts under
    /// the game-over panel or the shop only while those are shown.
    /// </summary>
    string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>
    /// Counts occurrences by splitting: n occurrences leave n + 1 pieces.
    /// </summary>
    int Interstitials => log.ToString().Split("interstitial shown").Length - 1;

    /// <summary>
    /// Degrees turned in one frame; adding 360 before the modulo keeps a wrap positive: from 350 to
    /// 18 gives (18 - 350 + 360) % 360 = 28.
    /// </summary>
    float Turn()
    {
        float before = spinner.transform.eulerAngles.y;
        engine.Frame();
        return (spinner.transform.eulerAngles.y - before + 360) % 360;
    }

    [Fact]
    public void RightSwipeSpinsOnATimerFromTheLevelsEverSlowerUntilItStops()
    {
        PlayerPrefs.SetInt("speedLevel", 2);
        PlayerPrefs.SetInt("timeLevel", 1);
        Play("swipe right");
        Assert.True(spinner.timer);
        Assert.Equal(1400, spinner.currentSpeed);
        Assert.Equal(11, spinner.myTimer, 0.05);
        float first = Turn();
        // At 1400 per second and 50 frames per second, the first frame turns 1400 / 50 = 28
        // degrees.
        Assert.Equal(1400 / 50f, first, 0.5);
        Play("wait 5");
        float later = Turn();
        Assert.InRange(later, 1, first * 0.6f);
        Play("press Spinner changeSpeed 1400");
        Assert.InRange(Turn(), later * 0.4f, later * 0.55f);
        Play("press Spinner changeTime 11");
        Assert.InRange(Turn(), later * 0.15f, later * 0.3f);
        // 6.2 s is 310 more frames, which, with the 5 s already waited, passes the 11 s timer.
        Play("wait 6.2");
        Assert.False(spinner.timer);
        Assert.Equal(0, Turn());
    }

    [Fact]
    public void EachWholeTurnCountsASpinAndFillsTheBarUntilTheMultiplierRisesAt20()
    {
        PlayerPrefs.SetInt("speedLevel", 5);
        Play("swipe right");
        // The loop is capped, so a spinner that stalls fails the asserts instead of hanging the
        // test.
        for (int i = 0; i < 500 && game.spins.text != "Spins: 19"; i++)
            engine.Frame();
        Assert.Equal("X1", game.multiplerText.text);
        // 19 spins of 20 fill the bar to 19 / 20 = 0.95.
        Assert.Equal(0.95f, game.procentageSpins.fillAmount, 0.001);
        for (int i = 0; i < 50 && game.spins.text != "Spins: 20"; i++)
            engine.Frame();
        Assert.Equal("X2", game.multiplerText.text);
        Assert.Equal(1f, game.procentageSpins.fillAmount);
        Play("wait 11");
        Assert.Equal("Spins: 27", game.spins.text);
        // The bar is expected to restart once the multiplier rises: 27 spins leave 7, and 7 / 20 =
        // 0.35.
        Assert.Equal(0.35f, game.procentageSpins.fillAmount, 0.001);
    }

    [Fact]
    public void GameOverTurnsSpinsTimesMultiplierIntoCoinsKeepsTheBestAndShowsTheAd()
    {
        PlayerPrefs.SetInt("speedLevel", 5);
        Play("swipe right;wait 11");
        Assert.True(game.gameOverPanel.activeSelf);
        Assert.True(game.swipe.activeSelf);
        Assert.Equal("Spins: 27", Text("gameOverScoreText"));
        Assert.Equal("BEST: 27", Text("gameOverBestScoreText"));
        // 27 spins at multiplier X2 make 27 × 2 = 54 coins.
        Assert.Equal("54", Text("gameOverCoinsText"));
        Assert.Equal("54", game.coins.text);
        Assert.Equal(1, Interstitials);
        // A slower second round stays under 20 spins, so at X1 it earns 14 coins, the best stays
        // 27 and the saved total becomes 54 + 14 = 68.
        PlayerPrefs.SetInt("speedLevel", 0);
        Play("swipe right;wait 11");
        Assert.Equal("BEST: 27", Text("gameOverBestScoreText"));
        Assert.Equal(("Spins: 14", "14"), (Text("gameOverScoreText"), Text("gameOverCoinsText")));
        Assert.Equal(54 + 14, PlayerPrefs.GetInt("coins"));
        Assert.Equal(2, Interstitials);
    }

    [Fact]
    public void SwipeUpOpensTheShopSwipeDownClosesItAndTheButtonOpensIt()
    {
        Play("swipe up");
        Assert.True(game.shopOpen.activeSelf);
        Play("swipe down");
        Assert.False(game.shopOpen.activeSelf);
        Play("press MainCamera ACTIVATESHOP");
        Assert.True(game.shopOpen.activeSelf);
    }

    [Fact]
    public void UpgradesTakeThePriceDoubleItAndRaiseTheLevelUpToMax()
    {
        PlayerPrefs.SetInt("coins", 100);
        // From 100 coins, speed at 10, then time at 10 and, doubled, at 20, leave 100 - 10 - 10 -
        // 20 = 60, with the prices now 20 and 40.
        Play("press MainCamera ACTIVATESHOP;press Upgrade buySpeed;press Upgrade buyTime;press Upgrade buyTime");
        Assert.Equal("60", game.coins.text);
        Assert.Equal(("20", "Level 2/12"), (Text("speedCost"), Text("speedLevel")));
        Assert.Equal(("40", "Level 3/12"), (Text("timeCost"), Text("timeLevel")));
        // Stored levels start at 0 and show one higher, so level 10 bought once is shown as Level
        // 12/12, the top, with MAX in place of its price.
        PlayerPrefs.SetInt("speedLevel", 10);
        Play("press Upgrade buySpeed");
        Assert.Equal(("MAX", "Level 12/12"), (Text("speedCost"), Text("speedLevel")));
    }

    [Fact]
    public void BuyingASkinTakes200CoinsAndHidesItsLock()
    {
        PlayerPrefs.SetInt("coins", 500);
        // The number picks the item: buyItm1 2 buys skin 2 for 200 of the 500 coins and hides
        // Item2's lock.
        Play("press MainCamera ACTIVATESHOP;press Shop buyItm1 2");
        Assert.Equal("300", Text("moneyShopText"));
        Assert.Equal(1, PlayerPrefs.GetInt("itm2"));
        Assert.EndsWith("locked items: Item1 Item3 Item4 Item5 Item6", engine.Screen());
    }

    [Fact]
    public void EquipShowsOnlyThatSpinnerAndAgainGoesBackToTheFirst()
    {
        Play("press Shop equip 3");
        Assert.Contains("spinner shown: Spinner3\n", engine.Screen());
        Play("press Shop equip 3");
        Assert.Contains("spinner shown: Spinner1\n", engine.Screen());
    }

    [Fact]
    public void PurchasesAreDeclinedUnlessPaidThenCoinPacksAddCoinsAndNoAdsStopsTheAd()
    {
        // Without payForTests every button's purchase is declined and logged by product id, and
        // neither the coins nor the ad flag change.
        Play("press IAPManager BuyNoAds;press IAPManager Coins500;press IAPManager Coins1100;press IAPManager Coins2500;press IAPManager Coins5000");
        foreach (var id in new[] { "no_ads", "pachet_1", "pachet_2", "pachet_3", "pachet_4" })
            Assert.Contains($"OnPurchaseFailed: FAIL. Product: '{id}'", log.ToString());
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("ad")));
        UnityPurchasing.payForTests = true;
        // With payment on, the purchase reaches the listener's ProcessPurchase, and the coins text
        // shows the pack's credit.
        Play("press IAPManager Coins500");
        Assert.Equal("3500", game.coins.text);
        Play("press IAPManager BuyNoAds;swipe right;wait 11");
        Assert.True(game.gameOverPanel.activeSelf);
        // No ads was bought first, so this game over shows no interstitial.
        Assert.Equal(0, Interstitials);
    }

    [Fact]
    public void ExitShowsTheAdWhileAdsAreOnThenQuitsAndAppCloseQuits()
    {
        Play("press MainCamera exit");
        Assert.Equal(1, Interstitials);
        Assert.True(Application.hasQuit);
        // Reset by hand so that the next assert shows AppClose sets the flag by itself.
        Application.hasQuit = false;
        Play("press IAPManager AppClose");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ShortSwipesAndASwipeDuringASpinDoNothing()
    {
        // 150-pixel swipes are too short to count, unlike the default of 300.
        Play("swipe right 150;swipe up 150");
        Assert.False(spinner.timer);
        Assert.False(game.shopOpen.activeSelf);
        Play("swipe right;wait 2;swipe right");
        // The timer stays below its full length minus the 2 s waited, so the second swipe did not
        // restart it.
        Assert.InRange(spinner.myTimer, 7.9f, 7.98f);
        Assert.NotEqual("Spins: 0", game.spins.text);
    }

    [Fact]
    public void NothingIsBoughtWithCoinsBelowThePriceNorPastLevel12()
    {
        PlayerPrefs.SetInt("coins", 199);
        PlayerPrefs.SetInt("costSpeed", 200);
        PlayerPrefs.SetInt("timeLevel", 11);
        Play("press Upgrade buySpeed;press Shop buyItm1 1;press Upgrade buyTime");
        // 199 coins stay below both 200 prices, and a stored time level of 11 already shows as
        // 12/12, so all four values stay as they were set.
        Assert.Equal((199, 0, 0, 11), (PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("speedLevel"), PlayerPrefs.GetInt("itm1"), PlayerPrefs.GetInt("timeLevel")));
    }
}
