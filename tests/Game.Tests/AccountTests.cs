/*
 * Checks that the account keeps choices across TestGame.Restart: the chosen ball and the sound
 * setting, and the review reward, which adds lives at the stages reached and hides its button.
 */
using UnityEngine;
using Xunit;

public class AccountTests
{
    const string SOUND = "/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/";

    [Fact]
    public void ChosenBallAndSoundEffectsOffSurviveARestart()
    {
        TestGame.Start();
        // The discovered list is written before the shelf opens. Without it, a tap on Cosmic
        // leaves the chosen ball unchanged, as BallTests shows.
        PlayerPrefs.SetString("BALLS_DISCOVERED", "1,");
        Host.Tap("Tiger(Clone)", "MenuBalls");
        Host.Wait(0.5f);
        Host.Tap("Cosmic", "Ball");
        Host.Tap("BACKBUTTON");
        Host.Wait(0.5f);
        Host.Tap("OptionsButton");
        Host.Wait(0.5f);
        Host.Tap(SOUND + "SfxOn");

        TestGame.Restart();

        Assert.Equal("Cosmic(Clone)", MenuManager.Instance.MainBall.name);
        Assert.True(TestGame.Object(SOUND + "SfxOff").activeSelf);
        Assert.Equal(0, AudioManager.Instance.SfxVolume);
    }

    [Fact]
    public void ReviewRewardAddsALifeAtEveryReachedStageAndHidesTheButton()
    {
        TestGame.Start();
        Account.Instance.Highscore = 30;
        Account.Instance.Save();
        // With a best of 30 and stage 1 saved with 3 lives, one review makes stage 0 hold 2 lives
        // and stage 1 hold 4. Stage 2 was not reached, so it stays 0.
        Account.Instance.SetStageBest(1, 3, 1);
        TestGame.Restart();

        Assert.True(Host.Tap("REVIEW_BUTTON"));

        Assert.Equal(2, Account.Instance.GetLivesAtStage(0));
        Assert.Equal(4, Account.Instance.GetLivesAtStage(1));
        Assert.Equal(0, Account.Instance.GetLivesAtStage(2));
        Assert.False(TestGame.Object("/CONSTANTS/MENU/REVIEW_BUTTON").activeSelf);
    }
}
