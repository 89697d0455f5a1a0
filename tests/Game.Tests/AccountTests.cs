using UnityEngine;
using Xunit;

public class AccountTests
{
    const string HEADLINE = "/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE";
    const string SOUND = "/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/";

    [Fact]
    public void StatsShowTheRunsBestScoreMissesAndCombo()
    {
        TestGame.Start();
        TestGame.Play();
        TestGame.Throw("Goal", 4.0f);
        TestGame.Throw("Floor", 7.0f);

        Host.Tap("OptionsButton");
        Host.Wait(0.5f);
        Host.Tap("StatsButton");
        Host.Wait(1.0f);

        string stats = TestGame.Text("/CONSTANTS/SUBMENU/STATS/StatsText");
        Assert.Contains("BEST SCORE : 1\n", stats);
        Assert.Contains("BEST COMBO : x1\n", stats);
        Assert.Contains("SHOTS MISSED : 50%", stats);
    }

    [Fact]
    public void ProfileSurvivesARestart()
    {
        TestGame.Start();
        Account.Instance.Highscore = 12;
        Account.Instance.AddMoney(150);
        Account.Instance.Save();
        MenuManager.Instance.SwitchMenuBall("Zebra");
        Host.Tap("OptionsButton");
        Host.Wait(0.5f);
        Host.Tap(SOUND + "SfxOn");

        TestGame.Restart();

        Assert.Equal("Best : 12", TestGame.Text(HEADLINE));
        Assert.Equal(150, Account.Instance.Money);
        Assert.Equal("Zebra(Clone)", MenuManager.Instance.MainBall.name);
        Assert.True(GameObject.Find(SOUND + "SfxOff").activeSelf);
        Assert.Equal(0, AudioManager.Instance.SfxVolume);
    }

    [Fact]
    public void ReviewRewardAddsALifeAtEveryReachedStageAndHidesTheButton()
    {
        TestGame.Start();
        Account.Instance.Highscore = 30;
        Account.Instance.Save();
        Account.Instance.SetStageBest(1, 3, 1);
        TestGame.Restart();

        Assert.True(Host.Tap("REVIEW_BUTTON"));

        Assert.Equal(2, Account.Instance.GetLivesAtStage(0));
        Assert.Equal(4, Account.Instance.GetLivesAtStage(1));
        Assert.Equal(0, Account.Instance.GetLivesAtStage(2));
        Assert.False(GameObject.Find("/CONSTANTS/MENU/REVIEW_BUTTON").activeSelf);
    }
}
