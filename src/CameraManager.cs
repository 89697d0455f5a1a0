/*
 * Drives the main camera through one state machine, which GameManager ticks once per frame through
 * Update. It re-frames the scene whenever the screen's aspect ratio changes, raises and lowers the
 * camera to follow the ball during play, and runs fade transitions between the menu, checkpoints,
 * shop and game. Init must run once before Update, because it builds the ratio table, finds the
 * fade sprite and loading bar, and frames the menu view. CheckRatio computes the menu pose, the
 * game start pose and the rise target, and every other method lerps between these. All fade states
 * and the loading bar share m_LerpToMenuTimer, and SetState zeroes it so that each new transition
 * starts from the beginning.
 */
using UnityEngine;


public class CameraManager
{
	//*********** CONSTANT(S) ************
	//************************************
	
	/// <summary>
	/// States the class can be in.
	/// </summary>
	public enum State
	{
		/// <summary>
		/// Idle leaves the camera where it is, but during MainGame Update can still move to MoveUp
		/// or MoveDown based on the ball's height.
		/// </summary>
		Idle,
		GoToMenu,
		GoToGame,
		MoveUp,
		MoveDown,
		GoToCheckpoints,
		GoToShop,
		ShowLoading
	}

	//*********** INSTANCE(S) ************
	//************************************
	//*********** VARIABLE(S) ************
	//—————————— PRIVATE ——————————

	private static CameraManager s_Instance;		// Singleton instance

	//Lerp
	private float m_LerpUpTimer;
	/// <summary>
	/// Progress values run from 0 to 2 for MoveUp, 0 to 1 for MoveDown and 0 to 2 for the fades,
	/// which swap the view at 1. Mathf.Min clamps them to exactly 1 or 2, which is what lets the ==
	/// checks below fire.
	/// </summary>
	private float m_LerpDownTimer;
	private float m_LerpToMenuTimer;
	/// <summary>
	/// The start rotation is the pitch chosen by CheckRatio, and the target rotation is zero, so
	/// MoveUp levels the camera out and MoveDown tilts it back.
	/// </summary>
	private Vector3 m_CameraStartRotation;
	private Vector3 m_CameraTargetRotation;
	private Vector3 m_CameraStartPosition;
	private Vector3 m_CameraTargetPosition;
	private Vector3 m_CameraMenuPosition;
	/// <summary>
	/// Holds the last pose MoveUp reached, so MoveDown returns from wherever the rise stopped
	/// instead of from a fixed point.
	/// </summary>
	private Vector3 m_SavedPosition;
	private Vector3 m_SavedRotation;
	
	//State
	private State m_CurrentState;
	/// <summary>
	/// The initializer reads Camera.main, so the first access to Instance needs a main camera in
	/// the scene. The quaternion is then reused for every rotation assignment.
	/// </summary>
	private Quaternion m_Rotation = Camera.main.transform.rotation;
	private float m_Fov;
	
	//Menu screen
	public Material CameraTexture;
	private GameObject m_LoadingBar;
	
	//Blink
	private float m_BlinkSpeed;

	//Aspect ratio
	private int m_CurrentWidth;
	private int m_CurrentHeight;
	/// <summary>
	/// The ratio table, sorted by ascending MinRatio, which CheckRatio interpolates.
	/// </summary>
	private CameraStruct[] m_Camera;
	
	/// <summary>
	/// Rewritten by every CheckRatio call. RatioIndex is the lower table entry that was matched,
	/// and RatioPercent is the weight used to blend toward the upper one.
	/// </summary>
	public static float AspectRatio;
	public static float RatioPercent;
	public static int RatioIndex;
	
	public struct CameraStruct
	{
		public float MinRatio;
		public Vector3 View;
	}
	
