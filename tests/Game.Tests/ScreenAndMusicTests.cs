using UnityEngine;
using Xunit;

public class ScreenAndMusicTests
{
    static AudioSource Music()
    {
        return GameObject.Find("/CONSTANTS/MUSIC").GetComponent<AudioSource>();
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
        Vector3 options = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS").transform.position;
        Vector3 modes = GameObject.Find("/CONSTANTS/MENU/MAIN_MODES").transform.position;

        Host.Screen(2160, 1080);
        Host.Wait(0.5f);

        Assert.True(GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS").transform.position.x > options.x);
        Assert.True(GameObject.Find("/CONSTANTS/MENU/MAIN_MODES").transform.position.x < modes.x);
    }

    [Fact]
    public void MusicSwitchedOffStaysSilentAfterARestart()
    {
        TestGame.Start();
        Assert.True(Music().isPlaying && Music().volume > 0.0f);

        OpenOptions();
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
        Host.Tap("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/SkipTrack");

        Assert.Equal("Music_1", Music().clip.name);
        Assert.True(Music().isPlaying);
    }

    [Fact]
    public void TheBallSoundsAsLoudAtTheThirdLevelAsAtTheFirst()
    {
        TestGame.Start();
        TestGame.Play();
        TestGame.Throw("Goal", 4.0f);
        float first = TigerManager.Instance.Ball.GetComponent<AudioSource>().volume;

        TestGame.Throw("Goal", 4.0f);
        TestGame.Throw("Goal", 4.0f);
        Assert.True(first > 0.0f);
        Assert.Equal(first, TigerManager.Instance.Ball.GetComponent<AudioSource>().volume);
    }
}
