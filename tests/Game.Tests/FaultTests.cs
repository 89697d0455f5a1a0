using UnityEngine;
using Xunit;

public class FaultTests
{
    [Fact]
    public void ScreenWiderThanTheTableGetsTheWidestView()
    {
        TestGame.Start();

        Host.Screen(2340, 1080);
        Host.Frame();

        Assert.Equal(17f, Camera.main.fieldOfView);
    }

    [Fact]
    public void PortraitPausesTheMenuAndLandscapeBringsItBack()
    {
        TestGame.Start();
        GameObject menu = TestGame.Object("/CONSTANTS/MENU");

        Host.Screen(1080, 1920);
        Host.Frame();
        Assert.Equal(GameManager.GameState.GlobalPause, GameManager.CurrentGameState);
        Assert.False(menu.activeSelf);

        Host.Screen(1920, 1080);
        Host.Frame();
        Assert.Equal(GameManager.GameState.Menu, GameManager.CurrentGameState);
        Assert.True(menu.activeSelf);
    }
}
