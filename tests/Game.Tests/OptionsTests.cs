/*
 * Walks the options menu. Turning sound effects off mutes the click sound, and the stats, credits
 * and sound credits screens open from it and close back in order.
 */
using UnityEngine;
using Xunit;

public class OptionsTests
{
    const string STATS = "/CONSTANTS/SUBMENU/STATS";
    const string CREDITS = "/CONSTANTS/SUBMENU/CREDITS";

    static void OpenOptions()
    {
        Host.Tap("OptionsButton");
        Host.Wait(0.5f);
    }

    [Fact]
    public void SoundEffectsOffMutesTheClicks()
    {
        TestGame.Start();
        AudioSource click = TestGame.Object("/CONSTANTS/SOUNDS/ClickSound").GetComponent<AudioSource>();
        OpenOptions();
        Assert.True(click.volume > 0.0f);

        // After SfxOn is tapped, the options button still plays its click, but at volume 0.
        Host.Tap("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOn");
        Host.Tap("OptionsButton");
        Assert.True(click.isPlaying);
        Assert.Equal(0.0f, click.volume);
    }

    [Fact]
    public void StatsCreditsSoundCreditsAndClockAndBackToTheMenu()
    {
        TestGame.Start();
        OpenOptions();
        Host.Tap("StatsButton");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.Stats, MenuManager.Instance.CurrentMenu);
        Assert.True(TestGame.Object(STATS).activeSelf);
        Assert.False(TestGame.Object("/CONSTANTS/MENU").activeSelf);

        // The first tap on the clock shows the time played, near zero in a fresh game. The second
        // tap clears it.
        Host.Tap(STATS + "/Clock");
        Assert.StartsWith("TIME PLAYED\n0h 00m 0", TestGame.Text(STATS + "/Clock/Time"));
        Host.Tap(STATS + "/Clock");
        Assert.Equal(string.Empty, TestGame.Text(STATS + "/Clock/Time"));

        Host.Tap(STATS + "/InfoButton");
        Assert.True(TestGame.Object(CREDITS).activeSelf);
        Assert.False(TestGame.Object(STATS).activeSelf);
        Host.Tap(CREDITS + "/SFX");
        Assert.Equal(MenuManager.OpenMenu.Sfx, MenuManager.Instance.CurrentMenu);
        Assert.True(TestGame.Object("/CONSTANTS/SUBMENU/SFX_CREDITS").activeSelf);

        // Each back tap goes one screen back: from sound credits to credits, then to stats, then
        // to the main menu. The last step needs half a second.
        Host.Tap("BACKBUTTON");
        Assert.Equal(MenuManager.OpenMenu.Credits, MenuManager.Instance.CurrentMenu);
        Host.Tap("BACKBUTTON");
        Assert.Equal(MenuManager.OpenMenu.Stats, MenuManager.Instance.CurrentMenu);
        Host.Tap("BACKBUTTON");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.Main, MenuManager.Instance.CurrentMenu);
        Assert.True(TestGame.Object("/CONSTANTS/MENU").activeSelf);
        Assert.False(TestGame.Object(STATS).activeSelf);
        // Leaving the stats screen saves that it was seen as 1.
        Assert.Equal(1, Account.Instance.HasSeenStats());
    }
}
