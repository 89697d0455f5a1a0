/*
 * Covers sign-in and score posting: Google Play sign in and out on the rank screen, a saved
 * sign-in restored at start, the saved best and position, the gates on posting a high best, and
 * Game Center. StartSignedIn saves the login flag, the best and the shot count, then restarts so
 * the game starts with them.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class RankTests
{
    const string PLAY_ICON = "/CONSTANTS/SUBMENU/TOP100/PlayIcon";

    static void StartSignedIn(int best, int shots)
    {
        TestGame.Start();
        Account.Instance.SetLoggedIn(1);
        PlayerPrefs.SetInt("HIGHSCORE", best);
        PlayerPrefs.SetInt("SHOTS", shots);
        TestGame.Restart();
    }

    [Fact]
    public void RankScreenSignsInAndOutAndOpensTheGoogleScreens()
    {
        TestGame.Start();
        Assert.False(GooglePlayManager.Instance.LoggedIn);
        Host.Tap("LeaderboardIcon");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.Rank, MenuManager.Instance.CurrentMenu);
        Assert.True(TestGame.Object("/CONSTANTS/SUBMENU/TOP100").activeSelf);

        // The play icon toggles sign-in. Once signed in, its text reads SIGN OUT, and the
        // leaderboard and achievements buttons log their calls.
        Host.Tap(PLAY_ICON);
        Host.Wait(0.5f);
        Assert.True(GooglePlayManager.Instance.LoggedIn);
        Assert.Equal("SIGN OUT", TestGame.Text(PLAY_ICON + "/PlayText"));
        Host.Tap(PLAY_ICON + "/GoogleLb");
        Host.Wait(0.5f);
        Host.Tap(PLAY_ICON + "/GoogleAchiev");
        Host.Wait(0.5f);
        Assert.Contains("GooglePlay: leaderboard LEADERBOARD_DEFAULT_ID", Host.Log);
        Assert.Contains("Social: achievements", Host.Log);

        // Signing out hides the leaderboard button, restores the sign-in label and saves the login
        // flag as 0.
        Host.Tap(PLAY_ICON);
        Host.Wait(0.5f);
        Assert.False(GooglePlayManager.Instance.LoggedIn);
        Assert.Equal("GOOGLE\nPLAY", TestGame.Text(PLAY_ICON + "/PlayText"));
        Assert.False(TestGame.Object(PLAY_ICON + "/GoogleLb").activeSelf);
        Assert.Equal(0, Account.Instance.HasLoggedIn());

        Host.Tap("BACKBUTTON");
        Host.Wait(0.5f);
        Assert.Equal(MenuManager.OpenMenu.Main, MenuManager.Instance.CurrentMenu);
    }

    [Fact]
    public void APlayerWhoSignedInIsSignedInAtStartAndGetsTheRunsAchievements()
    {
        StartSignedIn(0, 0);
        Assert.True(GooglePlayManager.Instance.LoggedIn);
        Assert.Equal("SIGN OUT", TestGame.Text(PLAY_ICON + "/PlayText"));

        TestGame.Play();
        TestGame.Throw("Goal", 4.0f);
        // The achievement step is counted once the run is paused after its first shot, and the
        // shot total is saved as 1.
        Host.Key(KeyCode.Escape);
        Host.Wait(1.0f);
        Assert.Equal(1, PlayGamesPlatform.Instance.Steps["ACHIEVEMENT_SHOT_DISCIPLE_ID"]);
        Assert.Equal(1, Account.Instance.GetShots());
    }

    [Fact]
    public void TheRankScreenShowsTheSavedBestAndPositionFromTheStart()
    {
        StartSignedIn(12, 0);
        Host.Tap("LeaderboardIcon");
        Host.Wait(0.5f);
        Assert.Equal("Your Best : 12", TestGame.Text("/CONSTANTS/SUBMENU/TOP100/YourBest"));
        // The best of 12 and position 1 come from the saved best at start, with no run played.
        Assert.Equal("Your Position : 1", TestGame.Text("/CONSTANTS/SUBMENU/TOP100/YourPosition"));
    }

    [Fact]
    public void ABestOf999IsPostedOnlyPastTheStage8AndShotsGates()
    {
        // A best of 999 with 2000 shots is not posted without stage 8. With stage 8 but 1999 shots
        // it is still not posted. Only stage 8 and 2000 shots together post it.
        StartSignedIn(999, 2000);
        Assert.False(Social.Scores.ContainsKey(GooglePlayManager.LEADERBOARD));

        Account.Instance.SetStageBest(8, 1, 0);
        PlayerPrefs.SetInt("SHOTS", 1999);
        TestGame.Restart();
        Assert.False(Social.Scores.ContainsKey(GooglePlayManager.LEADERBOARD));

        PlayerPrefs.SetInt("SHOTS", 2000);
        TestGame.Restart();
        Assert.Equal(999, Social.Scores[GooglePlayManager.LEADERBOARD]);
    }

    [Fact]
    public void GameCenterSignsInPostsTheBestAndShowsTheLeaderboard()
    {
        TestGame.Start();
        Account.Instance.Highscore = 40;

        // After Init and ShowLb, the player is signed in, the best of 40 is posted and the
        // leaderboard call is logged.
        GameCenterManager.Instance.Init();
        GameCenterManager.Instance.ShowLb();

        Assert.True(GameCenterManager.Instance.LoggedIn);
        Assert.Equal(40, Social.Scores[GameCenterManager.LEADERBOARD]);
        Assert.Contains("Social: leaderboard", Host.Log);
    }
}
