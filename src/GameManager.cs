using UnityEngine;

/// <summary>
/// Scene entry point; sets up every manager once and dispatches per-frame updates by game state.
/// </summary>
public class GameManager : MonoBehaviour 
{
	//*********** CONSTANT(S) ************
	//************************************

	//Load one time
	/// <summary>
	/// Only saved between scene levels
	/// </summary>
	public enum GameState
	{
		Menu,
		Checkpoints,
		MainGame,
		GlobalPause,
		Balls
	}

	/// <summary>
	/// Static, so the value outlives scene loads; a GlobalPause set during startup framing is kept.
	/// </summary>
	public static GameState CurrentGameState;

	#region Done checks
	
	//*********** VARIABLE(S) ************

	//UI load once checks.
	public static bool HudDone = false;
	public static bool ShopDone = false;
	public static bool MenuDone = false;
	public static bool CameraDone = false;
	public static bool StageDone = false;
	public static bool TigerDone = false;
	public static bool LevelsLoaded = false;
	public static bool BallsDone = false;
	#endregion
	#region Button origins
	
	public static ButtonPositions ButtonPosition;

	#endregion
	void Start () 
	{
		//Make menu
		Application.targetFrameRate = 60;
        // Created before the managers, because CameraManager.CheckRatio reads button positions
        // from it.
        ButtonPosition = new ButtonPositions();

        //Audio
        AudioManager.Instance.Init();

        Account.Instance.Init();
        // Before MenuManager hides the rank screen, since Find skips hidden objects.
        GooglePlayManager.Instance.Init();
		TransitionManager.Instance.Init ();
		StageManager.Instance.Init ();
		TigerManager.Instance.Init ();
		MenuManager.Instance.Init ();
        TutorialManager.Instance.Init();
		ShopManager.Instance.Init();
        // Initialised after menu, shop and stage managers, since framing repositions the menu and
        // can turn it off.
        CameraManager.Instance.Init ();
        BallManager.Instance.FindBallMenu();
        AdsManager.Instance.Init();
        // The rank screen shows the saved best and position from the start.
        Account.Instance.AddHighScoreToLeaderboard();
	
		//Assign state to Menu at start
		if (CurrentGameState != GameState.GlobalPause)
		{
        	CurrentGameState = GameState.Menu;
		}
	}

	void Update ()
	{
		// The camera and transition managers run in every state, including GlobalPause, so fades
		// and portrait checks keep going.
		CameraManager.Instance.Update ();
		TransitionManager.Instance.Update ();
		
		switch (CurrentGameState)
		{
		//Game
		case GameState.MainGame:
			if (Input.GetKeyDown (KeyCode.Escape))
			{
                // Escape is ignored while a transition runs or the checkpoint shows (the level not
                // landed yet), so a pause never starts in the middle of one.
                if (TransitionManager.Instance.CurrentState == TransitionManager.State.Idle && TransitionManager.Instance.LevelLanded)
                {
                    AudioManager.Instance.PlayClick();
                    TigerManager.Instance.PauseGame();
                    CameraManager.Instance.SetState(CameraManager.State.GoToMenu);
                }
			}
            AudioManager.Instance.Update();
			TutorialManager.Instance.Update();
			HUDManager.Instance.Update ();
			LerpButtonManager.Instance.Update();
			break;
		//UI menu
		case GameState.Menu:
			TutorialManager.Instance.Update();
			MenuManager.Instance.Update ();
			LerpButtonManager.Instance.Update();
			ShopManager.Instance.Update();
			break;
		//Checkpoint menu
		case GameState.Checkpoints:
			StageManager.Instance.Update ();
			MenuManager.Instance.Update ();
			break;
        case GameState.GlobalPause:
			break;
        case GameState.Balls:
            BallManager.Instance.Update();
            MenuManager.Instance.Update();
            break;
		}
	}

	void OnApplicationQuit ()
	{

	}

	void OnApplicationPause ()
	{

	}
}
