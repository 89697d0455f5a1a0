/*
 * Checks layout on a wider screen and the audio controls: music switched off through a restart,
 * skipping a track, and how the goal pop and the ball's sound change with combo and speed.
 */
using UnityEngine;
using Xunit;

public class ScreenAndMusicTests
{
    static AudioSource Music()
    {
        return TestGame.Object("/CONSTANTS/MUSIC").GetComponent<AudioSource>();
    }

    static void OpenOptions()
    {
        Host.Tap("OptionsButton");
        Host.Wait(0.5f);
    }

    [Fact]
    public void WiderScreenMovesTheMenuGroupsOutward()
    {
        TestGame.Start();
        Vector3 options = TestGame.Object("/CONSTANTS/MENU/MAIN_OPTIONS").transform.position;
        Vector3 modes = TestGame.Object("/CONSTANTS/MENU/MAIN_MODES").transform.position;

        // Widening the screen to 2160 by 1080 moves the options group right and the modes group
        // left.
        Host.Screen(2160, 1080);
        Host.Wait(0.5f);

        Assert.True(TestGame.Object("/CONSTANTS/MENU/MAIN_OPTIONS").transform.position.x > options.x);
        Assert.True(TestGame.Object("/CONSTANTS/MENU/MAIN_MODES").transform.position.x < modes.x);
    }

    [Fact]
    public void MusicSwitchedOffStaysSilentAfterARestart()
    {
        TestGame.Start();
        Assert.True(Music().isPlaying && Music().volume > 0.0f);

        OpenOptions();
        // Here MusicOn is tapped twice before the volume reads 0. After a restart the music stays
        // at 0 and is not playing.
        Host.Tap("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOn");
        Host.Tap("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOn");
        Assert.Equal(0.0f, Music().volume);

        TestGame.Restart();
        Assert.Equal(0.0f, Music().volume);
        Assert.False(Music().isPlaying);
    }

    [Fact]
    public void SkipTrackPlaysTheNextTrack()
    {
        TestGame.Start();
        Assert.Equal("Music_0", Music().clip.name);

        OpenOptions();
        Host.Tap("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOn");
        // SkipTrack moves from Music_0 to Music_1 and keeps playing.
        Host.Tap("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/SkipTrack");

        Assert.Equal("Music_1", Music().clip.name);
        Assert.True(Music().isPlaying);
    }

    [Fact]
    public void TheBasketPopRisesWithTheComboTheBallsPitchWithItsSpeedAndItsVolumeStays()
    {
        TestGame.Start();
        TestGame.Play();
        AudioSource pop = TestGame.Object("/CONSTANTS/SOUNDS/GoalSound").GetComponent<AudioSource>();
        AudioSource ball = TigerManager.Instance.Ball.GetComponent<AudioSource>();
        Host.Tap("Ball");
        Host.Wait(0.3f);
        // The pitch of a plain tap throw is kept here to compare with the sideways throw below,
        // whose pitch must be higher.
        float tapped = ball.pitch;
        Host.Touch(TigerManager.Instance.Ball, "Goal");
        Host.Wait(4.0f);
        // The first goal plays POP_0 at pitch 1.05. After the fourth goal it plays POP_1 at 1.2,
        // and after the sixth POP_2 at 1.3. The ball's volume never changes.
        Assert.Equal(("POP_0", 1.05f), (pop.clip.name, pop.pitch));
        float volume = ball.volume;

        // Aimed sideways, the ball flies faster.
        Host.Drag("Ball", 0.0f, 3.0f);
        Host.Wait(0.3f);
        Assert.True(ball.pitch > tapped);
        Host.Touch(TigerManager.Instance.Ball, "Goal");
        Host.Wait(4.0f);
        TestGame.Throw("Goal", 4.0f);
        TestGame.Throw("Goal", 4.0f);
        Assert.Equal(("POP_1", 1.2f), (pop.clip.name, pop.pitch));
        TestGame.Throw("Goal", 4.0f);
        TestGame.Throw("Goal", 4.0f);
        Assert.Equal(("POP_2", 1.3f), (pop.clip.name, pop.pitch));
        Assert.Equal(volume, ball.volume);
    }
}
