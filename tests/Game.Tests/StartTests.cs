/*
 * Checks that a wiped profile opens on the menu with the headline "Best : 0".
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshProfileStartsOnTheMenuWithBestZero()
    {
        TestGame.Start();

        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.Equal("Best : 0", TestGame.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
    }
}
