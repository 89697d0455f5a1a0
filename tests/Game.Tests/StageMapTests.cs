/*
 * Drives the game through TestGame and Host by tapping scene objects by path or name and waiting
 * simulated seconds, then checks game state, manager values and text meshes. Each test first seeds
 * a main-mode best score into the saved profile.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageMapTests
{
    static void StartWithBest(int best)
    {
        TestGame.Start();
        // This is set after Start wipes the profile, so the Restart that follows loads it as the
        // saved best.
        PlayerPrefs.SetInt("HIGHSCORE", best);
        TestGame.Restart();
    }

    [Fact]
    public void ChoosingAReachedStageSelectsItsCheckpoint()
    {
        StartWithBest(60);
        Host.Tap("SIGN");
        Host.Wait(1);
        Assert.Equal(1, Account.Instance.HasSeenStageMap());

        // With a best of 60, Stage3 is not reached, so the tap leaves the map open.
        Host.Tap("/CONSTANTS/CHECKPOINTS/Stage3/Cover");
        Host.Wait(1);
        Assert.Equal(GameManager.GameState.Checkpoints, GameManager.CurrentGameState);

        Host.Tap("/CONSTANTS/CHECKPOINTS/Stage2/Cover");
        Host.Wait(1);
        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.Equal(2, MenuManager.Instance.SelectedCheckpoint);
        // Choosing Stage2 returns to the menu, and its sign reads 50.
        Assert.Equal("50", TestGame.Text("/CONSTANTS/MENU/MAIN_SIGN/SIGN"));
    }

    [Fact]
    public void FreeThrowsLevelStartsOnlyWhenReachedAndKeepsItsBestForTheStars()
    {
        StartWithBest(30);
        Host.Tap("ChangeMode");
        Host.Wait(1);
        Host.Tap("PLAY");
        Host.Wait(1);

        // Level_7_0 lies beyond a best of 30, so it only shows the hint and play does not start.
        Host.Tap("/CONSTANTS/CHECKPOINTS/Levels/Level_7_0");
        Host.Wait(1);
        Assert.Contains("Discover in main mode!", TestGame.Show());
        Assert.Equal(GameManager.GameState.Checkpoints, GameManager.CurrentGameState);

        Host.Tap("/CONSTANTS/CHECKPOINTS/Levels/Level_1_2");
        Host.Wait(1);
        Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
        Assert.Equal(1, TigerManager.Instance.CurrentWorld);
        Assert.Equal(2, TigerManager.Instance.CurrentLevel);
        // Two goals and then a floor throw end the run with a level score of 2, which survives
        // Restart as one star and the tile's "2".
        TestGame.Throw("Goal", 3.0f);
        TestGame.Throw("Goal", 3.0f);
        TestGame.Throw("Floor", 7.0f);

        TestGame.Restart();
        Host.Tap("ChangeMode");
        Host.Wait(1);
        Assert.Equal("1/300", TestGame.Text("/CONSTANTS/MENU/MAIN/FREE_STARS/NumStars"));
        Host.Tap("PLAY");
        Host.Wait(1);
        Assert.Equal("2", TestGame.Text("/CONSTANTS/CHECKPOINTS/Levels/Level_1_2/Score"));
    }

    [Fact]
    public void AFreeThrowsRunAboveTheMainBestIsNoNewBest()
    {
        StartWithBest(10);
        Host.Tap("ChangeMode");
        Host.Wait(1);
        Host.Tap("PLAY");
        Host.Wait(1);
        Host.Tap("/CONSTANTS/CHECKPOINTS/Levels/Level_0_0");
        Host.Wait(1);
        // Twelve goals beat the main best of 10, yet only the level score becomes 12 and NEW_BEST
        // stays empty.
        for (int i = 0; i < 12; i++)
        {
            TestGame.Throw("Goal", 0.5f);
        }
        TestGame.Throw("Floor", 7.0f);

        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.Equal(12, Account.Instance.GetLevelScore(0, 0));
        Assert.Equal(string.Empty, TestGame.Text("/CONSTANTS/MENU/MAIN_HEADLINE/NEW_BEST"));
    }

    [Fact]
    public void ShuffleKeepsEachStagesWorlds()
    {
        StartWithBest(500);
        Host.Tap("SHUFFLE");
        Host.Wait(0.5f);

        StageManager.StageData[] stages = StageManager.Instance.Stage;
        for (int i = 0; i < stages.Length; i++)
        {
            // Stages 0 to 3 begin at world i*5 (stage 2 at 10), and later stages begin at 0.
            int first = i < 4 ? i * 5 : 0;
            Assert.True(stages[i].Shuffled);
            // Sorted worlds must equal a gap-free range from first, so shuffling only reorders
            // them.
            Assert.Equal(Enumerable.Range(first, stages[i].Worlds.Length), stages[i].Worlds.OrderBy(w => w));
        }
        // At least one stage must really end up out of order.
        Assert.Contains(stages, s => !s.Worlds.SequenceEqual(s.Worlds.OrderBy(w => w)));
    }
}
