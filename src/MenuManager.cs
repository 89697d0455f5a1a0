using UnityEngine;
using Soomla.Store.Example;

public class MenuManager
{
    private static MenuManager s_Instance;

    private int m_PreviousCheckpoint = -1;
    private float m_LerpTimer;
    private float m_BlinkSpeed;
    private Quaternion m_Quaternion;

    private GameObject m_Shuffle;
    private GameObject m_ExtraShuffle;
    private GameObject m_Credits;
    private GameObject m_Options;

    private GameObject m_MusicOn;
    private GameObject m_MusicOff;
    private GameObject m_SfxOn;
    private GameObject m_SfxOff;
    private GameObject m_MenuBalls;
    private GameObject m_ReviewButton;
    private GameObject m_SfxCredits;

    private GameObject m_ArrowNext;
    private GameObject m_ArrowPrevious;
    private GameObject m_Sign;
    private GameObject m_SignClone;
    private GameObject m_SkipTrack;

    private GameObject m_TopScores;

    private GameObject m_OptionsButton;
    private GameObject m_BackButton;
    private GameObject m_FreeStars;

    private GameObject m_Stats;

    private GameObject m_Menu;
    private GameObject m_MainSign;
    private GameObject m_ShuffleButtons;
    private GameObject m_OptionsMain;
    private GameObject m_MainHeadline;
    private GameObject m_ModesButton;
    private GameObject m_ShopButton;
    private GameObject m_Main;
    private GameObject m_SubMenu;
    private GameObject m_PlayButton;
    private GameObject m_RestartButton;
    public ParticleSystem HighscoreParticles;

    public MenuAction CurrentAction = MenuAction.Idle;
    private Vector3 m_PlayPosition1;
    private Vector3 m_PlayPosition2;
    private Vector3 m_SignPos;
    private Vector3 m_PrevPos;
    private Vector3 m_NextPos;

    private tk2dTextMesh m_Position;
    private tk2dTextMesh m_LeaderboardBest;
    private tk2dTextMesh m_StatsText;
    private tk2dTextMesh m_TimeText;
    private tk2dTextMesh m_Headline;
    private tk2dTextMesh m_NewBest;
    private tk2dTextMesh m_NumStars;
    private tk2dTextMesh m_NumThunders;

    public int SelectedCheckpoint;
    public int CheckpointPosition;
    public Material[] StarsMaterials;
    public bool Shuffled;
    public bool ExtraShuffled;
    private ParticleSystem[] m_ExtraParticles;
    private float m_SwitchSpeed;
    private bool m_ResumeVisible;
    private bool m_ClickedShuffle;
    public int CheckpointsAvailable = 0;
    private Renderer m_Shufflesymbol;
    private tk2dTextMesh m_ShuffleText;
    private tk2dTextMesh m_DudePosition;
    private Renderer[] m_Extrajelly;
    private tk2dTextMesh m_ExtraText;
    public tk2dTextMesh UnlockText;
    public tk2dTextMesh ProPrice;
    public tk2dTextMesh StageLives;
    public tk2dTextMesh StageBombs;
    
    private GameObject m_MenuLb;

    public OpenMenu CurrentMenu;
    public LockType Lock;
    private bool m_ScaleProButton;
    
    public bool StageMapSeen;
    private bool m_StageArrowSeen;
    private bool m_ModeSwitched;
    private bool m_StatsSeen;
    private bool m_ShuffleSeen;
    private bool m_ExtraSeen;
    private bool m_BallsSeen;

    private GameObject m_UnlockButton;
    private GameObject m_LevelsUnlockedText;
    private GameObject m_GooglePlayIcon;
    private GameObject m_GameCenterIcon;

    public GameObject GetProButton;
    public GameObject RestoreButton;
    public GameObject LeaderboardIcon;
    public GameObject MainBall;
    private bool m_ReviewVisible;

    #region Menu Text effect
    private string m_ModeText;
    private int m_TextLength;
    private int m_Count;
    private int m_PrevCount;
    #endregion

    public struct Level
    {
        public tk2dTextMesh Score;
        public Renderer[] Stars;
    }

    public enum LockType
    {
        ProVersion,
        WpLateLock,
        Locked
    }

    public enum MenuAction
    {
        Idle,
        GoToShop,
        ReturnFromShop,
        GoToStats,
        ReturnFromStats,
        GoToCheckpoints,
        ReturnFromCheckpoints,
        GoToLevelSelect,
        ReturnFromLevelSelect,
        SwitchCheckpoint,
        BringMenu,
        ModeSwitch,
        GoToRank,
        ReturnFromRank,
        BringProBanner,
        GoToBalls,
        ReturnFromBalls
    };

    public enum OpenMenu
    {
        Main,
        Shop,
        CoinShop,
        Stats,
        Credits,
        Sfx,
        Checkpoints,
        Options,
        Rank,
        Balls, 
        BallFactory
    };

    public static MenuManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MenuManager();
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        m_Menu = GameObject.Find("/CONSTANTS/MENU");
        m_Main = GameObject.Find("/CONSTANTS/MENU/MAIN");
        m_PlayButton = GameObject.Find("/CONSTANTS/MENU/MAIN/PLAY");
        m_RestartButton = GameObject.Find("/CONSTANTS/MENU/MAIN/RESTART");
        
        m_ShuffleButtons = GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/");
        m_Shuffle = GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/SHUFFLE");
        m_ExtraShuffle = GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/EXTRA_SHUFFLE");

        m_UnlockButton = GameObject.Find("/CONSTANTS/MENU/MAIN/UNLOCK");
        GetProButton = GameObject.Find("/CONSTANTS/MENU/MAIN/ProBanner");
        RestoreButton = GameObject.Find("/CONSTANTS/MENU/MAIN/RESTORE");
        ProPrice = GameObject.Find("/CONSTANTS/MENU/MAIN/ProBanner/Price").GetComponent<tk2dTextMesh>();
        UnlockText = GameObject.Find("/CONSTANTS/MENU/MAIN/UNLOCK/Text").GetComponent<tk2dTextMesh>();
		
        m_MainHeadline = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE");
        m_Headline = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE").GetComponent<tk2dTextMesh>();
        m_NewBest = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/NEW_BEST").GetComponent<tk2dTextMesh>();
        m_FreeStars = GameObject.Find("/CONSTANTS/MENU/MAIN/FREE_STARS");

        m_MainSign = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN");
        m_ArrowNext = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/ARROW_NEXT");
        m_ArrowPrevious = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/ARROW_PREVIOUS");
        m_Sign = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/SIGN");
        m_MenuLb = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/InGameLB");
        StageLives = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/InGameLB/InGameLives").GetComponent<tk2dTextMesh>();
        StageBombs = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/InGameLB/InGameBombs").GetComponent<tk2dTextMesh>();
        m_MenuLb.SetActive(false);
        m_MenuLb.transform.localScale = Vector3.zero;
        

        m_OptionsMain = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS");
        m_Options = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS");
        m_OptionsButton = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OptionsButton");
        m_MusicOn = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOn");
        m_MusicOff = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOff");
        m_SfxOn = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOn");
        m_SfxOff = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOff");
        m_SkipTrack =  GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/SkipTrack");
        LeaderboardIcon = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/LeaderboardIcon");
        m_DudePosition = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/LeaderboardIcon/Position").GetComponent<tk2dTextMesh>();

        m_ModesButton = GameObject.Find("/CONSTANTS/MENU/MAIN_MODES");
        m_LevelsUnlockedText = GameObject.Find("/CONSTANTS/MENU/MAIN_MODES/NewLevels");
        m_LevelsUnlockedText.SetActive(false);

        //*STATS* FREE THROWS MODE
        m_NumStars = GameObject.Find("/CONSTANTS/MENU/MAIN/FREE_STARS/NumStars").GetComponent<tk2dTextMesh>();
        m_NumThunders = GameObject.Find("/CONSTANTS/MENU/MAIN/FREE_STARS/NumThunders").GetComponent<tk2dTextMesh>();

        m_ShopButton = GameObject.Find("/CONSTANTS/MENU/MAIN_SHOP");

