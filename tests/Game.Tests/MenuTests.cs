/*
 * Drives the main menu: restarting from pause, the checkpoint arrows and the locked checkpoint,
 * shuffle choices kept across restarts, the Free Throws mode switch, and Escape asking to quit.
 * StartWithBest writes the high score before a restart, so the menu builds its checkpoints from
 * it. TapAndWait gives each menu tap half a second to finish.
 */
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string HEADLINE = "/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE";

    static void StartWithBest(int best)
    {
        TestGame.Start();
        PlayerPrefs.SetInt("HIGHSCORE", best);
        TestGame.Restart();
    }

    static void TapAndWait(string name)
    {
        Host.Tap(name);
        Host.Wait(0.5f);
    }

    [Fact]
    public void RestartFromThePauseMenuStartsANewRun()
    {
        TestGame.Start();
        TestGame.Play();
        // Escape after one goal pauses the run, and the sign shows the paused score of 1. RESTART
        // then resets the score and the level to 0.
        TestGame.Throw("Goal", 4.0f);
        Host.Key(KeyCode.Escape);
        Host.Wait(1.0f);
        Assert.True(TigerManager.Instance.Paused);
        Assert.Equal("1", TestGame.Text("/CONSTANTS/MENU/MAIN_SIGN/SIGN"));

        Host.Tap("RESTART");
        Host.Wait(1.0f);
        Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
        Assert.False(TigerManager.Instance.Paused);
        Assert.Equal("0", TestGame.Text("/CONSTANTS/HUD/SCORESIGN/SCORE"));
        Assert.Equal(0, TigerManager.Instance.CurrentLevel);
    }

    [Fact]
    public void ArrowsReachTheFinishedCheckpointsAndALockedOneBouncesUnlock()
    {
        // With a best of 60, two arrow taps reach checkpoint 2, whose sign reads 50. A third tap
        // finds no next arrow, so Tap returns false. One step back, checkpoint 1 reads 25.
        StartWithBest(60);
        TapAndWait("ARROW_NEXT");
        TapAndWait("ARROW_NEXT");
        Assert.Equal(2, MenuManager.Instance.SelectedCheckpoint);
        Assert.Equal("50", TestGame.Text("/CONSTANTS/MENU/MAIN_SIGN/SIGN"));
        Assert.False(Host.Tap("ARROW_NEXT"));

        TapAndWait("ARROW_PREVIOUS");
        Assert.Equal(1, MenuManager.Instance.SelectedCheckpoint);
        Assert.Equal("25", TestGame.Text("/CONSTANTS/MENU/MAIN_SIGN/SIGN"));

        GameObject unlock = TestGame.Object("/CONSTANTS/MENU/MAIN/UNLOCK");
        // Play on the locked checkpoint 1 only swells the UNLOCK button, and the game stays in the
        // menu. After a second the button is back to scale 1.
        Host.Tap("PLAY");
        Assert.True(unlock.transform.localScale.x > 1.0f);
        Host.Wait(1.0f);
        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.Equal(Vector3.one, unlock.transform.localScale);

        // UNLOCK shows the pro banner at full size and shrinks itself to zero. The store must also
        // know the PRO_UPGRADE item.
        Host.Tap("UNLOCK");
        Host.Wait(1.0f);
        Assert.Equal(Vector3.one, TestGame.Object("/CONSTANTS/MENU/MAIN/ProBanner").transform.localScale);
        Assert.Equal(Vector3.zero, unlock.transform.localScale);
        Assert.True(StoreInfo.Items.ContainsKey(StoreItems.PRO_UPGRADE.ItemId));
    }

    [Fact]
    public void ShuffleChoicesAreKeptAcrossRestarts()
    {
        StartWithBest(30);
        // Each tap toggles a saved flag, checked after a restart. SHUFFLE turns on, EXTRA_SHUFFLE
        // turns on without changing SHUFFLE, and a second SHUFFLE tap turns it off.
        Host.Tap("SHUFFLE");
        TestGame.Restart();
        Assert.True(MenuManager.Instance.Shuffled);
        Assert.False(MenuManager.Instance.ExtraShuffled);

        Host.Tap("EXTRA_SHUFFLE");
        TestGame.Restart();
        Assert.True(MenuManager.Instance.ExtraShuffled);

        Host.Tap("SHUFFLE");
        TestGame.Restart();
        Assert.False(MenuManager.Instance.Shuffled);
    }

    [Fact]
    public void ChangeModeShowsFreeThrowsStarsAndThundersAndSwitchesBack()
    {
        StartWithBest(12);
        // With level scores of 10 and 2 and a best of 12, Free Throws shows 4 of 300 stars and 1
        // of 100 thunders. The shop cannot be tapped in that mode.
        Account.Instance.SetLevelScore(0, 0, 10);
        Account.Instance.SetLevelScore(0, 1, 2);

        TapAndWait("ChangeMode");
        Assert.Equal("Free Throws", TestGame.Text(HEADLINE));
        Assert.Equal("4/300", TestGame.Text("/CONSTANTS/MENU/MAIN/FREE_STARS/NumStars"));
        Assert.Equal("1/100", TestGame.Text("/CONSTANTS/MENU/MAIN/FREE_STARS/NumThunders"));
        Assert.Equal(TigerManager.GameMode.FreeThrows, TigerManager.Instance.CurrentMode);
        Assert.False(Host.Tap("SHOP"));

        TapAndWait("ChangeMode");
        // Back in HighScore mode, the headline shows the best again and the stars panel is hidden.
        Assert.Equal("Best : 12", TestGame.Text(HEADLINE));
        Assert.False(TestGame.Object("/CONSTANTS/MENU/MAIN/FREE_STARS").activeSelf);
        Assert.Equal(TigerManager.GameMode.HighScore, TigerManager.Instance.CurrentMode);
    }

    [Fact]
    public void EscapeInTheMenuAsksToQuitAndATapOnThePopupQuits()
    {
        TestGame.Start();
        Host.Key(KeyCode.Escape);
        Host.Wait(1.0f);
        Assert.Contains("Quit?\\n\\nReally...?", TestGame.Show());
        Assert.False(Host.QuitRequested);

        // The quit is requested only when the popup is tapped, not on Escape.
        Host.Tap("PopUp(Clone)");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void EscapeInThePauseMenuAsksToQuitWithTheWorldPopupStillUp()
    {
        TestGame.Start();
        TestGame.Play();
        // Five goals bring up the tutorial world popup. The first Escape pauses, and the second
        // asks to quit while that popup is still showing.
        for (int i = 0; i < 5; i++)
        {
            TestGame.Throw("Goal", 4.0f);
        }
        Assert.True(TutorialManager.Instance.Showing);
        Host.Key(KeyCode.Escape);
        Host.Wait(1.0f);
        Host.Key(KeyCode.Escape);
        Host.Wait(1.0f);

        Assert.False(Host.QuitRequested);
        Assert.Contains("Quit?\\n\\nReally...?", TestGame.Show());
    }
}
