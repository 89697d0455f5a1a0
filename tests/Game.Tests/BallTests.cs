/*
 * Covers the ball shelf and the ball factory: swiping and choosing balls, boxed balls, a paid
 * draw, and bonus coins with or without an ad. StartInTheFactory writes coins and the pro flag,
 * restarts so they load, then opens the shelf and the factory. Ad outcomes come from
 * Advertisement.NextResult, which is set before the tap it should affect.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class BallTests
{
    const string FACTORY = "/CONSTANTS/BALL_MENU/BallFactory";
    const string BONUS = "/CONSTANTS/BonusCoinsMain/";

    /// <summary>
    /// The prefs are written after Start and take effect only through the Restart that follows. The
    /// factory button is tapped here only to open the factory, so a test's next tap on it draws a
    /// ball.
    /// </summary>
    static void StartInTheFactory(int money, bool pro)
    {
        TestGame.Start();
        PlayerPrefs.SetInt("MONEY", money);
        PlayerPrefs.SetInt("PRO_USER", pro ? 1 : 0);
        TestGame.Restart();
        OpenShelf();
        Host.Tap("/CONSTANTS/BALL_MENU/Button");
        Host.Wait(0.5f);
    }

    static void OpenShelf()
    {
        Host.Tap("Tiger(Clone)", "MenuBalls");
        Host.Wait(0.5f);
    }

    [Fact]
    public void TheShelfSwipesToItsSecondPageAndATappedBallIsChosen()
    {
        TestGame.Start();
        PlayerPrefs.SetString("BALLS_DISCOVERED", "5,");
        OpenShelf();
        Assert.Equal(GameManager.GameState.Balls, GameManager.CurrentGameState);

        // A drag of 6 units downward on the slider pages the shelf. After 2 seconds the ball row
        // settles at x = -17, its second page.
        Host.Drag("Slider", 0.0f, -6.0f);
        Host.Wait(2.0f);
        Assert.Equal(-17.0f, TestGame.Object("/CONSTANTS/BALL_MENU/Selves/Balls").transform.localPosition.x);

        Host.Tap("BeachBall", "Ball");
        Assert.Equal("BeachBall", TigerManager.Instance.BallName);
        Assert.Equal("BeachBall", Account.Instance.GetChosenBall());
        Assert.Equal("BeachBall(Clone)", MenuManager.Instance.MainBall.name);

        // Random is saved as the chosen name and sets SelectedRandom instead of naming a ball.
        Host.Tap("Random");
        Assert.True(TigerManager.Instance.SelectedRandom);
        Assert.Equal("Random", Account.Instance.GetChosenBall());

        Host.Tap("BACKBUTTON");
        Host.Wait(0.5f);
        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
    }

    [Fact]
    public void ATapOnABallStillInItsBoxDoesNotChooseIt()
    {
        TestGame.Start();
        OpenShelf();
        // The tap lands, since Tap returns true, but the chosen ball stays the default Tiger
        // because nothing was marked discovered in this test.
        Assert.True(Host.Tap("Cosmic"));
        Assert.Equal("Tiger", Account.Instance.GetChosenBall());
    }

    [Fact]
    public void AFactoryDrawTakes500CoinsAndRevealsANewBall()
    {
        // 500 coins pay for exactly one draw. The balance drops to 0, the counter shows it, and
        // the drawn ball is named and flagged New!.
        StartInTheFactory(500, false);
        Assert.Equal(MenuManager.OpenMenu.BallFactory, MenuManager.Instance.CurrentMenu);

        Host.Tap("/CONSTANTS/BALL_MENU/Button");
        Host.Wait(2.0f);
        Assert.Equal(0, Account.Instance.Money);
        Assert.Equal("0", TestGame.Text("/CONSTANTS/BALL_MENU/TOTALCOINS"));
        Assert.Equal("New!", TestGame.Text(FACTORY + "/New"));
        Assert.Equal(TigerManager.Instance.BallName, TestGame.Text(FACTORY + "/Name"));
        Assert.Equal(1, Account.Instance.BallsUncovered());

        // A second tap with no coins draws nothing. Within 0.1 s the coin counter's scale has
        // grown, and the balance stays 0.
        Transform counter = ShopManager.Instance.TotalCoins.transform;
        Vector3 scale = counter.localScale;
        Host.Tap("/CONSTANTS/BALL_MENU/Button");
        Host.Wait(0.1f);
        Assert.True(counter.localScale.x > scale.x);
        Assert.Equal(0, Account.Instance.Money);

        Host.Tap("BACKBUTTON");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.Balls, MenuManager.Instance.CurrentMenu);
        Assert.False(TestGame.Object(FACTORY).activeSelf);
        // The restart reloads the balance from prefs, so 0 here shows the spend was saved.
        TestGame.Restart();
        Assert.Equal(0, Account.Instance.Money);
    }

    [Fact]
    public void BonusCoinsPayThroughAnAdThenCountDownTenMinutes()
    {
        StartInTheFactory(0, false);
        Host.Tap(BONUS + "BonusCoins");
        int paid = Account.Instance.Money;
        // One ad pays between 100 and 299 coins, so the test checks a range rather than a number.
        Assert.InRange(paid, 100, 299);
        Assert.Contains(Host.Log, line => line.StartsWith("Ads: show"));

        Host.Wait(1.0f);
        // One second after the payout, the timer reads 10 : 00 or 09 : 5x. A second tap while it
        // runs pays nothing.
        Assert.Matches("^(10 : 00|09 : 5[0-9])$", TestGame.Text(BONUS + "Timer"));
        Host.Tap(BONUS + "BonusCoins");
        Assert.Equal(paid, Account.Instance.Money);
    }

    [Fact]
    public void BonusCoinsProPaysAProPlayerWithoutAnAd()
    {
        StartInTheFactory(0, true);
        // A pro player gets the BonusCoinsPro button, and the ad button is hidden.
        Assert.False(TestGame.Object(BONUS + "BonusCoins").activeSelf);

        Host.Tap(BONUS + "BonusCoinsPro");
        Assert.InRange(Account.Instance.Money, 100, 299);
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Ads: show"));
    }

    [Fact]
    public void AFailedAdPaysNothingAndASkippedOneLess()
    {
        StartInTheFactory(0, false);
        // A failed ad pays 0 and leaves the timer on Coins!, so the button can be tapped again. A
        // skipped ad then pays 100 to 199, less than the watched range.
        Advertisement.NextResult = ShowResult.Failed;
        Host.Tap(BONUS + "BonusCoins");
        Host.Wait(1.0f);
        Assert.Equal(0, Account.Instance.Money);
        Assert.Equal("Coins!", TestGame.Text(BONUS + "Timer"));

        Advertisement.NextResult = ShowResult.Skipped;
        Host.Tap(BONUS + "BonusCoins");
        Assert.InRange(Account.Instance.Money, 100, 199);
    }
}