        //****SUBMENU
        m_SubMenu = GameObject.Find("/CONSTANTS/SUBMENU");
        m_Stats = GameObject.Find("/CONSTANTS/SUBMENU/STATS");
        m_StatsText = GameObject.Find("/CONSTANTS/SUBMENU/STATS/StatsText").GetComponent<tk2dTextMesh>();
        m_TimeText = GameObject.Find("/CONSTANTS/SUBMENU/STATS/Clock/Time").GetComponent<tk2dTextMesh>();
        m_Credits = GameObject.Find("/CONSTANTS/SUBMENU/CREDITS");
        m_SfxCredits = GameObject.Find("/CONSTANTS/SUBMENU/SFX_CREDITS");
        m_TopScores = GameObject.Find("/CONSTANTS/SUBMENU/TOP100");
        m_Position = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/YourPosition").GetComponent<tk2dTextMesh>();
        m_LeaderboardBest = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/YourBest").GetComponent<tk2dTextMesh>();
        m_GooglePlayIcon = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/PlayIcon");
        m_GameCenterIcon = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/GameCenterIcon");
        
        m_MenuBalls = GameObject.Find("/CONSTANTS/MENU/MenuBalls");
        MainBall = Object.Instantiate(Resources.Load("Prefabs/MenuBalls/" + TigerManager.Instance.BallName)) as GameObject;
        if (MainBall != null)
        {
            MainBall.transform.parent = m_MenuBalls.transform;
        }

        m_BackButton = GameObject.Find("/CONSTANTS/OTHER/BACKBUTTON");
        HighscoreParticles = GameObject.Find("/CONSTANTS/PARTICLES/HighscoreParticles").GetComponent<ParticleSystem>();   

        m_SwitchSpeed = 3.5f;
        m_BlinkSpeed = 7.0f;

        m_ReviewButton = GameObject.Find("/CONSTANTS/MENU/REVIEW_BUTTON");

        if (Account.Instance.HasReviewed() == 1 || Account.Instance.Highscore < 15 || Account.Instance.PermanentLives() == 20)
        {
            m_ReviewButton.SetActive(false);
            m_ReviewVisible = false;
        }
        else
        {
            m_ReviewVisible = true;
        }

        m_GameCenterIcon.SetActive(false);
        RestoreButton.SetActive(false);

        m_TopScores.SetActive(false);
        m_Stats.SetActive(false);
        m_Credits.SetActive(false);
        m_SfxCredits.SetActive(false);
        m_SkipTrack.SetActive(false);
        m_BackButton.SetActive(false);

        CloseOptions(true);

        m_NewBest.text = string.Empty;
        m_UnlockButton.transform.localScale = Vector3.zero;

        GetProButton.transform.localScale = Vector3.zero;
        RestoreButton.transform.localScale = Vector3.zero;

        m_RestartButton.transform.localScale = Vector3.zero;

        m_FreeStars.SetActive(false);

        StarsMaterials = new Material[3];
        StarsMaterials[0] = Resources.Load("Materials/StarEmpty") as Material;
        StarsMaterials[1] = Resources.Load("Materials/StarHalf") as Material;
        StarsMaterials[2] = Resources.Load("Materials/StarFull") as Material;
        
        m_ExtraParticles = m_ExtraShuffle.GetComponentsInChildren<ParticleSystem>();
        m_Shufflesymbol = m_Shuffle.GetComponentInChildren<Renderer>();
        m_ShuffleText = m_Shuffle.GetComponentInChildren<tk2dTextMesh>();
        m_Extrajelly = m_ExtraShuffle.GetComponentsInChildren<Renderer>();
        m_ExtraText = m_ExtraShuffle.GetComponent<tk2dTextMesh>();

        Shuffled = Account.Instance.GetShufflePref() == 1;
        ExtraShuffled = Account.Instance.GetShufflePref() == 2;
        if (ExtraShuffled) Shuffled = true;
        SetShuffleButtons();
        m_Headline.text = "Best : " + Account.Instance.Highscore;
        m_Headline.Commit();

        m_ArrowPrevious.transform.localScale = Vector3.zero;
        for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
        {
            if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
            {
                CheckpointsAvailable++;
            }
        }

        if (CheckpointsAvailable == 0)
        {
            m_ArrowNext.transform.localScale = Vector3.zero;
        }

        SetMenuPositions();
        SetSoundOptions();

        m_SignClone = Object.Instantiate(m_Sign) as GameObject;
        m_SignClone.transform.parent = m_Sign.transform.parent;
        m_SignClone.SetActive(false);
        CheckLocks();

        //WAITING CURSORS
        StageMapSeen = Account.Instance.HasSeenStageMap() == 1;
        m_StageArrowSeen = Account.Instance.HasSeenStageArrow() == 1;
        m_ModeSwitched = Account.Instance.HasSwitchedMode() == 1;
        m_StatsSeen = Account.Instance.HasSeenStats() == 1;
        m_ShuffleSeen = Account.Instance.HasSeenShuffle() == 1;
        m_ExtraSeen = Account.Instance.HasSeenExtra() == 1;
        m_BallsSeen = Account.Instance.HasSeenBalls() == 1;

        if (Shuffled && !m_ShuffleSeen)
        {
            Account.Instance.SetShuffleViewed();
            m_ShuffleSeen = true;
        }

        if (ExtraShuffled)
        {
            if (!m_ShuffleSeen || !m_ExtraSeen)
            {
                Account.Instance.SetShuffleViewed();
                Account.Instance.SetExtraViewed();
                m_ShuffleSeen = true;
                m_ExtraSeen = true;
            }   
        }

        if (!StageMapSeen && Account.Instance.Highscore >= 10)
        {
            Object.Instantiate(Resources.Load("Prefabs/MapCursor"));
        }

        if (!m_ShuffleSeen && Account.Instance.Highscore >= 10)
        {
            Object.Instantiate(Resources.Load("Prefabs/ShuffleCursor"));
        }

        if (!m_ExtraSeen && Account.Instance.Highscore >= 25)
        {
            Object.Instantiate(Resources.Load("Prefabs/ExtraShuffleCursor"));
        }

        if (!m_StatsSeen && Account.Instance.Highscore >= 50)
        {
            Object.Instantiate(Resources.Load("Prefabs/OptionsCursor"));
        }

        if (!m_StageArrowSeen && Account.Instance.Highscore >= 25)
        {
            Object.Instantiate(Resources.Load("Prefabs/ArrowCursor"));
        }

        if (!m_ModeSwitched && Account.Instance.Highscore >= 5)
        {
            Object.Instantiate(Resources.Load("Prefabs/ModeCursor"));
        }

        if ((Account.Instance.TotalMoney() >= 500 || Account.Instance.Highscore > 15) && !m_BallsSeen)
        {
            Object.Instantiate(Resources.Load("Prefabs/BallCursor"));
        }

        if (m_ReviewVisible)
        {
            Object.Instantiate(Resources.Load("Prefabs/RateCursor"));
        }

