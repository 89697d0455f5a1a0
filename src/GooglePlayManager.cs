/*
 * Connects the game to Google Play Games and keeps the sign-in button and its leaderboard and
 * achievement icons in step with the login state. Init finds the UI objects and, if the account
 * remembers an earlier login, signs in automatically. A successful login stores that flag, submits
 * the highscore and reveals the icons, and SignOut reverses all three. Score and achievement calls
 * return at once while LoggedIn is false. ShowFtLeaderboard maps the current level to a per-level
 * board, reports the level score there and opens that board.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlayManager
{
	//*********** CONSTANT(S) ************
	//************************************
	
	public const string ONE_UP = "ACHIEVEMENT_ONE_UP_ID";
	public const string LA_BOMBA = "ACHIEVEMENT_LA_BOMBA_ID"; 
	public const string THE_HEART_COLLECTOR = "ACHIEVEMENT_THE_HEART_COLLECTOR_ID";
	public const string BOMBASTIC = "ACHIEVEMENT_BOMBASTIC_ID";
	public const string STARSTRUCK = "ACHIEVEMENT_STARSTRUCK_ID";
	public const string THUNDERSTRUCK = "ACHIEVEMENT_THUNDERSTRUCK_ID";
	public const string MAD_BOMBER = "ACHIEVEMENT_MAD_BOMBER_ID";	
	public const string GAMBLER = "ACHIEVEMENT_GAMBLER_ID";
	public const string HITMAN = "ACHIEVEMENT_HITMAN_ID";
	public const string EYE_OF_THE_TIGER = "ACHIEVEMENT_EYE_OF_THE_TIGER_ID";
	public const string LEADERBOARD = "LEADERBOARD_MAIN_ID";
	//*********** INSTANCE(S) ************
	//************************************
	//*********** VARIABLE(S) ************
	//—————————— PRIVATE ——————————

	private static GooglePlayManager s_Instance;		// Singleton instance
	
	/// <summary>
	/// Public counters held by this singleton. No method shown here reads or writes them.
	/// </summary>
	public int NumOfGoals;
	public int NumOfLivesWon;
	public int NumOfBombsWon;
	public int NumOfBombsUsed;
	public int NumOfCoinFlipsWon;
	
	public bool LoggedIn;
	private tk2dTextMesh m_IconText;
	public GameObject PlayIcon;
	public GameObject LeaderboardIcon;
	public GameObject AchievementIcon;
	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static GooglePlayManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new GooglePlayManager ();
			}
			return s_Instance;
		}
	}
	
	
	public void Init ()
	{
			// These lookups use absolute scene paths. Because GameObject.Find skips inactive
			// objects, GameManager.Start calls this Init before MenuManager.Init hides the rank
			// screen.
			PlayIcon = GameObject.Find ("/CONSTANTS/SUBMENU/TOP100/PlayIcon");
           	LeaderboardIcon = GameObject.Find ("/CONSTANTS/SUBMENU/TOP100/PlayIcon/GoogleLb");
           AchievementIcon = GameObject.Find ("/CONSTANTS/SUBMENU/TOP100/PlayIcon/GoogleAchiev");
			m_IconText = GameObject.Find ("/CONSTANTS/SUBMENU/TOP100/PlayIcon/PlayText").GetComponent<tk2dTextMesh>();
		LeaderboardIcon.SetActive (false);
		AchievementIcon.SetActive (false);
		// A stored value of 1 comes from an earlier successful Login, and SignOut stores 0, which
		// turns off auto-login on later starts.
		if (Account.Instance.HasLoggedIn () == 1)
		{
         	Login ();
		}
	
	}
	
	public void Login ()
	{
		PlayGamesPlatform.Activate ();
		// Authentication reports back through the callback, so the label and icons change only
		// when it succeeds. A failure leaves the signed-out UI as it was.
		Social.localUser.Authenticate ((bool success) => {
			if (success)
			{
				Account.Instance.SetLoggedIn (1);
        		LoggedIn = true;
				PostScore ();
				m_IconText.text = "SIGN OUT";
				LeaderboardIcon.SetActive (true);
				AchievementIcon.SetActive (true);
			}
   		});
	}
	
	public void SignOut ()
	{
		PlayGamesPlatform.Instance.SignOut ();
		// Restores the two-line label shown before sign-in.
		m_IconText.text = "GOOGLE\nPLAY";
		LeaderboardIcon.SetActive (false);
		AchievementIcon.SetActive (false);
		Account.Instance.SetLoggedIn (0);
		LoggedIn = false;
	}

	public void UnlockAchievement (string ID)
	{
		if (LoggedIn == false)
		{
			return;
		}
		// Reports 100 percent progress, so a single call unlocks the achievement.
		Social.ReportProgress (ID, 100.0D, (bool success) => {
    	});
	}
	
	public void IncrementAchievement (string ID, int steps)
	{
		if (LoggedIn == false)
		{
			return;
		}
		PlayGamesPlatform.Instance.IncrementAchievement (ID, steps, (bool success) => {	
    	});
	}
	

	
    public void PostScore ()
    {
       	 if (LoggedIn == false)
			{
				return;
			}
			// Applies the same rule as GameCenterManager: a highscore of 999 or more needs a life
			// or bomb left at stage 8 and at least 2000 shots before it is reported.
			if (Account.Instance.Highscore >= 999)
			{
				if (Account.Instance.GetLivesAtStage (8) + Account.Instance.GetBombsAtStage (8) == 0)
				{
					return;
				}
				if (Account.Instance.GetShots () < 2000)
				{
					return;
				}
			}
		
		Social.ReportScore (Account.Instance.Highscore, LEADERBOARD,
		              (bool success) => {
		});
    }
	
	public void ShowFtLeaderboard ()
	{
		if (LoggedIn == false)
		{
			Login ();
		}

		// Each world holds five levels. For example, world 2, level 4 gives 2*5+4+1 = 15, which
		// selects the level 15 board.
		int levelNumber = TigerManager.Instance.CurrentWorld*5 + TigerManager.Instance.CurrentLevel + 1;
        int levelScore = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel);
        string board_key = string.Empty;
		
		//Set the leadeboard to show for the current level
		switch (levelNumber)
		{
			// Only level numbers that are multiples of 5, from 5 to 100, have a board here.
			case 5:
			board_key = "LEADERBOARD_LEVEL_05_ID";
			break;
			
			case 10:
			board_key = "LEADERBOARD_LEVEL_10_ID";
			break;
			
			case 15:
			board_key = "LEADERBOARD_LEVEL_15_ID";
			break;
			
			case 20:
			board_key = "LEADERBOARD_LEVEL_20_ID";
			break;
			
			case 25:
			board_key = "LEADERBOARD_LEVEL_25_ID";
			break;
			
			case 30:
			board_key = "LEADERBOARD_LEVEL_30_ID";
			break;
			
			case 35:
			board_key = "LEADERBOARD_LEVEL_35_ID";
			break;
			
			case 40:
			board_key = "LEADERBOARD_LEVEL_40_ID";
			break;
			
			case 45:
			board_key = "LEADERBOARD_LEVEL_45_ID";
			break;
			
			case 50:
			board_key = "LEADERBOARD_LEVEL_50_ID";
			break;
			
			case 55:
			board_key = "LEADERBOARD_LEVEL_55_ID";
			break;
			
			case 60:
			board_key = "LEADERBOARD_LEVEL_60_ID";
			break;
			
			case 65:
			board_key = "LEADERBOARD_LEVEL_65_ID";
			break;
			
			case 70:
			board_key = "LEADERBOARD_LEVEL_70_ID";
			break;
			
			case 75:
			board_key = "LEADERBOARD_LEVEL_75_ID";
			break;
			
			case 80:
			board_key = "LEADERBOARD_LEVEL_80_ID";
			break;
			
			case 85:
			board_key = "LEADERBOARD_LEVEL_85_ID";
			break;
			
			case 90:
			board_key = "LEADERBOARD_LEVEL_90_ID";
			break;
			
			case 95:
			board_key = "LEADERBOARD_LEVEL_95_ID";
			break;
			
			case 100:
			board_key = "LEADERBOARD_LEVEL_100_ID";
			break;
		}
		


	 Social.ReportScore (levelScore,
                       board_key,               
		               (bool success) => {	
		  });
		PlayGamesPlatform.Instance.ShowLeaderboardUI (board_key);
	}
}
