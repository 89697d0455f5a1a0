/*
 * Checks the shop and the store: buying a permanent life, a pro upgrade granted only when the
 * store pays, the coin shop opened from the ball factory, and the IAP handler's timed log.
 * StartWith writes the best and the coins through a restart.
 */
using UnityEngine;
using Soomla.Store;
using Xunit;

public class ShopTests
{
    static void StartWith(int best, int money)
    {
        TestGame.Start();
        PlayerPrefs.SetInt("HIGHSCORE", best);
        PlayerPrefs.SetInt("MONEY", money);
        TestGame.Restart();
    }

    [Fact]
    public void PermanentLifeTakesItsPriceAndNothingWithTooFewCoins()
    {
        StartWith(30, 2500);
        Host.Tap("SHOP");
        Host.Wait(1);

        // A permanent life costs 2000 of the 2500 coins, leaving 500. With a best of 30 it adds a
        // life at stages 0 and 1 only. A second tap with 500 coins buys nothing.
        Host.Tap("PermaLife");
        Host.Wait(0.5f);
        Assert.Equal(500, Account.Instance.Money);
        Assert.Equal("500", TestGame.Text("/CONSTANTS/STORE/TOTALCOINS"));
        Assert.Equal(1, Account.Instance.PermanentLives());
        Assert.Equal(2, Account.Instance.GetLivesAtStage(0));
        Assert.Equal(1, Account.Instance.GetLivesAtStage(1));
        Assert.Equal(0, Account.Instance.GetLivesAtStage(2));

        Host.Tap("PermaLife");
        Host.Wait(0.5f);
        Assert.Equal(500, Account.Instance.Money);
        Assert.Equal(1, Account.Instance.PermanentLives());
    }

    [Fact]
    public void GetProUnlocksOnlyWhenTheStorePays()
    {
        StartWith(30, 0);
        Host.Tap("ARROW_NEXT");
        Host.Wait(1);
        Host.Tap("UNLOCK");
        Host.Wait(1);
        // Without SoomlaStore.PayNextPurchase the purchase does not complete, so the checkpoint
        // stays locked. After it, pro is set and checkpoint 1 is unlocked.
        Host.Tap("GET_PRO");
        Host.Wait(0.5f);
        Assert.False(Account.Instance.ProUser);
        Assert.True(MenuManager.Instance.Locked());

        SoomlaStore.PayNextPurchase();
        Host.Tap("GET_PRO");
        Host.Wait(0.5f);
        Assert.True(Account.Instance.ProUser);
        Assert.Equal(1, MenuManager.Instance.SelectedCheckpoint);
        Assert.False(MenuManager.Instance.Locked());
    }

    [Fact]
    public void CoinShopFromTheBallFactoryReturnsToIt()
    {
        TestGame.Start();
        Host.Tap("Tiger(Clone)", "MenuBalls");
        Host.Wait(1);
        Host.Tap("/CONSTANTS/BALL_MENU/Button");
        Host.Wait(1);

        // The coin counter opens the coin shop, and a pack purchase is logged as cancelled. Back
        // returns to the factory, with the counter moved under the ball menu.
        Host.Tap("TOTALCOINS");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.CoinShop, MenuManager.Instance.CurrentMenu);
        Host.Tap("Super_Coin_Pack");
        Assert.Contains("Store: buy Super_Coin_Pack cancelled", Host.Log);

        Host.Tap("BACKBUTTON");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.BallFactory, MenuManager.Instance.CurrentMenu);
        Assert.Same(BallManager.Instance.BallMenu.transform, ShopManager.Instance.TotalCoins.transform.parent);
    }

    [Fact]
    public void IAPHandlerLogsTheTimeEachSecondForThreeSeconds()
    {
        TestGame.Start();
        Host.Wait(2.0f);

        // After a two second wait, the log's numeric lines are exactly 0, 1, 2 and 3.
        Assert.Equal(new[] { "0", "1", "2", "3" }, Host.Log.FindAll(line => float.TryParse(line, out _)));
    }
}
