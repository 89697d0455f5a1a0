/*
 * Plays runs through TestGame. Goals advance levels and worlds, and the last life ends the run
 * with its best, coins and stats saved. Escape pauses except during a checkpoint, and the camera
 * follows a high throw. Throw takes a target name and a wait in seconds.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void AGoalFromPlayLandsTheNextLevel()
    {
        TestGame.Start();
        TestGame.Play();
        // After one goal the level is 1 and one shot is counted. The transition is idle and the
        // rubber is no longer launched.
        TestGame.Throw("Goal", 3.0f);

        Assert.Equal("1", TestGame.Text("/CONSTANTS/HUD/SCORESIGN/SCORE"));
        Assert.Equal(1, TigerManager.Instance.CurrentLevel);
        Assert.Equal(1, TigerManager.Instance.ShotsThrown);
        Assert.Equal(TransitionManager.State.Idle, TransitionManager.Instance.CurrentState);
        Assert.False(RubberScript.Launched);
    }

    [Fact]
    public void FiveGoalsBringTheStagesSecondWorld()
    {
        TestGame.Start();
        TestGame.Play();
        // Five goals move the run to stage 0's second world at level 0, and the saved spots reach
        // 5.
        for (int i = 0; i < 5; i++)
        {
            TestGame.Throw("Goal", 4.0f);
        }

        Assert.Equal(StageManager.Instance.Stage[0].Worlds[1], TigerManager.Instance.CurrentWorld);
        Assert.Equal(0, TigerManager.Instance.CurrentLevel);
        Assert.Equal(5, Account.Instance.GetSpots());
    }

    [Fact]
    public void LosingTheLastLifeEndsTheRunWithItsBestCoinsAndStatsSaved()
    {
        TestGame.Start();
        TestGame.Play();
        TestGame.Throw("Goal", 4.0f);
        // A goal and then a miss end the run on its only life. This gives a best of 1, a best
        // combo of x1, and 1 missed of 2 shots, which is 50%.
        TestGame.Throw("Floor", 7.0f);

        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.Equal("NEW!", TestGame.Text("/CONSTANTS/MENU/MAIN_HEADLINE/NEW_BEST"));
        Host.Tap("OptionsButton");
        Host.Wait(0.5f);
        Host.Tap("StatsButton");
        Host.Wait(1.0f);
        string stats = TestGame.Text("/CONSTANTS/SUBMENU/STATS/StatsText");
        Assert.Contains("BEST SCORE : 1\n", stats);
        Assert.Contains("BEST COMBO : x1\n", stats);
        Assert.Contains("SHOTS MISSED : 50%", stats);

        // After the restart, the best of 1 and the single coin earned are still there, so both
        // were saved.
        TestGame.Restart();
        Assert.Equal("Best : 1", TestGame.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
        Assert.Equal(1, Account.Instance.Money);
    }

    [Fact]
    public void EscapePausesAndPlayResumesTheSameRun()
    {
        TestGame.Start();
        TestGame.Play();
        TestGame.Throw("Goal", 4.0f);
        Host.Key(KeyCode.Escape);
        Host.Wait(1.0f);
        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.True(TigerManager.Instance.Paused);

        // Play from pause resumes the run with the score and the level of 1 kept.
        TestGame.Play();
        Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
        Assert.False(TigerManager.Instance.Paused);
        Assert.Equal("1", TestGame.Text("/CONSTANTS/HUD/SCORESIGN/SCORE"));
        Assert.Equal(1, TigerManager.Instance.CurrentLevel);
    }

    [Fact]
    public void EscapeDuringTheCheckpointIsIgnoredAndTheRunGoesOn()
    {
        TestGame.Start();
        TestGame.Play();
        // Goals are thrown until stage 1 begins. Before the checkpoint has landed, Escape is
        // ignored, and after it lands the run is still in MainGame.
        while (TigerManager.Instance.CurrentStage == 0)
        {
            TestGame.Throw("Goal", 3.0f);
        }
        Assert.False(TransitionManager.Instance.LevelLanded);
        Host.Key(KeyCode.Escape);
        Host.Wait(5.0f);

        Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
        Assert.True(TransitionManager.Instance.LevelLanded);
        Assert.Equal(HUDManager.Instance.CurrentScore.ToString(), TestGame.Text("/CONSTANTS/HUD/SCORESIGN/SCORE"));
    }

    [Fact]
    public void TheCameraFollowsAHighThrowUpAndBackDown()
    {
        TestGame.Start();
        TestGame.Play();
        Vector3 start = Camera.main.transform.position;

        // The camera pulls back first, then rises.
        Host.Tap("Ball");
        Host.Wait(0.8f);
        // 0.8 s after the tap, the camera has pulled back more than 5 units in z. After 3 more
        // seconds it is back at its start.
        Assert.True(Camera.main.transform.position.z < start.z - 5.0f);

        Host.Wait(3.0f);
        Assert.Equal(start, Camera.main.transform.position);
    }
}
