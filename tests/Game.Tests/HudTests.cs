/*
 * Exercises the in-run HUD buttons: the shop's extra life, the rewarded ad, and the map during a
 * Free Throws run, each returning to the same run.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    const string Lives = "/CONSTANTS/HUD/MAIN_HUD/LIVES";

    [Fact]
    public void AnExtraLifeFromTheHudShopJoinsAtTheNextCheckpoint()
    {
        TestGame.Start();
        // Stage 1 reached before with more lives, so no new best hides the extra life.
        Account.Instance.SetStageBest(1, 5, 0);
        Account.Instance.Money = 100;
        TestGame.Play();
        // One goal scores 1 before the shop is opened from the HUD.
        TestGame.Throw("Goal", 4.0f);

        Host.Tap("/CONSTANTS/HUD/MAIN_HUD/HUD_SHOP");
        Host.Wait(1.0f);
        Assert.Equal(MenuManager.OpenMenu.Shop, MenuManager.Instance.CurrentMenu);
        // The extra life is bought with the 100 coins set above. It is held in
        // HUDManager.ExtraLives and not shown at once, so the lives text still reads 1 after
        // returning.
        Host.Tap("ExtraLife");
        Host.Tap("BACKBUTTON");
        Host.Wait(1.0f);
        Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
        Assert.False(TigerManager.Instance.Paused);
        Assert.Equal("1", TestGame.Text("/CONSTANTS/HUD/SCORESIGN/SCORE"));
        Assert.Equal("1", TestGame.Text(Lives));

        // Goals are thrown until the run leaves stage 0. Four seconds later the checkpoint has
        // added the held life, so the text shows 2 and ExtraLives is back to 0.
        while (TigerManager.Instance.CurrentStage == 0)
        {
            TestGame.Throw("Goal", 4.0f);
        }
        Host.Wait(4.0f);
        Assert.Equal("2", TestGame.Text(Lives));
        Assert.Equal(0, HUDManager.Instance.ExtraLives);
    }

    [Fact]
    public void TheRewardedAdAddsALife()
    {
        TestGame.Start();
        TestGame.Play();
        Host.Tap("/CONSTANTS/HUD/MAIN_HUD/HUD_AD");

        // A run starts with one life, so the ad's life makes 2.
        Assert.Equal(2, HUDManager.Instance.LivesNum);
        Assert.Equal("2", TestGame.Text(Lives));
    }

    [Fact]
    public void TheMapFromAFreeThrowsRunGoesBackToTheSameRun()
    {
        TestGame.Start();
        Host.Tap("ChangeMode");
        Host.Wait(1.0f);
        TestGame.Play();
        // Play in this mode is followed by a tap on the first level on the map before throwing.
        Host.Tap("/CONSTANTS/CHECKPOINTS/Levels/Level_0_0");
        Host.Wait(1.0f);
        TestGame.Throw("Goal", 3.0f);

        Host.Tap("/CONSTANTS/HUD/MAIN_HUD/HUD_MAP");
        Host.Wait(1.0f);
        Assert.Equal(GameManager.GameState.Checkpoints, GameManager.CurrentGameState);
        Assert.True(TigerManager.Instance.Paused);
        Host.Tap("BACKBUTTON");
        Host.Wait(1.0f);
        Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
        Assert.False(TigerManager.Instance.Paused);
        Assert.Equal("1", TestGame.Text("/CONSTANTS/HUD/SCORESIGN/SCORE"));
    }
}
