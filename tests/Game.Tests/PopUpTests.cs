using UnityEngine;
using Xunit;

public class PopUpTests
{
    static PopUpHandler Popups()
    {
        return new GameObject("PopUps").AddComponent<PopUpHandler>();
    }

    [Fact]
    public void RatedGivesAPermanentLifeAtTheReachedStagesAndHidesTheReviewButton()
    {
        TestGame.Start();
        PlayerPrefs.SetInt("HIGHSCORE", 30);
        TestGame.Restart();
        Assert.True(GameObject.Find("/CONSTANTS/MENU/REVIEW_BUTTON").activeSelf);

        Popups().SetupRatePopUp("Rate", "Like the game?");
        MNPopup.Answer(MNDialogResult.RATED);

        Assert.Equal(1, Account.Instance.PermanentLives());
        Assert.Equal(2, Account.Instance.GetLivesAtStage(0));
        Assert.Equal(1, Account.Instance.GetLivesAtStage(1));
        Assert.Equal(0, Account.Instance.GetLivesAtStage(2));
        Assert.Equal(1, Account.Instance.HasReviewed());
        Assert.False(GameObject.Find("/CONSTANTS/MENU/REVIEW_BUTTON").activeSelf);
    }

    [Fact]
    public void ThePreloaderHidesItselfAfterThreeSeconds()
    {
        TestGame.Start();
        Popups().SetupPreloader("Store", "Loading...");
        Host.Wait(2.9f);
        Assert.True(MNP.PreloaderShowing);
        Host.Wait(0.2f);
        Assert.False(MNP.PreloaderShowing);
    }

    [Fact]
    public void IAPHandlerLogsTheTimeEachSecondForThreeSeconds()
    {
        TestGame.Start();
        Host.Wait(2.0f);

        Assert.Equal(new[] { "0", "1", "2", "3" }, Host.Log.FindAll(line => float.TryParse(line, out _)));
    }
}