	//Gameplay
	private float m_UpperPoint;
    /// <summary>
    /// Set on the first MoveUp frame and cleared when MoveDown finishes or SetState is called.
    /// </summary>
    public static bool IsMoving;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static CameraManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new CameraManager ();
			}
			return s_Instance;
		}
	}
	
	public void Init ()
	{
		// SetupCameras must come first because CheckRatio reads the table. The loading bar has to
		// be looked up while it is still active, since GameObject.Find skips inactive objects.
		SetupCameras();
		//Setup
		m_BlinkSpeed = 5.5f;
		
		//Texture
		CameraTexture = GameObject.Find("CameraSprite").GetComponent<Renderer>().material;
		m_LoadingBar = GameObject.Find("Rotator");
		m_LoadingBar.SetActive(false);
		
		//Projections
		m_CameraTargetRotation = new Vector3(0, 0, 0);
		
		//Check aspect ratio
		m_CurrentWidth = Camera.main.pixelWidth;
		m_CurrentHeight = Camera.main.pixelHeight;
		// CheckRatio reads GameManager.ButtonPosition, which GameManager.Start creates before it
		// calls this Init.
		CheckRatio();

		//Position
		Camera.main.transform.position = m_CameraMenuPosition;
		
		//Set flags
		GameManager.CameraDone = true;
		
		Splash.Hide();
	}



    /// <summary>
    /// In each View, x is the field of view, y is the camera height and z is the pitch in degrees,
    /// as CheckRatio reads them. The loop in CheckRatio relies on MinRatio rising from entry to
    /// entry.
    /// </summary>
    void SetupCameras()
    {
        m_Camera = new CameraStruct[7];

        m_Camera[0].MinRatio = 1f;
        m_Camera[1].MinRatio = 1.25f;
        m_Camera[2].MinRatio = 1.43f;
        m_Camera[3].MinRatio = 1.6f;
        m_Camera[4].MinRatio = 1.666f;
        m_Camera[5].MinRatio = 1.77777f;
        m_Camera[6].MinRatio = 2f;

        m_Camera[0].View = new Vector3(28f, 6.5f, 5f);
        m_Camera[1].View = new Vector3(22f, 4.5f, 5f);
        m_Camera[2].View = new Vector3(20f, 7f, 10f);
        m_Camera[3].View = new Vector3(18f, 6.5f, 10f);
        m_Camera[4].View = new Vector3(17.5f, 6.2f, 10f);
        m_Camera[5].View = new Vector3(16.5f, 6f, 10f);
        m_Camera[6].View = new Vector3(17f, 6f, 10f);
    }
	
	void CheckRatio ()
	{
		m_CurrentWidth = Camera.main.pixelWidth;
		m_CurrentHeight = Camera.main.pixelHeight;
		
		// A portrait screen (ratio below 1) pauses any running game, enters GlobalPause and parks
		// the camera at a fixed pose. It returns early, so the field of view and rotation stay as
		// they were.
		AspectRatio = (float)m_CurrentWidth/m_CurrentHeight;
		if (AspectRatio < 1f)
		{
			//Pause gameplay
			if (GameManager.CurrentGameState == GameManager.GameState.MainGame)
			{
				TigerManager.Instance.PauseGame();
			}
			GameManager.CurrentGameState = GameManager.GameState.GlobalPause;
			//Change camera position
			m_CameraMenuPosition = new Vector3(-21f, 6.5f, -41f);
			Camera.main.transform.position = m_CameraMenuPosition;
			if (GameManager.MenuDone)
			{
				MenuManager.Instance.ActivateMenu (false);
			}
			
			return;
		}
		else
		{
			// When the screen turns back to landscape after GlobalPause, the game state becomes
			// Menu and the menu is shown again before the view is re-framed.
			if (GameManager.CurrentGameState == GameManager.GameState.GlobalPause)
			{
				GameManager.CurrentGameState = GameManager.GameState.Menu;
				MenuManager.Instance.ActivateMenu (true);
			}
		}
		
		// Stops one short of the end because each pass compares entry n with n+1. The last entry's
		// MinRatio is a lower bound: a wider screen is framed as that entry.
		float ratio = Mathf.Min (AspectRatio, m_Camera[m_Camera.Length-1].MinRatio);
		for (int n=0; n<m_Camera.Length-1; n++)
		{
			if (ratio >= m_Camera[n].MinRatio && ratio <= m_Camera[n+1].MinRatio)
			{
				RatioIndex = n;
				// Example with a 3:2 screen: the ratio is 1.5, which matches n=2 (1.43 to 1.6).
				// percentA is 0.07/1.465, about 0.048, and percentB is 0.1/1.55, about 0.065.
				float percentA = Mathf.Abs (ratio - m_Camera[n].MinRatio) / ((ratio + m_Camera[n].MinRatio)/2);
				float percentB = Mathf.Abs (ratio - m_Camera[n+1].MinRatio) / ((ratio + m_Camera[n+1].MinRatio)/2);
				
				// Whichever bound is relatively closer decides the weight. In the 1.5 case
				// percentA is smaller, so the else branch lerps by 0.048, giving a field of view
				// near 19.9, a height near 6.98 and a pitch of 10. A 2.1 screen is clamped to 2
				// and matches n=5 with percentB=0, so the weight is 1 and it gets View[6] exactly.
				if (percentB < percentA)
				{
					var newView = Vector3.Lerp (m_Camera[n].View, m_Camera[n+1].View, (1f-percentB));
					RatioPercent = 1f-percentB;
					//Height
					m_CameraMenuPosition = new Vector3(-21f, newView.y, -41f);
					//FOV
					m_Fov = newView.x;
					//Rotation
					m_CameraStartRotation = new Vector3(newView.z, 0, 0);
				}
				else 
				{
					var newView = Vector3.Lerp (m_Camera[n].View, m_Camera[n+1].View, percentA);
					RatioPercent = percentA;
					//Height
					m_CameraMenuPosition = new Vector3(-21f, newView.y, -41f);
					//FOV
					m_Fov = newView.x;
					//Rotation
					m_CameraStartRotation = new Vector3(newView.z, 0, 0);
				}
				break;
			}
		}
		
		//Set main
		m_CameraStartPosition = new Vector3 (0.5f, m_CameraMenuPosition.y, m_CameraMenuPosition.z);
		// The game start pose shares the menu's height and depth but sits at x 0.5 instead of -21.
		// The rise target keeps that x and height and moves to z -78.
		Camera.main.fieldOfView = m_Fov;
		m_Rotation.eulerAngles = m_CameraStartRotation;
		Camera.main.transform.rotation = m_Rotation;
		//Gameplay
		m_CameraTargetPosition = new Vector3 (m_CameraStartPosition.x, m_CameraStartPosition.y, -78f);

        // Once the ball climbs above the HUD's main button by more than 0.5, Update starts the
        // camera rise.
        m_UpperPoint = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y + 0.5f;
		
		// A running game stays at the gameplay pose, and every other state snaps to the menu pose.
		if (GameManager.CurrentGameState == GameManager.GameState.MainGame)
		{
			Camera.main.transform.position = m_CameraStartPosition;
		}
		else
		{
			Camera.main.transform.position = m_CameraMenuPosition;
		}
		
		// Menu and HUD positions are only recomputed after those managers have finished their own
		// Init.
		if (GameManager.MenuDone)
		{
			MenuManager.Instance.SetMenuPositions ();
		}
		if (GameManager.HudDone)
		{
			HUDManager.Instance.SetHudPositions ();
		}
	}
	
	public void Update ()
	{ 
		// Re-frames when the screen's size changes, so turning the device keeps being checked.
		if (Camera.main.pixelWidth != m_CurrentWidth || Camera.main.pixelHeight != m_CurrentHeight)
		{
			CheckRatio ();
		}
		
		//Check for upper point
		if (GameManager.CurrentGameState == GameManager.GameState.MainGame)
		{
			if (TigerManager.Instance.Ball != null)
			{
				// While the ball stays above the line and the game isn't paused, this sets MoveUp
				// again every frame. That also cuts off a MoveDown that is still in progress.
				if (TigerManager.Instance.Ball.transform.position.y > m_UpperPoint && TigerManager.Instance.Paused == false)
				{
					//Move up
					m_CurrentState = State.MoveUp;
				}
				
				// Only a rise that is in progress switches to MoveDown, so a ball below the line
				// never starts a descent from Idle.
				if (TigerManager.Instance.Ball.transform.position.y <= m_UpperPoint && m_CurrentState == State.MoveUp)
				{
					//Move down
					m_CurrentState = State.MoveDown;
				}
			}
		}
		
		//Check state
		switch (m_CurrentState)
		{
		case State.Idle:
			break;
		case State.GoToMenu:
			GoToMenu ();
			break;
		case State.GoToGame:
			GoToGame ();
			break;
		case State.MoveUp:
			MoveUp ();
			break;
		case State.MoveDown:
			MoveDown ();
			break;
		case State.GoToCheckpoints:
			GoToCheckpoints ();
			break;
		case State.GoToShop:
			GoToShop ();
			break;
		case State.ShowLoading:
			ShowLoadingBar ();
			break;
		}
	}
	
	/// <summary>
	/// Runs in two phases on one timer. From 0 to 1 it moves from the start pose to z -78 while
	/// levelling the pitch. From 1 to 2 it climbs a further 10 units and backs off to z -88.
	/// </summary>
	void MoveUp ()
	{
		if (m_LerpUpTimer == 0f)
		{
			IsMoving = true;
			m_LerpDownTimer = 0f;
		}
		
		if (m_LerpUpTimer < 1f)
		{
			// Speed follows the ball's vertical velocity, capped at 3.5 per second. For example, a
			// velocity of 20 gives 2.4 per second, so phase one takes about 0.42 s. A velocity of
			// zero holds the camera where it is.
			m_LerpUpTimer = Mathf.Min (1f, m_LerpUpTimer + Time.deltaTime * Mathf.Min (3.5f, RubberScript.VelocityY*0.12f));
			//Rotation
			m_Rotation.eulerAngles = Vector3.Lerp (m_CameraStartRotation, m_CameraTargetRotation, m_LerpUpTimer);
			//Position
			Camera.main.transform.position = Vector3.Lerp (m_CameraStartPosition, m_CameraTargetPosition, m_LerpUpTimer);
			Camera.main.transform.rotation = m_Rotation;
			//Save position and rotation
			m_SavedPosition = Camera.main.transform.position;
			m_SavedRotation = m_Rotation.eulerAngles;
		}
		
		// Bumping the timer just past 1 moves it into the second phase on the next check, so phase
		// one never runs again while the timer is above 1.
		if (m_LerpUpTimer == 1f)
		{
			m_LerpUpTimer = 1.01f;
		}
		
		if (m_LerpUpTimer > 1f )
		{
			// The timer minus 1 is the progress through phase two, and it stops at exactly 2,
			// where the camera holds at the top pose.
			m_LerpUpTimer = Mathf.Min (2f, m_LerpUpTimer + Time.deltaTime * Mathf.Min (3.5f, RubberScript.VelocityY*0.12f));
			//Position	
			Camera.main.transform.position = Vector3.Lerp (m_CameraTargetPosition, new Vector3(m_CameraTargetPosition.x, m_CameraStartPosition.y + 10f, -88f), m_LerpUpTimer-1);
			//Save position and rotation
			m_SavedPosition = Camera.main.transform.position;
		}
	}
	
	/// <summary>
	/// Lerps from the saved pose back to the start pose and start pitch. Zeroing the up timer on
	/// the first frame means the next rise begins again at phase one.
	/// </summary>
	void MoveDown ()
	{
		if (m_LerpDownTimer == 0f)
		{
			m_LerpUpTimer = 0f;
		}
		
		if (m_LerpDownTimer < 1f)
		{
			// The return speeds up with the ball's height but never drops below 2 per second, so
			// it finishes in at most half a second of frames.
			m_LerpDownTimer = Mathf.Min (1f, m_LerpDownTimer + Time.deltaTime * Mathf.Max (2f, TigerManager.Instance.Ball.transform.position.y));
			//Rotation
			m_Rotation.eulerAngles = Vector3.Lerp (m_SavedRotation, m_CameraStartRotation, m_LerpDownTimer);
			//Position
			Camera.main.transform.position = Vector3.Lerp (m_SavedPosition, m_CameraStartPosition, m_LerpDownTimer);
			Camera.main.transform.rotation = m_Rotation;
		}
		
		// On arrival the state goes back to Idle and both timers are cleared.
		if (m_LerpDownTimer == 1f)
		{
			IsMoving = false;
			m_LerpDownTimer = 0f;
			m_LerpUpTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}
	
	/// <summary>
	/// Only the shared fade timer is cleared here. The rise and fall timers keep their values until
	/// a fade or MoveDown finishes.
	/// </summary>
	public void SetState (State setState)
	{
		IsMoving = false;
		m_LerpToMenuTimer = 0f;
		m_CurrentState = setState;
	}
	
	/// <summary>
	/// Snaps to the menu pose without any fade and leaves the fade timer untouched.
	/// </summary>
	public void QuickSwitch ()
	{
		Camera.main.transform.position = m_CameraMenuPosition;
		m_Rotation.eulerAngles = m_CameraStartRotation;
		Camera.main.transform.rotation = m_Rotation;
		m_CurrentState = State.Idle;
	}
	
	/// <summary>
	/// Fades the sprite to black, swaps the view while the screen is covered, then fades back out.
	/// At a blink speed of 5.5 per second each half takes about 0.18 s.
	/// </summary>
	void GoToMenu ()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (new Color(0, 0, 0, 0), Color.black, m_LerpToMenuTimer);
		}
		
		if (m_LerpToMenuTimer == 1f)
		{
			//Texture and activate
			MenuManager.Instance.ActivateMenu (true);
			//Position
			Camera.main.transform.position = m_CameraMenuPosition;
			//Rotation
			m_Rotation.eulerAngles = m_CameraStartRotation;
			Camera.main.transform.rotation = m_Rotation;
			// Jumping to 1.1 both leaves the == 1 branch and starts the fade-out already a tenth
			// of the way in.
			m_LerpToMenuTimer = 1.1f;
		}
		
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (Color.black, new Color(0, 0, 0, 0), m_LerpToMenuTimer-1);
		}
		
		// The game state switches to Menu only once the fade has fully cleared.
		if (m_LerpToMenuTimer == 2f)
		{
			GameManager.CurrentGameState = GameManager.GameState.Menu;
			m_LerpToMenuTimer = 0f;
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}
	
	/// <summary>
	/// Follows the same fade pattern as GoToMenu, but shows the checkpoints at the midpoint and
	/// leaves the game state unchanged.
	/// </summary>
	void GoToCheckpoints ()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (new Color(0, 0, 0, 0), Color.black, m_LerpToMenuTimer);
		}
		
		if (m_LerpToMenuTimer == 1f)
		{
			//Texture and activate
			StageManager.Instance.ActivateCheckpoints (true);
			//Position
			Camera.main.transform.position = m_CameraMenuPosition;
			//Rotation
			m_Rotation.eulerAngles = m_CameraStartRotation;
			Camera.main.transform.rotation = m_Rotation;
			m_LerpToMenuTimer = 1.1f;
		}
		
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (Color.black, new Color(0, 0, 0, 0), m_LerpToMenuTimer-1);
		}
		
		if (m_LerpToMenuTimer == 2f)
		{
			m_LerpToMenuTimer = 0f;
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}
	
	/// <summary>
	/// Unlike GoToMenu, the game state becomes Menu at the midpoint, so menu updates already run
	/// during the fade-out.
	/// </summary>
	void GoToShop ()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (new Color(0, 0, 0, 0), Color.black, m_LerpToMenuTimer);
		}
		
		if (m_LerpToMenuTimer == 1f)
		{
			//Texture and activate
			ShopManager.Instance.ActivateShop (true);
			//Position
			Camera.main.transform.position = m_CameraMenuPosition;
			//Rotation
			m_Rotation.eulerAngles = m_CameraStartRotation;
			Camera.main.transform.rotation = m_Rotation;
			m_LerpToMenuTimer = 1.1f;

			GameManager.CurrentGameState = GameManager.GameState.Menu;
		}
		
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (Color.black, new Color(0, 0, 0, 0), m_LerpToMenuTimer-1);
		}
		
		if (m_LerpToMenuTimer == 2f)
		{
			m_LerpToMenuTimer = 0f;
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}
	
	/// <summary>
	/// Shows the loading bar for 2 seconds (the timer rises by 0.5 per second) with no fade, then
	/// hides it.
	/// </summary>
	void ShowLoadingBar ()
	{
		if (m_LerpToMenuTimer == 0)
		{
			m_LoadingBar.SetActive(true);
		}
		
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (1f, m_LerpToMenuTimer + Time.deltaTime * 0.5f);
		}
		
		if (m_LerpToMenuTimer == 1f)
		{
			m_LoadingBar.SetActive(false);
			m_CurrentState = State.Idle;
			m_LerpToMenuTimer = 0f;
		}
	}
	
	void GoToGame ()
	{
		// The loading bar appears only on the first frame, and only while the levels are still
		// unloaded.
		if (m_LerpToMenuTimer == 0 && GameManager.LevelsLoaded == false)
		{
			m_LoadingBar.SetActive(true);
		}
		
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (new Color(0, 0, 0, 0), Color.black, m_LerpToMenuTimer);
		}
		
		// At full black all menus are hidden, the camera goes to the game start pose, and the
		// tiger, HUD and levels are initialised if their flags say this hasn't happened yet.
		if (m_LerpToMenuTimer == 1f)
		{
			//Disable menu and Load tiger
			MenuManager.Instance.ActivateMenu (false);
			StageManager.Instance.ActivateCheckpoints (false);
			ShopManager.Instance.ActivateShop (false);
			CameraTexture.color = Color.black;
			//Position
			Camera.main.transform.position = m_CameraStartPosition;
			
			//Load Tiger
			if (GameManager.TigerDone == false)
			{
				TigerManager.Instance.Init ();
			}
			//Load Hud
			if (GameManager.HudDone == false)
			{
				HUDManager.Instance.Init ();
			}
			//Load levels
			if (GameManager.LevelsLoaded == false)
			{
				TransitionManager.Instance.LoadLevels ();
			}
			
			m_LerpToMenuTimer = 1.1f;
			
			//Start ball
			if (TigerManager.Instance.Paused == false)
			{
				// A game that isn't paused restarts its ball here, while a paused one waits until
				// the fade has cleared.
				TigerManager.Instance.StartAgain ();
			}
			m_LoadingBar.SetActive (false);
		}
		
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min (2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp (Color.black, new Color(0, 0, 0, 0), m_LerpToMenuTimer-1);
		}
		
		if (m_LerpToMenuTimer == 2f)
		{
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_LerpToMenuTimer = 0f;
			m_CurrentState = State.Idle;
			// A game paused through the Escape path resumes only after the fade-out ends.
			if (TigerManager.Instance.Paused == true)
			{
				TigerManager.Instance.ResumeGame ();
			}
		}
	}
}
