/*
 * Checks how the game reacts to screen shape. A very wide screen gets the camera's widest view,
 * and portrait orientation pauses the menu, or a ball in flight, until landscape returns.
 */
using UnityEngine;
using Xunit;

public class FaultTests
{
    [Fact]
    public void ScreenWiderThanTheTableGetsTheWidestView()
    {
        TestGame.Start();

        // 2340 by 1080 is an aspect of about 2.17. One frame is enough for the camera to reach a
        // field of view of 17.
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

        // In a run, the ball in flight waits in the air.
        TestGame.Play();
        Host.Tap("Ball");
        Host.Wait(0.3f);
        // The ball's position is read after portrait has taken effect, and it must not change over
        // the next second.
        Host.Screen(1080, 1920);
        Host.Frame();
        Vector3 ball = TigerManager.Instance.Ball.transform.position;
        Host.Wait(1.0f);
        Assert.Equal(ball, TigerManager.Instance.Ball.transform.position);
    }
}