        GameManager.MenuDone = true;
    }

    public void CheckLocks()
    {
        Lock = Account.Instance.ProUser ? LockType.ProVersion : LockType.Locked;

        if (Lock == LockType.ProVersion)
        {
            m_UnlockButton.SetActive(false);
            GetProButton.SetActive(false);
            RestoreButton.SetActive(false);
        }

      
    }

    public bool Locked()
    {
        if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows || Lock == LockType.ProVersion)
        {
            return false;
        }
        
        if (Lock == LockType.Locked)
        {
            if (SelectedCheckpoint == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (Lock == LockType.WpLateLock)
        {
            if (SelectedCheckpoint > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    public void SetMenuPositions()
    {
        m_Main.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain);
        m_MainHeadline.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuHeadline);
        m_MainSign.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuSign);
        m_OptionsMain.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuOptions);
        m_ModesButton.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuModes);
        m_ShopButton.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuShop);
        m_SubMenu.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.SubMenu);

        m_PlayPosition1 = new Vector3(-21.0f, 0.5f, 0.0f);
        m_PlayPosition2 = new Vector3(-19.0f, 0.5f, 0.0f);

        if (TigerManager.Instance.Paused)
        {
            m_PlayButton.transform.localPosition = m_PlayPosition2;
        }
        else
        {
            m_PlayButton.transform.localPosition = m_PlayPosition1;
        }
        
        m_SignPos = m_Sign.transform.position;

        m_PrevPos = new Vector3(m_SignPos.x - 3.0f, m_SignPos.y, m_SignPos.z);
        m_NextPos = new Vector3(m_SignPos.x + 3.0f, m_SignPos.y, m_SignPos.z);

        m_BackButton.transform.position = new Vector3(m_OptionsButton.transform.position.x + 0.2f, m_OptionsButton.transform.position.y + 0.5f, 0.0f);
        float distanceBetween = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.SubMenu).y;
        m_Position.transform.localPosition = new Vector3(m_Position.transform.localPosition.x, -4.8f - distanceBetween, m_Position.transform.localPosition.z);
        m_LeaderboardBest.transform.localPosition = new Vector3(m_LeaderboardBest.transform.localPosition.x, -4.8f - distanceBetween, m_LeaderboardBest.transform.localPosition.z);
    }

    private void SetSoundOptions()
    {
        switch (Account.Instance.SoundOff())
        {
            case 0:
                AudioManager.Instance.SfxVolume = 1;
                m_SfxOff.SetActive(false);
                m_SfxOn.SetActive(true);
                break;

            case 1:
                AudioManager.Instance.SfxVolume = 0;
                m_SfxOff.SetActive(true);
                m_SfxOn.SetActive(false);
                break;
        }

        switch (Account.Instance.MusicOff())
        {
            case 0:
                m_MusicOff.SetActive(false);
                m_MusicOn.SetActive(true);
                break;

            case 1:
                m_MusicOff.SetActive(true);
                m_MusicOn.SetActive(false);
                break;
        }
    }

    public void SetShuffleButtons()
    {
        m_ShuffleButtons.transform.parent = m_Main.transform;
        m_ShuffleButtons.transform.localPosition = Vector3.zero;
        m_ShuffleButtons.transform.localScale = Vector3.one;

        if (Shuffled)
        {
            m_Shufflesymbol.material.color = Color.green;
            m_ShuffleText.color = Color.yellow;
            m_ShuffleText.color2 = new Color(1.0f, 0.75f, 0.0f);
        }
        else
        {
            m_Shufflesymbol.material.color = Color.white;
            m_ShuffleText.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
            m_ShuffleText.color2 = new Color(1.0f, 0.75f, 0.0f);
        }

        if (ExtraShuffled)
        {
            m_Extrajelly[1].enabled = false;
            m_ExtraText.color = Color.red;
            m_ExtraText.color2 = Color.yellow;
        }
        else
        {
            m_Extrajelly[1].enabled = true;
            m_ExtraText.color = new Color(0.6f, 0.6f, 0.6f);
            m_ExtraText.color2 = m_ExtraText.color;
        }

        if (TigerManager.Instance.Paused)
        {
            MoveShuffleLeft();
        }
        else
        {
            MoveShuffleToCenter();
        }

        if (SelectedCheckpoint > 3)
        {
            m_Shuffle.SetActive(true);
            m_ExtraShuffle.SetActive(true);
            return;
        }

        m_Shuffle.SetActive(Account.Instance.Highscore >= StageManager.Instance.Stage[SelectedCheckpoint].StartScore + 10);
        m_ExtraShuffle.SetActive(Account.Instance.Highscore >= StageManager.Instance.Stage[SelectedCheckpoint].FinishScore);
    }

    private void MoveShuffleLeft()
    {
        m_Shuffle.transform.localPosition = new Vector3(m_OptionsButton.transform.position.x, m_OptionsButton.transform.position.y - m_Main.transform.localPosition.y - 2.0f, m_OptionsButton.transform.position.z);
        m_Quaternion.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        m_Shuffle.transform.rotation = m_Quaternion;

        if (ExtraShuffled)
        {
            m_ExtraShuffle.transform.localPosition = new Vector3(m_Shuffle.transform.localPosition.x + 1.0f, m_Shuffle.transform.localPosition.y - 0.7f, 0.0f);
            m_ExtraShuffle.transform.localScale = new Vector3(2.2f, 2.2f, 1.0f);
            m_ExtraShuffle.GetComponent<tk2dTextMesh>().text = "X";
            m_ExtraShuffle.GetComponent<Collider>().enabled = false;
        }
        else
        {
            m_ExtraShuffle.transform.localScale = Vector3.zero;
            m_ExtraShuffle.GetComponent<Collider>().enabled = false;
        }
    }

    private void MoveShuffleToCenter()
    {
        m_Shuffle.transform.localPosition = new Vector3(-18.3f, 1.9f, 0.0f);
        m_Quaternion.eulerAngles = new Vector3(0.0f, 0.0f, 30.0f);
        m_Shuffle.transform.rotation = m_Quaternion;
        m_ExtraShuffle.GetComponent<tk2dTextMesh>().text = "eXtra";

        if (ExtraShuffled)
        {
            m_ExtraShuffle.transform.localPosition = new Vector3(-19.8f, 2.5f, 0.0f);
            m_ExtraShuffle.transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);
            m_ExtraShuffle.GetComponent<Collider>().enabled = false;
        }
        else
        {
            m_ExtraShuffle.GetComponent<Collider>().enabled = true;
            m_ExtraShuffle.transform.localPosition = new Vector3(-21.0f, 3.0f, 0.0f);
            m_ExtraShuffle.transform.localScale = new Vector3(2.3f, 2.3f, 1.0f);
        }
    }

    public void SetResumeButton(bool yes)
    {
        if (yes)
        {
            m_RestartButton.transform.localScale = new Vector3(3.4f, 3.4f, 1.0f);
            m_PlayButton.transform.localPosition = m_PlayPosition2;
            m_ResumeVisible = true;
        }
        else
        {
            m_RestartButton.transform.localScale = Vector3.zero;
            m_PlayButton.transform.localPosition = m_PlayPosition1;
            m_ResumeVisible = false;
        }
    }

    public void SetRank(int position)
    {
        m_LeaderboardBest.text = "Your Best : " + Account.Instance.Highscore;

        if (position <= 0 || Account.Instance.Highscore < 10)
        {
            m_Position.text = "Your Position : -";
            m_DudePosition.text = string.Empty;
        }
        else
        {
            m_Position.text = "Your Position : " + position;
            m_DudePosition.text = string.Empty + position;
        }
    }

    public void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            m_SwitchSpeed = 3.5f;
        }

        switch (CurrentAction)
        {
            case MenuAction.Idle:
                switch (CurrentMenu)
                {
                    case OpenMenu.Main:
                        CheckMouse();
                        break;

                    case OpenMenu.Options:
                        CheckMouse();
                        CheckOptions();
                        break;

                    case OpenMenu.Shop:
                    case OpenMenu.CoinShop:
                    case OpenMenu.Stats:
                    case OpenMenu.Credits:
                    case OpenMenu.Sfx:
                    case OpenMenu.Checkpoints:
                    case OpenMenu.Rank:
                    case OpenMenu.Balls:
                    case OpenMenu.BallFactory:
                        CheckBackButton();
                        break;
                }
                break;

            case MenuAction.GoToShop:
                GoToShop();
                break;

            case MenuAction.ReturnFromShop:
                ReturnFromShop();
                break;

            case MenuAction.GoToStats:
                GoToStats();
                break;

            case MenuAction.ReturnFromStats:
                ReturnFromStats();
                break;

            case MenuAction.GoToCheckpoints:
                GoToCheckpoints();
                break;

            case MenuAction.ReturnFromCheckpoints:
                ReturnFromCheckpoints();
                break;

            case MenuAction.SwitchCheckpoint:
                SwitchCheckpoint();
                break;

            case MenuAction.BringMenu:
                BringMenu();
                break;

            case MenuAction.ModeSwitch:
                SwitchMode();
                break;

            case MenuAction.GoToRank:
                GoToRank();
                break;

            case MenuAction.ReturnFromRank:
                ReturnFromRank();
                break;

            case MenuAction.BringProBanner:
                BringProBanner();
                break;

            case MenuAction.GoToBalls:
                GoToBallMenu();
                break;

            case MenuAction.ReturnFromBalls:
                ReturnFromBallMenu();
                break;
        }

        if (m_ScaleProButton)
        {
            ScaleLockButton();
        }
    }

    private void ScaleLockButton()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 4.0f);
            m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.05f, 1.05f, 1.0f), m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * 4.0f);
            m_UnlockButton.transform.localScale = Vector3.Lerp(new Vector3(1.05f, 1.05f, 1.0f), Vector3.one, m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            m_ScaleProButton = false;
        }
    }

    private void BringProBanner()
    {
        if (m_LerpTimer == 0.0f && !Soomla.Store.SoomlaStore.Initialized)
        {
            Soomla.Store.SoomlaStore.Initialize(new StoreItems());
        }
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 2.0f);
            m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_LerpTimer);
            GetProButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
            RestoreButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            m_UnlockButton = GetProButton;
            RestoreButton.transform.parent = m_UnlockButton.transform;
        }
    }
    
    private void SwitchMode()
    {
        if (m_LerpTimer == 0.0f)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.Switch, 0.0f);

            switch (TigerManager.Instance.CurrentMode)
            {
                default:
                    SetFreeThrowsMode();
                    break;

                case TigerManager.GameMode.FreeThrows:
                    SetHighscoreMode();
                    break;
            }

            m_TextLength = m_ModeText.Length;
            m_Headline.text = string.Empty;
            m_Count = 0;
            m_PrevCount = -1;
        }

        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 3.0f);
            m_Count = (int)(m_LerpTimer * (m_TextLength - 1));

            if (m_Count != m_PrevCount)
            {
                m_Headline.text = string.Empty + m_Headline.text + m_ModeText[m_Count];
            }

            m_PrevCount = m_Count;
        }

        if (m_LerpTimer == 1.0f)
        {
            m_Headline.text = m_ModeText;
            AudioManager.Instance.StopCoinCount();
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
        }
    }

    private void BringMenu()
    {
        if (m_LerpTimer == 0.0f)
        {
            ActivateMenu(true);
            m_ShopButton.GetComponentInChildren<tk2dTextMesh>().text = string.Empty + (Account.Instance.Money - HUDManager.Instance.CoinsNum);
            m_Menu.transform.localPosition = new Vector3(21.5f, 0.0f, 0.0f);
            m_PlayButton.transform.localScale = new Vector3(3.3f, 3.3f, 1.0f);
            m_ShuffleButtons.transform.localScale = Vector3.zero;
            m_OptionsMain.transform.localScale = Vector3.zero;
            m_MainHeadline.transform.localScale = Vector3.zero;
            m_MainSign.transform.localScale = Vector3.zero;
            m_ModesButton.transform.localPosition = new Vector3(-21.5f, 0.0f, 0.0f);
            m_ShopButton.transform.localPosition = new Vector3(-21.5f, 0.0f, 0.0f);
            m_MenuBalls.transform.localPosition = new Vector3(-21.5f, 0.0f, 0.0f);

            if (HUDManager.Instance.CurrentScore > TigerManager.Instance.PreviousHighscore)
            {
                if (HUDManager.Instance.CurrentScore - TigerManager.Instance.PreviousHighscore >= 5 && TigerManager.Instance.PreviousHighscore < 100)
                {
                    m_LevelsUnlockedText.SetActive(true);
                }
                m_NewBest.text = "NEW!";
                HighscoreParticles.transform.position = new Vector3(0.5f, 1.5f + m_Main.transform.localPosition.y, -10.0f);
                AudioManager.Instance.Play(AudioManager.GameAudio.Fireworks, 1.0f);
                HighscoreParticles.Play();
                Account.Instance.AddHighScoreToLeaderboard();
                GooglePlayManager.Instance.PostScore();

                if (Account.Instance.Highscore >= 500)
                {
                    GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_500_CLUB_ID");
                }
            }

            if (m_ReviewVisible)
            {
                m_ReviewButton.transform.localScale = Vector3.zero;
            }
        }

        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + 3.5f * Time.deltaTime);
            m_MainHeadline.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
            m_MainHeadline.transform.localPosition = Vector3.Lerp(new Vector3(-21.0f, 4.0f, 0.0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuHeadline), m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            AudioManager.Instance.PlayBasketPop(1.2f);
            m_LerpTimer = 1.01f;
        }

        if (m_LerpTimer > 1.0f && m_LerpTimer < 2.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * 3.5f);
            m_ShuffleButtons.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer - 1.0f);
            m_ShuffleButtons.transform.localPosition = Vector3.Lerp(new Vector3(-21.0f, 2.0f, 0.0f), Vector3.zero, m_LerpTimer - 1.0f);

            m_MainSign.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer - 1.0f);
            m_MainSign.transform.localPosition = Vector3.Lerp(new Vector3(-21.0f, 8.0f, 0.0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuSign), m_LerpTimer - 1.0f);

            m_OptionsMain.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer - 1.0f);
            m_OptionsMain.transform.localPosition = Vector3.Lerp(new Vector3(-21.0f, 8.0f, 0.0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuOptions), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 2.01f;
            AudioManager.Instance.PlayBasketPop(1.3f);
        }

        if (m_LerpTimer > 2.0f && m_LerpTimer < 3.0f)
        {
            m_LerpTimer = Mathf.Min(3.0f, m_LerpTimer + Time.deltaTime * 1.5f);
            m_ModesButton.transform.localPosition = Vector3.Lerp(new Vector3(-21.5f, 0.0f, 0.0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuModes), m_LerpTimer - 2.0f);
            m_ShopButton.transform.localPosition = Vector3.Lerp(new Vector3(-21.5f, 0.0f, 0.0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuShop), m_LerpTimer - 2.0f);
            m_MenuBalls.transform.localPosition = Vector3.Lerp(new Vector3(-21.5f, 0.0f, 0.0f), Vector3.zero, m_LerpTimer - 2.0f);
        }

        if (m_LerpTimer == 3.0f)
        {
            HighscoreParticles.transform.position = new Vector3(-21.0f, HighscoreParticles.transform.position.y, HighscoreParticles.transform.position.z);
            m_Menu.transform.localPosition = Vector3.zero;
            CameraManager.Instance.QuickSwitch();
            TigerManager.Instance.Ball.transform.position = Vector3.zero;
            m_LerpTimer = 3.01f;
            AudioManager.Instance.Play(AudioManager.GameAudio.CoinsGoUp, 1.2f + Mathf.Min(4.0f, HUDManager.Instance.CoinsNum * 0.01f));
        }

        if (m_LerpTimer > 3.0f && m_LerpTimer < 4.0f)
        {
            m_LerpTimer = Mathf.Min(4.0f, m_LerpTimer + Time.deltaTime * Mathf.Max(1.0f, 1.0f / HUDManager.Instance.CoinsNum));
            m_ShopButton.GetComponentInChildren<tk2dTextMesh>().text = string.Empty + (Account.Instance.Money - HUDManager.Instance.CoinsNum + (int)((m_LerpTimer - 3.0f) * HUDManager.Instance.CoinsNum));

            if (m_ReviewVisible)
            {
                m_ReviewButton.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.2f, 2.2f, 1.0f), (m_LerpTimer - 3.0f) * 3.0f);
            }
        }

        if (m_LerpTimer == 4.0f)
        {
            ShopManager.Instance.ResetConsumables();
            SetupCoinsText();
            AudioManager.Instance.StopCoinCount();
            AudioManager.Instance.Play(AudioManager.GameAudio.CoinsStop, 0.0f);
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;

            if (Account.Instance.Highscore >= 10 && !StageMapSeen)
            {
                Object.Instantiate(Resources.Load("Prefabs/MapCursor"));
            }

            if (Account.Instance.Highscore >= 25 && !m_StageArrowSeen)
            {
                Object.Instantiate(Resources.Load("Prefabs/ArrowCursor"));
            }

            if (Account.Instance.Highscore >= 10 && !m_ShuffleSeen)
            {
                Object.Instantiate(Resources.Load("Prefabs/ShuffleCursor"));
            }

            if (Account.Instance.Highscore >= 25 && !m_ExtraSeen)
            {
                Object.Instantiate (Resources.Load("Prefabs/ExtraShuffleCursor"));
            }
        }
    }

    public void ShowReviewButton(bool yes)
    {
        m_ReviewButton.SetActive(yes);
        m_ReviewVisible = yes;
    }

    private void SetupCoinsText()
    {
        string coinsCounter = Account.Instance.Money.ToString();

        for (int i = coinsCounter.Length - 3; i > 0; i -= 3)
        {
            coinsCounter = coinsCounter.Insert(i, ",");
        }

        tk2dTextMesh coinstext = m_ShopButton.GetComponentInChildren<tk2dTextMesh>();
        coinstext.text = string.Empty + coinsCounter;
    }

    public void ActivateMenu(bool activate)
    {
        if (!activate)
        {
            m_Menu.SetActive(false);
        }
        else
        { 
            Account.Instance.SetShots(TigerManager.Instance.ShotsThrown);
            Account.Instance.SetShotsMissed(TigerManager.Instance.ShotsMissed);
            GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_SHOT_DISCIPLE_ID", TigerManager.Instance.ShotsThrown);
            GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_HEARTIEST_ID", HUDManager.Instance.HeartsCollected);
            GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_BOMBERMAN_ID", HUDManager.Instance.BombsThrown);
            GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_BOMBER_DUDE_ID", HUDManager.Instance.BombsCollected);
            GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_GOLDEN_DICE_ID", HUDManager.Instance.CoinflipsWon);

            if (HUDManager.Instance.HeartsCollected > 0)
            {
               GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_HEART_FLUT_ID"); 
            }

            TigerManager.Instance.ShotsThrown = 0;
            TigerManager.Instance.ShotsMissed = 0;
            HUDManager.Instance.HeartsCollected = 0;
            HUDManager.Instance.BombsThrown = 0;
            HUDManager.Instance.BombsCollected = 0;
            HUDManager.Instance.CoinflipsWon = 0;

            Account.Instance.SetTimePlayed();
            Account.Instance.Save();
            ActivateBackButton(false);
            CurrentMenu = OpenMenu.Main;

            m_Menu.SetActive(true);
            AdsManager.Instance.Hide();

            Account.Instance.SetBestCoins(HUDManager.Instance.CoinsNum + HUDManager.Instance.CoinsSpent);

            if (!m_BallsSeen && Account.Instance.TotalMoney() >= 500)
            {
                Object.Instantiate (Resources.Load("Prefabs/BallCursor"));
            }

            switch (TigerManager.Instance.CurrentMode)
            {
                case TigerManager.GameMode.FreeThrows:
                    SetFreeThrowStars(true);
                    m_ShuffleButtons.transform.localScale = Vector3.zero;
                    SetResumeButton(false);
                    break;

                default:
                    Color transitionColor = TransitionManager.Instance.GetColor();
                    UnlockText.color = transitionColor;
                    StageLives.color = transitionColor;
                    StageBombs.color = transitionColor;

                    tk2dTextMesh coinstext = m_ShopButton.GetComponentInChildren<tk2dTextMesh>();
                    coinstext.text = "Gear Up";

                    m_NewBest.text = string.Empty;

                    CheckpointsAvailable = 0;
                    for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
                    {
                        if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
                        {
                            CheckpointsAvailable++;
                        }
                    }

                    SetFreeThrowStars(false);
                    SetShuffleButtons();
                    m_ShuffleButtons.transform.localScale = Vector3.one;

                    if (!TigerManager.Instance.Paused)
                    {
                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                        SetResumeButton(false);
                    }
                    else
                    {
                        if (!StageManager.Instance.ClickedOnCover)
                        {
                            Debug.Log("1");
                            SetResumeButton(true);
                            m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;

                            if (Lock == LockType.ProVersion)
                            {
                                SelectedCheckpoint = TigerManager.Instance.CurrentStage;
                            }
                            else
                            {
                                SelectedCheckpoint = 0;
                            }
                        }
                        else
                        {
                            if (StageManager.Instance.ClickedOnCover)
                            {
                                Debug.Log("2");
                                if (SelectedCheckpoint == TigerManager.Instance.CurrentStage)
                                {                                    
                                    if (Lock == LockType.ProVersion)
                                    {
                                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                                        SetResumeButton(true);
                                    }
                                    else
                                    {
                                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                                        SetResumeButton(false);
                                    }
                                }
                                else
                                { 
                                    if (SelectedCheckpoint == 0)
                                    {
                                        Debug.Log("3");
                                        if (Lock == LockType.ProVersion)
                                        {
                                            m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                                            SetResumeButton(false);
                                        }
                                        else
                                        {
                                            m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                                            SetResumeButton(true);
                                        }
                                    }
                                    else
                                    {
                                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                                        SetResumeButton(false);
                                    }
                                }                                
                            }
                        }
                    }

                    m_Headline.text = "Best : " + Account.Instance.Highscore;
                    StageManager.Instance.ClickedOnCover = false;
                    m_ArrowNext.transform.localScale = CheckpointsAvailable > SelectedCheckpoint ? new Vector3(2.0f, 2.0f, 1.0f) : Vector3.zero;
                    m_ArrowPrevious.transform.localScale = SelectedCheckpoint > 0 ? new Vector3(2.0f, 2.0f, 1.0f) : Vector3.zero;

                    if (SelectedCheckpoint == 0)
                    {
                        m_MenuLb.transform.localScale = Vector3.zero;
                    }
                    else 
                    {
                        m_MenuLb.SetActive(true);
                        m_MenuLb.transform.localScale = Vector3.one;
                        int stageLives = Account.Instance.GetLivesAtStage(SelectedCheckpoint);
                        int stageBombs = Account.Instance.GetBombsAtStage(SelectedCheckpoint);
                        StageLives.text = stageLives > 0 ? string.Empty + stageLives : "X";
                        StageBombs.text = stageLives > 0 ? string.Empty + stageBombs : "X";  
                    }

                    break;
            }

            if (Locked())
            {
                m_UnlockButton.transform.localScale = Vector3.one;
            }
            else
            {
                m_UnlockButton.transform.localScale = Vector3.zero;
            }
        }
    }

    private void SwitchCheckpoint()
    {
        if (m_LerpTimer == 0.0f)
        {
            CheckpointsAvailable = 0;
            for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
            {
                if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
                {
                    CheckpointsAvailable++;
                }
            }

            SetShuffleButtons();
            TransitionManager.Instance.ChangeColours(StageManager.Instance.Stage[SelectedCheckpoint].Worlds[0]);

            m_SignClone.SetActive(true);
            if (SelectedCheckpoint > m_PreviousCheckpoint)
            {
                m_SignClone.transform.localScale = new Vector3(3.3f, 3.3f, 1.0f);
            }
            else
            {
                m_SignClone.transform.localScale = Vector3.zero;
            }

            if (TigerManager.Instance.Paused)
            {
                if (Lock == LockType.ProVersion && SelectedCheckpoint == TigerManager.Instance.CurrentStage)
                {
                    m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                    m_ResumeVisible = true;
                }
                else if (Lock != LockType.ProVersion && SelectedCheckpoint == 0)
                {
                    m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                    m_ResumeVisible = true;
                }
                else 
                {
                    m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty; 
                    m_ResumeVisible = false;
                }
            }
            else
            {
                m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                m_ResumeVisible = false;
            }

            if (SelectedCheckpoint > 0)
            {
                m_MenuLb.SetActive(true);
                int stageLives = Account.Instance.GetLivesAtStage(SelectedCheckpoint);
                int stageBombs = Account.Instance.GetBombsAtStage(SelectedCheckpoint);
                StageLives.text = stageLives > 0 ? string.Empty + stageLives : "X";
                StageBombs.text = stageLives > 0 ? string.Empty + stageBombs : "X"; 
            }
        }

        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_SwitchSpeed);         

            if (Lock != LockType.ProVersion)
            {
                if (!Locked() && m_UnlockButton.transform.localScale != Vector3.zero)
                {
                    m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_LerpTimer);
                }
                else if (Locked() && m_UnlockButton.transform.localScale != Vector3.one)
                {
                    m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
                }
            }               

            if (SelectedCheckpoint > m_PreviousCheckpoint)
            {  
                m_Sign.transform.position = Vector3.Lerp(m_SignPos, m_PrevPos, m_LerpTimer);
                m_Sign.transform.localScale = Vector3.Lerp(new Vector3(3.3f, 3.3f, 1.0f), Vector3.zero, m_LerpTimer);
                m_SignClone.transform.position = Vector3.Lerp(m_NextPos, m_SignPos, m_LerpTimer);

                if (SelectedCheckpoint == 1)
                {
                    m_ArrowPrevious.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.0f, 2.0f, 1.0f), m_LerpTimer);
                    m_MenuLb.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
                }

                if (SelectedCheckpoint == CheckpointsAvailable)
                {
                    m_ArrowNext.transform.localScale = Vector3.Lerp(new Vector3(2.0f, 2.0f, 1.0f), Vector3.zero, m_LerpTimer);
                }
            }
            else
            {
                m_Sign.transform.position = Vector3.Lerp(m_SignPos, m_NextPos, m_LerpTimer);
                m_SignClone.transform.position = Vector3.Lerp(m_PrevPos, m_SignPos, m_LerpTimer);
                m_SignClone.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(3.3f, 3.3f, 1.0f), m_LerpTimer);

                if (SelectedCheckpoint == CheckpointsAvailable - 1)
                {
                    m_ArrowNext.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.0f, 2.0f, 1.0f), m_LerpTimer);
                }

                if (SelectedCheckpoint == 0)
                {
                    m_ArrowPrevious.transform.localScale = Vector3.Lerp(new Vector3(2.0f, 2.0f, 1.0f), Vector3.zero, m_LerpTimer);
                    m_MenuLb.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_LerpTimer);
                }
            }

            if (TigerManager.Instance.Paused)
            {
                if (Lock == LockType.ProVersion)
                {
                    if (SelectedCheckpoint == TigerManager.Instance.CurrentStage && m_PlayButton.transform.localPosition != m_PlayPosition2)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition1, m_PlayPosition2, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(3.4f, 3.4f, 1.0f), m_LerpTimer);
                    }
                    else if (m_PlayButton.transform.localPosition != m_PlayPosition1)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition2, m_PlayPosition1, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(new Vector3(3.4f, 3.4f, 1.0f), Vector3.zero, m_LerpTimer);
                    }
                }
                else if (Lock != LockType.ProVersion)
                {
                    if (SelectedCheckpoint == 0 && m_PlayButton.transform.localPosition != m_PlayPosition2)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition1, m_PlayPosition2, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(3.4f, 3.4f, 1.0f), m_LerpTimer);
                    }
                    else if (m_PlayButton.transform.localPosition != m_PlayPosition1)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition2, m_PlayPosition1, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(new Vector3(3.4f, 3.4f, 1.0f), Vector3.zero, m_LerpTimer);
                    }
                }
            }
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;

            if (TigerManager.Instance.Paused)
            {
                if ((Lock == LockType.ProVersion && SelectedCheckpoint == TigerManager.Instance.CurrentStage) || (Lock != LockType.ProVersion && SelectedCheckpoint == 0))
                {
                    m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                }
                else
                {
                    m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                }
            }
            else
            {
                m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
            }

            m_Sign.transform.position = m_SignPos;
            m_Sign.transform.localScale = new Vector3(3.3f, 3.3f, 1.0f);
            m_SignClone.transform.localScale = Vector3.zero;
        }
    }

    public void GoToShop()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            ActivateMenu(false);
            ShopManager.Instance.ActivateShop(true);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
        }
    }

    private void ReturnFromShop()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            ShopManager.Instance.ActivateShop(false);
            m_LerpTimer = 1.1f;
            ActivateMenu(true);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            CurrentMenu = OpenMenu.Main;
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
        }
    }

    private void GoToStats()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            string bestCoins = Account.Instance.GetBestCoins().ToString();
            int commaIndex = bestCoins.Length - 3;
            for (; commaIndex > 0; commaIndex -= 3)
            {
                bestCoins = bestCoins.Insert(commaIndex, ",");
            }

            string totalShots = Account.Instance.GetShots().ToString();
            commaIndex = totalShots.Length - 3;
            for (; commaIndex > 0; commaIndex -= 3)
            {
                totalShots = totalShots.Insert(commaIndex, ",");
            }

            m_StatsText.text = "BEST SCORE : " +
                Account.Instance.Highscore + 
                "\nSPOTS DISCOVERED : " +
                Account.Instance.GetSpots() + 
                "/100" +
                "\nBALLS UNCOVERED : " +
                (Account.Instance.BallsUncovered() + 1) +
                "/30\nMOST COINS IN A RUN : " +
                    bestCoins +
                    "\nBEST COMBO : x" +
                    Account.Instance.GetBestCombo() +
                    "\nSHOTS MISSED : " +
                    Account.Instance.GetShotsMissedPercent() + "%";

            m_TimeText.text = string.Empty;
            m_Stats.SetActive(true);
            m_LerpTimer = 1.1f;
            ActivateMenu(false);
            m_BackButton.SetActive(true);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Stats;
        }
    }

    private void ReturnFromStats()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            ActivateMenu(true);
            m_Stats.SetActive(false);
            m_Credits.SetActive(false);
            m_SfxCredits.SetActive(false);
            CloseOptions(true);
            m_BackButton.SetActive(false);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Main;
        }
    }

    private void GoToRank()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_TopScores.SetActive(true);
            ActivateMenu(false);
            m_LerpTimer = 1.1f;

            m_BackButton.SetActive(true);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Rank;
        }
    }

    private void ReturnFromRank()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            ActivateMenu(true);
            m_TopScores.SetActive(false);

            m_BackButton.SetActive(false);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Main;
        }
    }

    private void GoToCheckpoints()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            StageManager.Instance.ActivateCheckpoints(true);
            Debug.Log("MODE : " + TigerManager.Instance.CurrentMode);
            if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)
            {
                ParentBall(false);
            }
            ActivateMenu(false);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            GameManager.CurrentGameState = GameManager.GameState.Checkpoints;
            CurrentMenu = OpenMenu.Checkpoints;
        }
    }

    private void ReturnFromCheckpoints()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            StageManager.Instance.ActivateCheckpoints(false);
            ParentBall(true);
            ActivateMenu(true);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            GameManager.CurrentGameState = GameManager.GameState.Menu;
            CurrentMenu = OpenMenu.Main;
        }
    }

    private void GoToBallMenu()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            if (!GameManager.BallsDone)
            {
                BallManager.Instance.Init();
            }
            ParentBall(false);
            ActivateBackButton(true);
            m_LerpTimer = 1.1f;
            BallManager.Instance.BallMenu.SetActive(true);
            ActivateMenu(false);
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
            GameManager.CurrentGameState = GameManager.GameState.Balls;
            CurrentMenu = OpenMenu.Balls;
        }
    }

    private void ReturnFromBallMenu()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)
        {
            ParentBall(true);
            BallManager.Instance.OpenFactory(false);
            m_LerpTimer = 1.1f;
            BallManager.Instance.BallMenu.SetActive(false);
            ShopManager.Instance.TotalCoins.transform.parent = ShopManager.Instance.Store.transform;

            if (StageManager.Instance.ClickedOnBall)
            {
                ParentBall(false);
                StageManager.Instance.ActivateCheckpoints(true);
            }
            else
            {
                ActivateMenu(true);
            }
        }

        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0.0f, 0.0f, 0.0f, 0.0f), m_LerpTimer - 1.0f);
        }

        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;

            if (StageManager.Instance.ClickedOnBall)
            {
                StageManager.Instance.ClickedOnBall = false;
                CurrentMenu = OpenMenu.Checkpoints;
                GameManager.CurrentGameState = GameManager.GameState.Checkpoints;
            }
            else
            {
                CurrentMenu = OpenMenu.Main;
                GameManager.CurrentGameState = GameManager.GameState.Menu;
            }
        }
    }

    private void SetHighscoreMode()
    {
        SelectedCheckpoint = 0;
        TigerManager.Instance.Paused = false;
        TigerManager.Instance.CurrentMode = TigerManager.GameMode.HighScore;
        m_ModeText = "Best : " + Account.Instance.Highscore;

        m_MainSign.SetActive(true);
        LeaderboardIcon.SetActive(true);
        m_ShopButton.SetActive(true);
        ActivateMenu(true);
    }

    private void SetFreeThrowsMode()
    {
        m_NewBest.text = string.Empty;
        m_LevelsUnlockedText.SetActive(false);

        if (!m_ModeSwitched)
        {
            Account.Instance.SetSwitchedMode();
            m_ModeSwitched = true;
        }
        
        SelectedCheckpoint = 0;
        TigerManager.Instance.CurrentWorld = 0;
        TigerManager.Instance.CurrentLevel = 0;
        TigerManager.Instance.Paused = false;
        StageManager.Instance.SetupStages();
        StageManager.Instance.RestoreWorldOrder();
        TigerManager.Instance.CurrentMode = TigerManager.GameMode.FreeThrows;
        m_ModeText = "Free Throws";

        m_MainSign.SetActive(false);
        LeaderboardIcon.SetActive(false);
        m_ShopButton.SetActive(false);
        ActivateMenu(true);
    }

    public void Restart()
    {
        CloseOptions(true);
        AudioManager.Instance.PlayClick();

        if (Locked())
        {
            m_ScaleProButton = true;
            return;
        }

        if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)
        {
            CurrentAction = MenuAction.GoToCheckpoints;
            TigerManager.Instance.CurrentWorld = StageManager.Instance.Stage[SelectedCheckpoint].Worlds[0];
            TigerManager.Instance.CurrentLevel = 0;
        }
        else
        {
            CameraManager.Instance.SetState(CameraManager.State.GoToGame);
            m_Headline.text = "Best : " + Account.Instance.Highscore;
            AudioManager.Instance.Play(AudioManager.GameAudio.Reload, 0.0f);
        }

        if (TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows && !ExtraShuffled)
        {
            if (m_ClickedShuffle || TigerManager.Instance.Paused)
            {
                m_ClickedShuffle = false;
            }
            else if (Shuffled)
            {
                for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
                {
                    if (i < 4)
                    {
                        if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore + 10)
                        {
                            StageManager.Instance.ShuffleStage(i);
                        }
                    }   
                    else if (!ExtraShuffled)
                    {
                        StageManager.Instance.ShuffleStage(i);
                    }
                }
            }
        }
        else if (TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows && ExtraShuffled)
        {
            for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
            {
                if (i < 4)
                { 
                    if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
                    {
                        StageManager.Instance.Stage[i].ExtraShuffled = true;
                    }
                    else if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore + 10)
                    {
                        StageManager.Instance.ShuffleStage(i);
                        StageManager.Instance.Stage[i].Shuffled = true;
                    }
                }
                else 
                {
                    StageManager.Instance.Stage[i].ExtraShuffled = true;
                }
            }
        }

        TigerManager.Instance.Paused = false;
    }

    private void Resume()
    {
        AudioManager.Instance.PlayClick();
        CameraManager.Instance.SetState(CameraManager.State.GoToGame);
        TransitionManager.Instance.ChangeColours(TigerManager.Instance.CurrentWorld);
    }

    private void CheckIfArrow()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100))
        {
            switch (hit.collider.name)
            {
                case "ARROW_NEXT":
                    if (CurrentAction == MenuAction.Idle)
                    {
                        if (!m_StageArrowSeen)
                        {
                            Account.Instance.SetStageArrowViewed();
                            m_StageArrowSeen = true;
                        }
                        m_PreviousCheckpoint = SelectedCheckpoint;
                        SelectedCheckpoint++;
                        SelectedCheckpoint = Mathf.Min(10, SelectedCheckpoint);
                        CheckpointPosition = SelectedCheckpoint;
                        AudioManager.Instance.Play(AudioManager.GameAudio.Switch, 0.0f);
                        CurrentAction = MenuAction.SwitchCheckpoint;
                        m_SwitchSpeed += 0.75f;
                    }
                    break;

                case "ARROW_PREVIOUS":
                    if (CurrentAction == MenuAction.Idle)
                    {
                        if (!m_StageArrowSeen)
                        {
                            Account.Instance.SetStageArrowViewed();
                            m_StageArrowSeen = true;
                        }
                        m_PreviousCheckpoint = SelectedCheckpoint;
                        SelectedCheckpoint--;
                        SelectedCheckpoint = Mathf.Max(0, SelectedCheckpoint);
                        CheckpointPosition = SelectedCheckpoint;
                        AudioManager.Instance.Play(AudioManager.GameAudio.Switch, 0.0f);
                        CurrentAction = MenuAction.SwitchCheckpoint;
                        m_SwitchSpeed += 0.75f;
                    }
                    break;
            }
        }
    }

    private void CheckMouse()
    { 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (TutorialManager.Instance.Showing && TutorialManager.Instance.CurrentType == TutorialManager.Type.Quit)
            {
                Application.Quit();
            }
            TutorialManager.Instance.SetupPopUp(TutorialManager.Type.Quit, "\nQuit?\n\nReally...?", 1.2f);   
        }

        if (Input.GetMouseButton(0))
        {
            CheckIfArrow();
        }

        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.tag == "MenuBalls")
                {
                    CloseOptions(true);
                    AudioManager.Instance.PlayClick();
                    m_LerpTimer = 0.0f;
                    if (!m_BallsSeen)
                    {
                        Account.Instance.SetBallsViewed();
                        m_BallsSeen = true;
                    }
                    CurrentAction = MenuAction.GoToBalls;
                    return;
                }

                switch (hit.collider.name)
                {
                    case "PLAY":
                        CloseOptions(true);
                        if (m_ResumeVisible)
                        {
                            Resume();
                        }
                        else
                        {
                            Restart();
                        }
                        break;

                    case "SIGN":
                        CloseOptions(true);
                        AudioManager.Instance.PlayClick();
                        m_LerpTimer = 0.0f;
                        CurrentAction = MenuAction.GoToCheckpoints;
                        break;

                    case "RESTART":
                        TigerManager.Instance.Paused = false;
                        Restart();
                        break;

                    case "SHUFFLE":
                        if (!m_ShuffleSeen)
                        {
                            Account.Instance.SetShuffleViewed();
                            m_ShuffleSeen = true;
                        }

                        m_ClickedShuffle = true;

                        if (TigerManager.Instance.Paused)
                        { 
                            SetResumeButton(false);
                            AudioManager.Instance.Play(AudioManager.GameAudio.Reload, 0.0f);
                            AudioManager.Instance.PlayClick();
                            TigerManager.Instance.Paused = false;
                            m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                        }

                        Shuffled = !Shuffled;
                        ExtraShuffled = false;
                        SetShuffleButtons();
                        if (!Shuffled)
                        {
                            Account.Instance.SetShufflePref(0);
                            AudioManager.Instance.Play(AudioManager.GameAudio.ShuffleOff, 0.0f);
                            StageManager.Instance.SetupStages();
                            StageManager.Instance.RestoreWorldOrder();
                            for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
                            {
                                StageManager.Instance.Stage[i].Shuffled = false;
                                StageManager.Instance.Stage[i].ExtraShuffled = false;
                            }
                        }
                        else
                        {
                            Account.Instance.SetShufflePref(1);
                            AudioManager.Instance.PlayClick();
                            AudioManager.Instance.Play(AudioManager.GameAudio.ShuffleOn, 0.0f);
                            for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
                            {
                                if (i < 4)
                                {
                                    if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore + 10)
                                    {
                                        StageManager.Instance.ShuffleStage(i);
                                        StageManager.Instance.Stage[i].Shuffled = true;
                                    }
                                }
                                else
                                {
                                    StageManager.Instance.ShuffleStage(i);
                                    StageManager.Instance.Stage[i].Shuffled = true;
                                }
                            }
                        }
                        TransitionManager.Instance.ChangeColours(StageManager.Instance.Stage[SelectedCheckpoint].Worlds[0]);
                        break;

                    case "EXTRA_SHUFFLE":
                        if (!m_ExtraSeen)
                        {
                            Account.Instance.SetShuffleViewed();
                            Account.Instance.SetExtraViewed();
                            m_ExtraSeen = true;
                            m_ShuffleSeen = true;
                        }
                        StageManager.Instance.SetupStages();
                        StageManager.Instance.RestoreWorldOrder();
                        TransitionManager.Instance.ChangeColours(StageManager.Instance.Stage[SelectedCheckpoint].Worlds[Random.Range(0, 5)]);
                        Shuffled = true;
                        ExtraShuffled = true;
                        Account.Instance.SetShufflePref(2);
                        SetShuffleButtons();

                        foreach (ParticleSystem particles in m_ExtraParticles)
                        {
                            particles.Play();
                        }

                        AudioManager.Instance.PlayClick();
                        AudioManager.Instance.Play(AudioManager.GameAudio.ExtraOn, 0.0f);
                        break;

                    case "ChangeMode":
                        CloseOptions(true);
                        RotateScript.ModesPressed = true;
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuAction.ModeSwitch;
                        break;

                    case "UNLOCK":
                        CurrentAction = MenuAction.BringProBanner;
                        AudioManager.Instance.PlayClick();
                        break;

                    case "GET_PRO":
                        CameraManager.Instance.SetState(CameraManager.State.ShowLoading);
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.ProButton);
                        AudioManager.Instance.PlayClick();                    
                        ShopManager.Instance.BuyPro();
                        break;

                    case "RESTORE_PURCHASE":
                        CameraManager.Instance.SetState(CameraManager.State.ShowLoading);
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.RestoreButton);
                        AudioManager.Instance.PlayClick();
                        Soomla.Store.SoomlaStore.RestoreTransactions();
                        break;

                    case "REVIEW_BUTTON":
                        AudioManager.Instance.PlayClick();
                        SendToRatePage();
                        break;
                    
                    case "SHOP":
                        CloseOptions(true);
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuAction.GoToShop;
                        break;

                    case "LeaderboardIcon":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.Leaderboard);
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuAction.GoToRank;
                        break;

                    case "OptionsButton":
                        m_SkipTrack.SetActive(false);
                        if (CurrentMenu == OpenMenu.Options)
                        {
                            AudioManager.Instance.PlayClick();
                            CloseOptions(true);
                        }
                        else
                        {
                            AudioManager.Instance.PlayClick();
                            CloseOptions(false);
                        }
                        break;
                }
            }
        }
    }

    private void TestRate()
    {
        HUDManager.Instance.JustReviewed = true;
        ShopManager.Instance.BoughtLives++;
        Application.OpenURL("https://itunes.apple.com/app/viewContentsUserReviews?id=YOUR_APP_STORE_ID");
    }

    public void SendToRatePage()
    {
        Account.Instance.SetReviewTrue();
        HUDManager.Instance.JustReviewed = true;
        ShopManager.Instance.BoughtLives++;

        int checkpoint = 0;

        for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
        {
            if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore)
            {
                checkpoint = i;
            }
        }

        PlayerPrefs.SetInt("PERMANENT_LIVES", Account.Instance.PermanentLives() + 1);

        for (int i = 0; i <= checkpoint; i++)
        {
            Account.Instance.AddPermanentsAtStage(i, 1, 0);
        }

        ShowReviewButton(false);

        Application.OpenURL("market://details?id=YOUR_APP_PACKAGE_ID");
    }

    private void CheckBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleBackButton();
        }

        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
           
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.name == "BACKBUTTON")
                {
                    HandleBackButton();   
                }
                else if (hit.collider.name == "InfoButton")
                {
                    AudioManager.Instance.PlayClick();
                    m_Stats.SetActive(false);
                    m_Credits.SetActive(true);
                    m_SfxCredits.SetActive(false);
                    CurrentMenu = OpenMenu.Credits;
                }
                else if (hit.collider.name == "SFX")
                {
                    AudioManager.Instance.PlayClick();
                    m_Credits.SetActive(false);
                    m_SfxCredits.SetActive(true);
                    CurrentMenu = OpenMenu.Sfx;
                }
                else if (hit.collider.name == "Clock")
                {
                    AudioManager.Instance.PlayClick();
                    if (m_TimeText.text == string.Empty)
                    {
                        m_TimeText.text = "TIME PLAYED\n" + Account.Instance.GetTimePlayed();
                    }
                    else
                    {
                        m_TimeText.text = string.Empty;
                    }
                }

                if (hit.collider.name == "Test1")
                {
                    AudioManager.Instance.PlayClick();
                    TestRate();
                }

                if (hit.collider.name == "PlayIcon")
                {
                    LerpButtonManager.Instance.Set(LerpButtonManager.Button.PlayIcon);
                    AudioManager.Instance.PlayClick();

                    if (!GooglePlayManager.Instance.LoggedIn)
                    {
                        GooglePlayManager.Instance.Login();
                    }
                    else
                    {
                        GooglePlayManager.Instance.SignOut();
                    }
                }
                else if (hit.collider.name == "GoogleLb")
                {
                    LerpButtonManager.Instance.Set(LerpButtonManager.Button.GoogleLb);
                    AudioManager.Instance.PlayClick();
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DEFAULT_ID");
                }
                else if (hit.collider.name == "GoogleAchiev")
                {
                    LerpButtonManager.Instance.Set(LerpButtonManager.Button.GoogleAchiev);
                    AudioManager.Instance.PlayClick();
                    Social.ShowAchievementsUI();
                }
            }
        }
    }

    private void HandleBackButton()
    {
        switch (CurrentMenu)
        {
            case OpenMenu.Shop:
                AudioManager.Instance.PlayClick();

                if (HUDManager.Instance.WentToShop)
                {
                    CameraManager.Instance.SetState(CameraManager.State.GoToGame);
                    HUDManager.Instance.WentToShop = false;
                    AdsManager.Instance.Hide();
                }
                else
                {
                    CurrentAction = MenuAction.ReturnFromShop;
                }
                break;

            case OpenMenu.CoinShop:
                AudioManager.Instance.PlayClick();
                ShopManager.Instance.ReturnFromCoinShop = true;
                break;

            case OpenMenu.Stats:
                AudioManager.Instance.PlayClick();
                CurrentAction = MenuAction.ReturnFromStats;
                break;

            case OpenMenu.Sfx:
                AudioManager.Instance.PlayClick();
                m_Credits.SetActive(true);
                m_SfxCredits.SetActive(false);
                m_Stats.SetActive(false);
                CurrentMenu = OpenMenu.Credits;
                break;

            case OpenMenu.Credits:
                AudioManager.Instance.PlayClick();
                m_Credits.SetActive(false);
                m_SfxCredits.SetActive(false);
                m_Stats.SetActive(true);
                CurrentMenu = OpenMenu.Stats;
                break;

            case OpenMenu.Checkpoints:
                AudioManager.Instance.PlayClick();
                if (HUDManager.Instance.WentToCheckpoints)
                {
                    CameraManager.Instance.SetState(CameraManager.State.GoToGame);
                    HUDManager.Instance.WentToCheckpoints = false;
                    TransitionManager.Instance.ChangeColours(TigerManager.Instance.CurrentWorld);
                }
                else
                {
                    CurrentAction = MenuAction.ReturnFromCheckpoints;
                }
                
                break;

            case OpenMenu.Rank:
                AudioManager.Instance.PlayClick();
                CloseOptions(true);
                CurrentAction = MenuAction.ReturnFromRank;
                break;

            case OpenMenu.Balls:
                AudioManager.Instance.PlayClick();
                CurrentAction = MenuAction.ReturnFromBalls;
                break;

            case OpenMenu.BallFactory:
                if (BallManager.Instance.BringingBox)
                {
                    return;
                }
                AudioManager.Instance.PlayClick();
                BallManager.Instance.ReturnFromFactory();
                break;
        }
    }

    private void CheckOptions()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100))
            {
                switch (hit.collider.name)
                {
                    case "StatsButton":
                        if (!m_StatsSeen)
                        {
                            Account.Instance.SetStatsViewed();
                            m_StatsSeen = true;
                        }
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuAction.GoToStats;
                        break;

                    case "MusicOff":
                        AudioManager.Instance.PlayClick();
                        Account.Instance.SetMusicOff(0);
                        Analysis.SetVolume(1.0f);
                        m_MusicOff.SetActive(false);
                        m_MusicOn.SetActive(true);
                        break;

                    case "MusicOn":
                        AudioManager.Instance.PlayClick();
                        
                        if (!m_SkipTrack.activeSelf)
                        {
                            m_SkipTrack.SetActive(true);
                        }
                        else
                        {
                            m_SkipTrack.SetActive(false);
                            Account.Instance.SetMusicOff(1);
                            Analysis.SetVolume(0.0f);
                            m_MusicOff.SetActive(true);
                            m_MusicOn.SetActive(false);
                        }
                        break;

                    case "SkipTrack":
                        AudioManager.Instance.PlayClick();
                        Analysis.PlayNext();
                        break;

                    case "SfxOff":
                        AudioManager.Instance.PlayClick();
                        AudioManager.Instance.SfxVolume = 1;
                        m_SfxOff.SetActive(false);
                        m_SfxOn.SetActive(true);
                        Account.Instance.SetSoundOff(0);
                        break;

                    case "SfxOn":
                        AudioManager.Instance.PlayClick();
                        AudioManager.Instance.SfxVolume = 0;
                        m_SfxOff.SetActive(true);
                        m_SfxOn.SetActive(false);
                        Account.Instance.SetSoundOff(1);
                        break;
                }
            }
            else
            {
                CloseOptions(true);
            }
        }
    }

    private void CloseOptions(bool yes)
    {
        m_Options.SetActive(!yes);

        if (yes)
        {
            if (TigerManager.Instance.Paused && TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows)
            {
                m_ShuffleButtons.transform.localScale = Vector3.one;
            }

            CurrentMenu = OpenMenu.Main;
        }
        else
        {
            CurrentMenu = OpenMenu.Options;

            if (TigerManager.Instance.Paused)
            {
                m_ShuffleButtons.transform.localScale = Vector3.zero;
            }
        }
    }

    private void SetFreeThrowStars(bool yes)
    {
        m_FreeStars.SetActive(yes);

        float starsCollected = 0.0f;
        float thundersCollected = 0.0f;

        if (yes)
        {
            starsCollected = Account.Instance.GetTotalStars();
            thundersCollected = Account.Instance.GetTotalThunders();
            m_NumStars.text = starsCollected + "/300";
            m_NumThunders.text = thundersCollected + "/100";

            if (starsCollected == 300.0f)
            {
                GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_ALL_STARS_ID");
            }

            if (thundersCollected == 100.0f)
            {
                GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_ALL_THUNDERS_ID");
            }
        }
    }

    public void ParentBall(bool yes)
    {
        if (yes)
        {
            MainBall.transform.parent = m_MenuBalls.transform;
        }
        else
        {
            MainBall.transform.parent = null;
        }
    }

    public void SwitchMenuBall(string name)
    {
        Object.Destroy(MainBall);
        Account.Instance.SetChosenBall(name);
        MainBall = Object.Instantiate(Resources.Load("Prefabs/MenuBalls/" + name)) as GameObject;
    }

    public void ActivateBackButton(bool activate)
    {
        m_BackButton.SetActive(activate);
    }
}
