/*
 * Signs the local user into the platform's social service. On success it flags the account as
 * logged in and submits the saved highscore to one leaderboard. Init starts authentication,
 * ProcessAuthentication receives the result, and PostScore does nothing until LoggedIn is set.
 */
using UnityEngine;


public class GameCenterManager
{
	//*********** CONSTANT(S) ************
	//************************************
	//*********** INSTANCE(S) ************
	//************************************
	//*********** VARIABLE(S) ************
	//—————————— PUBLIC ——————————
	
	public const string LEADERBOARD = "GAMECENTER_LEADERBOARD_ID";
	
	//—————————— PRIVATE ——————————

	private static GameCenterManager s_Instance;		// Singleton instance
	public bool LoggedIn;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static GameCenterManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new GameCenterManager ();
			}
			return s_Instance;
		}
	}
	
	public void Init ()
	{
		Social.localUser.Authenticate (ProcessAuthentication);
	}
	
	void ProcessAuthentication (bool success)
	{
		if (success)
		{
			Debug.Log ("Authenticated");
			Account.Instance.SetLoggedIn (1);
			LoggedIn = true;
			PostScore ();
		}
		else
		{
			Debug.Log ("Failed to authenticate");
		}
	}
	
		public void PostScore ()
		{
			if (LoggedIn == false)
			{
				return;
			}

			// A highscore of 999 or more is reported only if stage 8 still has a life or bomb and
			// at least 2000 shots are recorded. Lower scores are sent without these checks.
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
	
	public void ShowLb ()
	{
		Social.ShowLeaderboardUI ();
	}
}
