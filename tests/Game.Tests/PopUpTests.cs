/*
 * Checks popup handling: the rate dialog's reward, the exit dialog, the preloader timeout, and the
 * world popups shown near the last checkpoint. Popups builds a fresh handler on a new object, and
 * MNPopup.Answer then feeds an answer to the dialog it set up.
 */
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
        Assert.True(TestGame.Object("/CONSTANTS/MENU/REVIEW_BUTTON").activeSelf);

        Popups().SetupRatePopUp("Rate", "Like the game?");
        // Rating with a best of 30 gives one permanent life. Stage 0 reaches 2 lives and stage 1
        // gets 1, while stage 2, not reached, stays 0.
        MNPopup.Answer(MNDialogResult.RATED);

        Assert.Equal(1, Account.Instance.PermanentLives());
        Assert.Equal(2, Account.Instance.GetLivesAtStage(0));
        Assert.Equal(1, Account.Instance.GetLivesAtStage(1));
        Assert.Equal(0, Account.Instance.GetLivesAtStage(2));
        Assert.Equal(1, Account.Instance.HasReviewed());
        Assert.False(TestGame.Object("/CONSTANTS/MENU/REVIEW_BUTTON").activeSelf);
    }

    [Fact]
    public void ExitDialogAnsweredYesQuitsTheGame()
    {
        TestGame.Start();
        Popups().SetupExitDialogue("Exit", "Leave the game?");
        MNPopup.Answer(MNDialogResult.YES);

        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ThePreloaderHidesItselfAfterThreeSeconds()
    {
        TestGame.Start();
        Popups().SetupPreloader("Store", "Loading...");
        // The preloader is still up at 2.9 seconds and gone by 3.1.
        Host.Wait(2.9f);
        Assert.True(MNP.PreloaderShowing);
        Host.Wait(0.2f);
        Assert.False(MNP.PreloaderShowing);
    }

    [Fact]
    public void WorldsAboveTheBestShowTheirPopupAndTheHundredthGoalStepsThroughFourTexts()
    {
        TestGame.Start();
        PlayerPrefs.SetInt("HIGHSCORE", 80);
        PlayerPrefs.SetInt("PRO_USER", 1);
        TestGame.Restart();
        // With a best of 80 and pro set, three arrow taps move three checkpoints on before play.
        for (int i = 0; i < 3; i++)
        {
            Host.Tap("ARROW_NEXT");
            Host.Wait(0.5f);
        }
        TestGame.Play();
        GameObject popup = TestGame.Object("PopUp(Clone)");
        while (HUDManager.Instance.CurrentScore < 99)
        {
            TestGame.Throw("Goal", 4.0f);
            int score = HUDManager.Instance.CurrentScore;
            // The world popup is up only after a goal that lands on a multiple of 5 above 80, such
            // as 85 or 95. It is hidden after 81 or 84.
            Assert.Equal(score % 5 == 0 && score > 80, popup.activeSelf);
        }
        Assert.Equal("\nFINAL WORLD\n\nDISCOVERED!!", TestGame.Text("PopUp(Clone)"));

        // The hundredth goal opens four texts in turn. Each tap and 1.5 s wait moves to the next,
        // and after the last one the popup hides.
        TestGame.Throw("Goal", 4.0f);
        foreach (string text in new[] { "\n\nEASY TIGER!!\n", "\nYou Finished\n\nAll The Levels!", "\nNext Checkpoint\n\nAt 150...", "\n\nGOOD LUCK!" })
        {
            Assert.True(popup.activeSelf);
            Assert.Equal(text, TestGame.Text("PopUp(Clone)"));
            Host.Tap("PopUp(Clone)");
            Host.Wait(1.5f);
        }
        Assert.False(popup.activeSelf);
    }
}
