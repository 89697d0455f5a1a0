/*
 * Keeps the ball collection menu: a two-page shelf of 30 balls, with a locked box over each ball
 * not yet owned, and a factory screen where 500 coins buy a random draw. Init builds the shelves
 * from the saved list of discovered indices; Update must then run every frame. Each frame it plays
 * exactly one of the box reveal, the fade into the factory, the fade back, or input handling, in
 * that order of priority. Input starts a shelf swipe, a ball pick or a draw. DrawBall picks the
 * class and the ball, and BringBox animates the reveal and records new balls through DiscoverBall.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BallManager
{
    /// <summary>
    /// Rarity of a drawn ball. The order Normal, Rare, Epic matches the green, blue and yellow
    /// entries of m_FactoryBoxes at indices 0, 1 and 2.
    /// </summary>
    public enum Class
    {
        Normal,
        Rare,
        Epic
    }

    /// <summary>
    /// PlayerPrefs key for the discovered balls, saved as numeric indices each followed by a comma,
    /// for example "5,12,".
    /// </summary>
    private const string BALLS_DISCOVERED = "BALLS_DISCOVERED";

    #region Singleton
    private static BallManager s_Instance;
    /// <summary>
    /// Lazily creates one shared instance on first access. FindBallMenu and then Init must run on
    /// it before Update or the draw methods are used.
    /// </summary>
    public static BallManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new BallManager();
            }
            return s_Instance;
        }
    }
    #endregion

    /// <summary>
    /// Assigned by FindBallMenu. Every GameObject.Find path used in Init sits under this object.
    /// </summary>
    public GameObject BallMenu;

    GameObject m_Balls;
    /// <summary>
    /// Shelf page, either 0 or 1. The slide target x is -17 times this value.
    /// </summary>
    int m_Index = 0;

    /// <summary>
    /// Progress of the post-swipe animation in Slide. From 0 to 1 it overshoots, from just above 1
    /// to 2 it settles, and it goes back to 0 when done.
    /// </summary>
    float m_SlideLerpTimer;
    /// <summary>
    /// Set on release as the drag distance divided by m_SlideTimer. It scales how fast Slide
    /// advances m_SlideLerpTimer.
    /// </summary>
    float m_SlideSpeed;
    float m_DistanceX;
    float m_TapPosX;
    /// <summary>
    /// Adds ten per second of drag. A 0.2 s drag reads as 2.
    /// </summary>
    float m_SlideTimer;
    /// <summary>
    /// Shelf x when the touch began. After release it is the start point for each Slide phase.
    /// </summary>
    float m_CurrentPos;
    float m_LerpTimer;

    bool m_SwipedStages;
    bool m_Slide;

    bool m_ChoseBall;

    bool m_InBallFactory;

    Vector3 m_SlideTarget;

    /// <summary>
    /// World positions of the 30 locked boxes, indexed like m_BallNames.
    /// </summary>
    Vector3[] m_BallPositions;
    GameObject[] m_DisplayBalls;
    GameObject[] m_Boxes;
    string[] m_BallNames;

    tk2dTextMesh m_BallClass;
    tk2dTextMesh m_BallName;
    tk2dTextMesh m_BallNew;

    public bool WentToCoins;

    GameObject m_ButtonCylinder;

    /// <summary>
    /// Index drawn by the last DrawBall. It is read by BringBox and DiscoverBall.
    /// </summary>
    int m_DrawnBall;
    int m_BallIndex;
    /// <summary>
    /// Starts at 0. Index 0 is in no draw list, so the first draw is never rejected as a repeat.
    /// </summary>
    int m_PreviousBallIndex;

    GameObject m_BallFactory;
    GameObject m_ButtonHud;

    GameObject m_Shelves;
    GameObject m_MainButton;

    /// <summary>
    /// Owned ball indices. Index 0 is always added first, then the saved entries. Its count drives
    /// Random, the all-owned check and GetRandomBall.
    /// </summary>
    List<int> m_UnlockedBalls;
    List<int> m_RareBalls;
    List<int> m_EpicBalls;
    List<int> m_NormalBalls;

    public bool BringingBox;
    /// <summary>
    /// Runs 0 to 1 while the box arrives, to 2 as a pause, to 3 while it opens, then resets to 0.
    /// </summary>
    float m_BoxTimer;
    
    GameObject[] m_FactoryBoxes;
    GameObject m_CurrentBox;
    Class m_CurrentClass;

    ParticleSystem m_BallParticles;

    bool m_GoToFactory;
    bool m_GoBack;

    public void FindBallMenu()
    {
        // Leaves the menu hidden at the origin. Init switches it back on later, so this must run
        // first.
        BallMenu = GameObject.Find("CONSTANTS/BALL_MENU");
        BallMenu.transform.position = Vector3.zero;
        BallMenu.SetActive(false);
    }

    // Use this for initialization
    public void Init()
    {
        Debug.Log("INIT BALLS");

        // Shows the menu so the child lookups below can reach its objects.
        BallMenu.SetActive(true);

        m_UnlockedBalls = new List<int>();

        m_UnlockedBalls.Add(0);

        string discoveredballs = PlayerPrefs.GetString(BALLS_DISCOVERED);

        // Empty entries are dropped, so the trailing comma left by DiscoverBall adds nothing.
        // int.Parse throws if any entry is not a whole number.
        string[] split = discoveredballs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < split.Length; i++)
        {
            m_UnlockedBalls.Add(int.Parse(split[i]));
        }

        m_NormalBalls = new List<int>();
        m_RareBalls = new List<int>();
        m_EpicBalls = new List<int>();

        // Splits the 29 drawable balls: Epic 1 to 3, Normal 4–11, 13–15, 17–23 and 27–29 (21
        // balls), and Rare 12, 16 and 24–26 (5 balls). Ball 0 is in none of these lists, so it can
        // never be drawn.
        for (int i = 1; i < 4; i++)
        {
            m_EpicBalls.Add(i);
        }
        for (int i = 4; i < 12; i++)
        {
            m_NormalBalls.Add(i);
        }
        for (int i = 13; i < 16; i++)    
        {
            m_NormalBalls.Add(i);
        }
        for (int i = 17; i < 24; i++)    
        {
            m_NormalBalls.Add(i);
        }
        for (int i = 27; i < 30; i++)    
        {
            m_NormalBalls.Add(i);
        }

        m_RareBalls.Add(12);
        m_RareBalls.Add(16);
        m_RareBalls.Add(24);
        m_RareBalls.Add(25);
        m_RareBalls.Add(26);

        m_BallClass = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/Class").GetComponent<tk2dTextMesh>();
        m_BallName = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/Name").GetComponent<tk2dTextMesh>();
        m_BallNew = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/New").GetComponent<tk2dTextMesh>();

        m_Shelves = GameObject.Find("CONSTANTS/BALL_MENU/Selves/");
        m_Balls = GameObject.Find("CONSTANTS/BALL_MENU/Selves/Balls");

        m_BallParticles = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/BallParticles").GetComponent<ParticleSystem>();

        // The position in this array is the ball index used by every other array and list. Each
        // name must match an object name in the scene and the Ball-tagged collider names checked
        // in CheckInput.
        m_BallNames = new string[30] { "Tiger", "Cosmic", "Alien", "Bouncy", "FootBall", "BeachBall", "BasketBall", "TennisBall", "YinYang", "WoodBall",
                                        "Watermelon", "Smiley", "BabyMonster", "GrassBall", "RedStripes", "10-Ball", "BlueMonkey", "9-Ball", "Candy", "StarBall", "Pumpkin",
                                         "Checkers", "BaseBall", "StoneBall", "Pirate", "EyeBall", "DiscoBall", "8-Ball", "TennisBallDirty", "GolfBall" };

        m_ButtonCylinder = GameObject.Find("CONSTANTS/BALL_MENU/Button/ButtonCylinder");

        m_BallFactory = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory");
        m_ButtonHud = GameObject.Find("CONSTANTS/BALL_MENU/Button/coins");

        m_MainButton = GameObject.Find("CONSTANTS/BALL_MENU/Button/");

        m_ButtonHud.SetActive(false);

        m_DisplayBalls = new GameObject[30];
        m_Boxes = new GameObject[30];

        // Each display ball is found by its name alone, anywhere in the scene.
        for (int i = 0; i < m_DisplayBalls.Length; i++)
        {
            m_DisplayBalls[i] = GameObject.Find(m_BallNames[i]);
        }

        m_BallPositions = new Vector3[30];
      
        m_BallPositions[0] = new Vector3(-25, 2.2f, -4.5f);
        m_BallPositions[1] = new Vector3(-25, -0.8f, -4.5f);

        m_BallPositions[2] = new Vector3(-23, -0.8f, -4.5f);
        m_BallPositions[3] = new Vector3(-23, 2.2f, -4.5f);

        // The four epic-row slots, indices 0 to 3, sit in two columns at x -25 and -23 and get
        // yellow boxes.
        for (int i = 0; i < 4; i++)
        {
            m_Boxes[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BoxYellow")) as GameObject;
            m_Boxes[i].transform.parent = m_Balls.transform;
            m_Boxes[i].transform.position = m_BallPositions[i];
        }

        float x = -20;

        // Top row, indices 4 to 16, spaced 2 apart from x -20. Index 4 is at -20 and index 16 at
        // 4. Rare slots get blue boxes, the rest green.
        for (int i = 4; i < 17; i++)
        {
            m_BallPositions[i] = new Vector3(x, 2.2f, -4.5f);

            x = x + 2;

            if (i==12 || i ==16)
            {
                m_Boxes[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BoxBlue")) as GameObject;

                m_Boxes[i].transform.parent = m_Balls.transform;
                m_Boxes[i].transform.position = m_BallPositions[i];
            }
            else
            {
                m_Boxes[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BoxGreen")) as GameObject;

                m_Boxes[i].transform.parent = m_Balls.transform;
                m_Boxes[i].transform.position = m_BallPositions[i];
            }
        }

        x = -20;
        // Bottom row, indices 17 to 29, uses the same spacing at y -0.8. Index 17 is at -20 and
        // index 29 at 4.
        for (int i = 17; i < 30; i++)
        {
            m_BallPositions[i] = new Vector3(x, -0.8f, -4.5f);

            x = x + 2;

            if (i == 24 || i == 25 || i ==26)
            {
                m_Boxes[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BoxBlue")) as GameObject;

                m_Boxes[i].transform.parent = m_Balls.transform;
                m_Boxes[i].transform.position = m_BallPositions[i];
            }
            else
            {
                m_Boxes[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BoxGreen")) as GameObject;

                m_Boxes[i].transform.parent = m_Balls.transform;
                m_Boxes[i].transform.position = m_BallPositions[i];
            }
        }

        // Uncovers every owned ball by hiding the box at its index.
        for (int i = 0; i < m_UnlockedBalls.Count; i++)
        {
            m_Boxes[m_UnlockedBalls[i]].SetActive(false);
        }

        // With all 30 owned there is nothing left to draw, so the factory button is hidden.
        if (m_UnlockedBalls.Count == 30)
        {
            m_MainButton.SetActive(false);
        }

        m_FactoryBoxes = new GameObject[3];
        m_FactoryBoxes[0] = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/BoxGreen");
        m_FactoryBoxes[1] = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/BoxBlue");
        m_FactoryBoxes[2] = GameObject.Find("CONSTANTS/BALL_MENU/BallFactory/BoxYellow");
        for (int i = 0; i < m_FactoryBoxes.Length; i++)
        {
            m_FactoryBoxes[i].SetActive(false);
        }
        // Hidden only now: Find skips inactive objects, so its boxes above are looked up first.
        m_BallFactory.SetActive(false);

        GameManager.BallsDone = true;
    }

    /// <summary>
    /// Hides every shelf box but leaves m_UnlockedBalls and the saved list unchanged.
    /// </summary>
    public void UnlockBalls()
    {
        for (int i = 0; i < m_Boxes.Length; i++)
        {
            m_Boxes[i].SetActive(false);
        }
    }

    /// <summary>
    /// Appends the new index in the same comma-terminated form that Init parses back.
    /// </summary>
    void DiscoverBall(string name)
    {
        string discoveredballs =  PlayerPrefs.GetString(BALLS_DISCOVERED);

        PlayerPrefs.SetString(BALLS_DISCOVERED, discoveredballs + name + ",");

        // Adds m_DrawnBall rather than parsing name, so this only holds when name is the text form
        // of m_DrawnBall, as in BringBox.
        m_UnlockedBalls.Add(m_DrawnBall);

        Account.Instance.UncoverBall();
    }

    /// <summary>
    /// Slide may run in the same frame as another branch. The chain below then runs only one of the
    /// four, so taps are ignored while a reveal or fade is playing.
    /// </summary>
    public void Update()
    {
        if (BallMenu.activeSelf)
        {
            if (m_SwipedStages)
            {
                Slide();
            }
        }

        if (m_BallFactory.activeSelf)
        {
            AdsManager.Instance.Update();
            ShopManager.Instance.Update();
        }

        if (BringingBox)
        {
            BringBox();
        }
        else if (m_GoToFactory)
        {
            GoToFactory();
        }
        else if (m_GoBack)
        {
            GoBack();
        }
        else
        {
            CheckInput();
        }
    }

    /// <summary>
    /// Switches between shelves (false) and factory (true). The main ball is moved into view or
    /// below it, and the coin counter is reparented between the ball menu and the store. Ads are
    /// shown only in the factory, and the reveal texts are cleared on both paths.
    /// </summary>
    public void OpenFactory(bool yes)
    {
        m_InBallFactory = yes;

        m_ButtonHud.SetActive(yes);

        m_Shelves.SetActive(!yes);

        m_BallFactory.SetActive(yes);

        if (yes)
        {
            MenuManager.Instance.MainBall.transform.position = new Vector3(-21, 0.75f, -4.5f);

            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.BallFactory;

            //move coin counter
            ShopManager.Instance.TotalCoins.transform.parent = Instance.BallMenu.transform;
            ShopManager.Instance.RefreshMoney();

            AdsManager.Instance.Show();
        }
        else
        {
            MenuManager.Instance.MainBall.transform.position = new Vector3(-21, -4.6f, -4.5f);
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.Balls;

            //move coin counter
            ShopManager.Instance.TotalCoins.transform.parent = ShopManager.Instance.Store.transform;

            AdsManager.Instance.Hide();
        }

        m_BallClass.text = string.Empty;
        m_BallName.text = string.Empty;
        m_BallNew.text = string.Empty;
    }

    void CheckInput()
    {
        // Press: resets the swipe timers, then raycasts up to 100 units. If the ray misses,
        // m_Slide keeps its value from the previous touch.
        if (Input.GetMouseButtonDown(0))
        {
            m_SlideTimer = 0;
            m_SlideLerpTimer = 0;

            m_SwipedStages = false;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            if (UnityEngine.Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.name == "Button")
                {
                    // Lowers the button cylinder as a pressed look. Release sets it back to -5.
                    m_ButtonCylinder.transform.localPosition = new Vector3(m_ButtonCylinder.transform.localPosition.x, -5.15f, m_ButtonCylinder.transform.localPosition.z);
                }

                // Touching the slider, a ball or any box starts a possible drag. The hit x and the
                // shelf's current x are recorded as the drag origin.
                if (hit.collider.name == "Slider" ||
                    hit.collider.tag == "Ball" || hit.collider.name.Contains("Box"))
                {
                    m_Slide = true;

                    m_TapPosX = hit.point.x;

                    m_CurrentPos = m_Balls.transform.localPosition.x;

                    if (hit.collider.tag == "Ball")
                    {
                        TigerManager.Instance.SelectedRandom = false;

                        AudioManager.Instance.Play(AudioManager.GameAudio.Bubble, 1f);

                        hit.collider.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

                        // Finds the tapped ball's index by matching its collider name. With no
                        // match, m_BallIndex keeps its old value.
                        for (int i = 0; i < m_BallNames.Length; i++)
                        {
                            if (hit.collider.name == m_BallNames[i])
                            {
                                m_BallIndex = i;
                            }
                        }

                        m_ChoseBall = true;
                    }
                }
                else
                {
                    m_Slide = false;
                }
            }
        }

        // Drag: moves the shelf by the hit x offset from the tap, clamped to [-18, 1]. For
        // example, shelf at -5, tap at x 3 and finger now at x 0 give -8.
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (UnityEngine.Physics.Raycast(ray, out hit, 100.0f))
            {
                if (m_Slide)
                {
                    m_SlideTimer += Time.deltaTime * 10f;

                    m_DistanceX = hit.point.x - m_TapPosX;

                    float newpos = m_CurrentPos + m_DistanceX;

                    newpos = Mathf.Max(-18, newpos);
                    newpos = Mathf.Min(1, newpos);

                    if (!m_SwipedStages)
                    {
                        m_Balls.transform.localPosition = new Vector3(newpos, 0f, 0f);
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release counts as a swipe only if the shelf moved more than 0.1 from where the
            // touch began.
            if (Mathf.Abs(m_Balls.transform.localPosition.x - m_CurrentPos) > .1f)
            {
                if (m_Slide)
                {
                    m_SwipedStages = true;
                }
            }

            // Returns the last chosen ball to its resting scale. That may not be the object tapped
            // this time.
            m_DisplayBalls[m_BallIndex].transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
            m_ButtonCylinder.transform.localPosition = new Vector3(m_ButtonCylinder.transform.localPosition.x, -5f, m_ButtonCylinder.transform.localPosition.z);

            if (m_ChoseBall)
            {
                m_ChoseBall = false;

                AudioManager.Instance.Play(AudioManager.GameAudio.Bubble, 1.5f);

                TigerManager.Instance.BallName = m_BallNames[m_BallIndex];
                TigerManager.Instance.SwitchedBall = true;

                MenuManager.Instance.SwitchMenuBall(TigerManager.Instance.BallName);

                if (TigerManager.Instance.Paused && !RubberScript.Launched)
                {
                    TigerManager.Instance.ReloadBall();
                }

                // Indices 0 to 3 use the epic colour set 8 and rare indices use set 1, the same
                // values DrawBall passes for those classes.
                if (m_BallIndex == 0 || m_BallIndex == 1 || m_BallIndex == 2 || m_BallIndex == 3)
                {
                    m_BallClass.color = new Color(1f, 0.75f, 0f, 1);

                    TransitionManager.Instance.ChangeColours(8);
                }
                else if (m_BallIndex == 12 || m_BallIndex == 16 || m_BallIndex == 24 || m_BallIndex == 25 || m_BallIndex == 26)
                {
                    m_BallClass.color = Color.blue;

                    TransitionManager.Instance.ChangeColours(1);
                }
                else
                {
                    TransitionManager.Instance.ChangeColours(0);
                }
            }

            Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit2;

            if (UnityEngine.Physics.Raycast(ray2, out hit2, 100.0f))
            {
                // Swipe release: a positive drag (rightwards) moves to page 0 and a negative one
                // to page 1. The target becomes x 0 or -17. For example, 4 units in 0.2 s gives
                // m_SlideTimer 2 and a speed of 2.
                if (m_SwipedStages && m_Slide)
                {
                    m_CurrentPos = m_Balls.transform.localPosition.x;
                    m_DistanceX = hit2.point.x - m_TapPosX;
                    m_SlideSpeed = Mathf.Abs(m_DistanceX / m_SlideTimer);
                    m_SlideTimer = 0;

                    if (m_DistanceX > 0)
                    {
                        m_Index--;
                        m_Index = Mathf.Max(0, m_Index);
                    }
                    else
                    {
                        m_Index++;
                        m_Index = Mathf.Min(1, m_Index);
                    }

                    m_SlideTarget = new Vector3(-17 * m_Index, 0f, 0f);
                }
                else
                {
                    if (hit2.collider.name == "TOTALCOINS")
                    {
                        AudioManager.Instance.PlayClick();

                        WentToCoins = true;
                        ShopManager.Instance.GoToCoinShop = true;
                    }
                    else if (hit2.collider.name == "Random")
                    {
                        // Random mode is switched on only when more than the default ball is
                        // owned. The menu ball shows "Random" either way.
                        if (m_UnlockedBalls.Count > 1)
                        {
                            TigerManager.Instance.SelectedRandom = true;
                            TigerManager.Instance.SwitchedBall = true;

                            Debug.Log("RANDOM");
                        }

                        m_BallClass.text = string.Empty;
                        TransitionManager.Instance.ChangeColours(0);

                        MenuManager.Instance.SwitchMenuBall("Random");
                    }

                    else if (hit2.collider.name == "Button")
                    {
                        AudioManager.Instance.PlayClick();

                        if (!m_InBallFactory)
                        {
                            m_GoToFactory = true;
                        }
                        else
                        {
                            // The 500 coins are taken before DrawBall runs, and the draw itself
                            // cannot fail.
                            if (Account.Instance.Money < 500)
                            {
                                ShopManager.Instance.ZoomMoney();
                            }
                            else
                            {
                                AudioManager.Instance.Play(AudioManager.GameAudio.BallDrums, 0);
                                Account.Instance.RemoveMoney(500);

                                DrawBall();
                            }

                        }
                    }
                }
            }
        }
    }

    void DrawBall()
    {
        // Random.Range(0, 100) returns 0 to 99. So 98–99 is Epic (2%), 90–97 is Rare (8%), and
        // 0–89 is Normal (90%).
        int rand = UnityEngine.Random.Range(0, 100);
        int randBox = 0;

        if (rand >= 98)   //2   Epic
        {
            TransitionManager.Instance.ChangeColours(8);

            randBox = UnityEngine.Random.Range(0, m_EpicBalls.Count);

            m_DrawnBall = m_EpicBalls[randBox];
            m_CurrentBox = m_FactoryBoxes[2];
            m_CurrentClass = BallManager.Class.Epic;
        }
        else if (rand >= 90 && rand < 98)     //8 Rare
        {
            TransitionManager.Instance.ChangeColours(1);

            randBox = UnityEngine.Random.Range(0, m_RareBalls.Count);

            m_DrawnBall = m_RareBalls[randBox];
            m_CurrentBox = m_FactoryBoxes[1];
            m_CurrentClass = BallManager.Class.Rare;
        }
        else if (rand < 90)     //  Normal
        {
            TransitionManager.Instance.ChangeColours(0);

            randBox = UnityEngine.Random.Range(0, m_NormalBalls.Count);

            m_DrawnBall = m_NormalBalls[randBox];
            m_CurrentBox = m_FactoryBoxes[0];
            m_CurrentClass = BallManager.Class.Normal;
        }


        // A repeat of the previous draw is rejected by drawing again recursively. Each retry calls
        // ChangeColours again, so the last call made always matches the class that is kept.
        if (m_DrawnBall == m_PreviousBallIndex)
        {
            DrawBall();
            return;
        }

        // While fewer than 7 balls are owned, balls already owned are also redrawn, so early draws
        // always give a new ball.
        if (m_UnlockedBalls.Count < 7)
        {
            for (int i = 0; i < m_UnlockedBalls.Count; i++)
            {
                if (m_UnlockedBalls[i] == m_DrawnBall)
                {
                    DrawBall();
                    return;
                }
            }
        }

        m_PreviousBallIndex = m_DrawnBall;

        // Hands over to BringBox. Update then stops handling input until the reveal ends.
        BringingBox = true;
    }

    /// <summary>
    /// Makes a ball the current one: uncovers its shelf box and passes its scene object name to
    /// TigerManager and the menu. A paused, unlaunched ball is reloaded so the change shows at
    /// once.
    /// </summary>
    void SwitchBall(int ball)
    {
        m_Boxes[ball].SetActive(false);

        TigerManager.Instance.SwitchedBall = true;

        TigerManager.Instance.BallName = m_DisplayBalls[ball].name;
        MenuManager.Instance.SwitchMenuBall(TigerManager.Instance.BallName);

        MenuManager.Instance.MainBall.transform.position = new Vector3(-21, 0.75f, -4.5f);

        TigerManager.Instance.SelectedRandom = false;

        if (TigerManager.Instance.Paused && !RubberScript.Launched)
        {
            TigerManager.Instance.ReloadBall();
        }
    }

    void Slide()
    {
        // At the start of an animation, a shelf past either end (x above 0 or below -17) skips the
        // overshoot. The timer jumps to 1.01 so it settles straight from m_CurrentPos.
        if (m_SlideLerpTimer == 0)
        {
            if (m_Balls.transform.localPosition.x > 0f ||
                m_Balls.transform.localPosition.x < -17)
            {
                m_SlideLerpTimer = 1.01f;
            }
        }

        if (m_SlideLerpTimer < 1)
        {
            // The overshoot aims 1 unit past the target in the swipe direction. Its rate is speed
            // minus timer times the integer part of speed, so it slows as it nears 1. For example,
            // speed 3.5 at timer 0.5 advances 2 per second.
            m_SlideLerpTimer = Mathf.Min(1f, m_SlideLerpTimer + Time.deltaTime * (m_SlideSpeed - m_SlideLerpTimer * (int)m_SlideSpeed));

            if (m_DistanceX > 0)
            {
                m_Balls.transform.localPosition = Vector3.Lerp(new Vector3(m_CurrentPos, 0, 0), new Vector3(m_SlideTarget.x + 1f, 0, 0), m_SlideLerpTimer);
            }
            else
            {
                m_Balls.transform.localPosition = Vector3.Lerp(new Vector3(m_CurrentPos, 0, 0), new Vector3(m_SlideTarget.x - 1f, 0, 0), m_SlideLerpTimer);
            }
        }
        // The exact equality holds because Mathf.Min clamps to 1. The overshoot end point is taken
        // as the start of the settle phase.
        if (m_SlideLerpTimer == 1f)
        {
            m_SlideLerpTimer = 1.01f;

            m_CurrentPos = m_Balls.transform.localPosition.x;
        }
        if (m_SlideLerpTimer > 1)
        {
            m_SlideLerpTimer = Mathf.Min(2f, m_SlideLerpTimer + Time.deltaTime * m_SlideSpeed);

            // The settle phase runs at a constant rate of m_SlideSpeed per second, back from the
            // overshoot to the target.
            m_Balls.transform.localPosition = Vector3.Lerp(new Vector3(m_CurrentPos, 0, 0), new Vector3(m_SlideTarget.x, 0, 0), m_SlideLerpTimer - 1f);
        }
        // At the end, the timer resets and both swipe flags clear, so the next touch starts fresh.
        if (m_SlideLerpTimer == 2f)
        {
            m_SlideLerpTimer = 0;

            m_SwipedStages = false;
            m_Slide = false;
        }
    }

    /// <summary>
    /// Driven each frame by Update while BringingBox is set. The phase boundaries 1, 2 and 3 are
    /// hit exactly because each step is clamped with Mathf.Min.
    /// </summary>
    void BringBox()
    {
        // At timer 0 the box for the drawn class is shown at double size.
        if (m_BoxTimer == 0)
        {
            m_CurrentBox.SetActive(true);

            m_CurrentBox.transform.localScale = new Vector3(2, 2, 2);

        }
        // Phase 1, lasting 0.5 s: the box slides from x -35 to -21 while the main ball leaves to x
        // -5 and the texts shrink. The HUD lerp runs at 1.5 times the rate, so the HUD is gone by
        // timer 0.67.
        if (m_BoxTimer < 1)
        {
            m_BoxTimer = Mathf.Min(1, m_BoxTimer + Time.deltaTime * 2f);

            m_CurrentBox.transform.position = Vector3.Lerp(new Vector3(-35, 1, -4.5f), new Vector3(-21, 1, -4.5f), m_BoxTimer);

            MenuManager.Instance.MainBall.transform.position = Vector3.Lerp(new Vector3(-21, 0.75f, -4.5f), new Vector3(-5, 0.75f, -4.5f), m_BoxTimer);

            m_BallClass.scale = Vector3.Lerp(Vector3.one, Vector3.zero, m_BoxTimer);
            m_BallName.scale = Vector3.Lerp(Vector3.one, Vector3.zero, m_BoxTimer);
            m_BallNew.scale = Vector3.Lerp(Vector3.one, Vector3.zero, m_BoxTimer);

            m_ButtonHud.transform.localScale = Vector3.Lerp(new Vector3(1.6f, 1.6f, 1), Vector3.zero, m_BoxTimer * 1.5f);
        }

        //Move box

        if (m_BoxTimer == 1)
        {
            // Moved to 1.01 so this step runs once. The main ball is hidden and put back at its
            // factory spot, ready for the ball that SwitchBall sets.
            m_BoxTimer = 1.01f;

            MenuManager.Instance.MainBall.SetActive(false);
            MenuManager.Instance.MainBall.transform.position = new Vector3(-21, 0.75f, -4.5f);
        }
        if (m_BoxTimer > 1 && m_BoxTimer < 2)
        {
            // Phase 2 is a pause of about 0.67 s (rate 1.5).
            m_BoxTimer = Mathf.Min(2, m_BoxTimer + Time.deltaTime * 1.5f);
        }

        //Open box

        if (m_BoxTimer == 2f)
        {
            // Reveal: shows the name and sets the class label and the particle colour, then makes
            // the drawn ball current.
            m_BallName.text = m_BallNames[m_DrawnBall];

            switch (m_CurrentClass)
            {
                case(Class.Normal):
                {
                        m_BallClass.text = string.Empty;

                        m_BallParticles.startColor = new Color(0f, 1f, 0.5f, 1f);
                        break;
                }
                case (Class.Rare):
                {
                        m_BallClass.text = "Rare!";
                        m_BallClass.color = Color.blue;

                        m_BallParticles.startColor = new Color(0f, 1f, 1f, 1f);
                        break;
                }
                case (Class.Epic):
                {
                        m_BallClass.text = "EPIC!";
                        m_BallClass.color = new Color(1f, 0.75f, 0f, 1);

                        m_BallParticles.startColor = new Color(1f, 0.75f, 0f, 1);
                        break;
                }
            } 

            m_BallParticles.Play();

            SwitchBall(m_DrawnBall);

            // The timer is moved past 2 before the owned check, so the early return below still
            // lets the animation go on next frame.
            m_BoxTimer = 2.01f;

            for (int i = 0; i < m_UnlockedBalls.Count; i++)
            {
                if (m_UnlockedBalls[i] == m_DrawnBall)
                {
                    m_BallNew.text = string.Empty;
                    return;
                }
            }

            m_BallNew.text = "New!";
            // New balls are saved by their numeric index in text form, which DiscoverBall adds to
            // the owned list.
            DiscoverBall(string.Empty + m_DrawnBall);
        }

        // Phase 3, lasting about 0.33 s: the texts and the HUD grow back while the box shrinks to
        // nothing.
        if (m_BoxTimer > 2)
        {
            m_BoxTimer = Mathf.Min(3, m_BoxTimer + Time.deltaTime * 3);

            m_BallClass.scale = Vector3.Lerp(Vector3.zero, Vector3.one, m_BoxTimer - 2);
            m_BallName.scale = Vector3.Lerp(Vector3.zero, Vector3.one, m_BoxTimer - 2);
            m_BallNew.scale = Vector3.Lerp(Vector3.zero, Vector3.one, m_BoxTimer - 2);

            m_CurrentBox.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 2), Vector3.zero, m_BoxTimer - 2);
            m_ButtonHud.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.6f, 1.6f, 1f), m_BoxTimer - 2);
        }

        // End: clears BringingBox so Update handles input again, and hides the factory button once
        // all 30 are owned.
        if (m_BoxTimer == 3)
        {
            m_BoxTimer = 0;
            
            BringingBox = false;

            m_CurrentBox.SetActive(false);

            if (m_UnlockedBalls.Count == 30)
            {
                m_MainButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fades the camera overlay to black over about 1/7 s, opens the factory at full black, then
    /// fades back. m_LerpTimer is shared with GoBack, which is safe only because Update runs one of
    /// them at a time.
    /// </summary>
    void GoToFactory()
    {
        if (m_LerpTimer < 1)
        {
            m_LerpTimer = Mathf.Min(1, m_LerpTimer + Time.deltaTime * 7f);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1)
        {
            // Set just past 1 so OpenFactory runs once and the fade-out branch takes over.
            m_LerpTimer = 1.1f;

            OpenFactory(true);
        }
        if (m_LerpTimer > 1)
        {
            m_LerpTimer = Mathf.Min(2, m_LerpTimer + Time.deltaTime * 7f);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1);
        }
        if (m_LerpTimer == 2)
        {
            m_GoToFactory = false;
            m_LerpTimer = 0;
        }
    }

    /// <summary>
    /// Mirror of GoToFactory that returns to the shelves at full black. It is started by
    /// ReturnFromFactory and resets m_LerpTimer to 0 when finished.
    /// </summary>
    void GoBack()
    {
        if (m_LerpTimer < 1)
        {
            m_LerpTimer = Mathf.Min(1, m_LerpTimer + Time.deltaTime * 7f);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }

        if (m_LerpTimer == 1)
        {
            OpenFactory(false);

            m_LerpTimer = 1.1f;
        }
        if (m_LerpTimer > 1)
        {
            m_LerpTimer = Mathf.Min(2, m_LerpTimer + Time.deltaTime * 7f);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1);
        }
        if (m_LerpTimer == 2)
        {
            m_GoBack = false;
            m_LerpTimer = 0;
        }
    }

    /// <summary>
    /// Picks uniformly over entries of m_UnlockedBalls and returns that ball's name. The list
    /// always holds index 0 after Init, so it is never empty then.
    /// </summary>
    public string GetRandomBall()
    {
        int rand = UnityEngine.Random.Range(0, m_UnlockedBalls.Count);

        rand = m_UnlockedBalls[rand];

        return m_BallNames[rand];
    }

    /// <summary>
    /// Owned count, including the default ball 0.
    /// </summary>
    public int GetNumOfBalls()
    {
        return m_UnlockedBalls.Count;
    }

    /// <summary>
    /// Only sets a flag. The fade runs on later Update calls once no box reveal or factory fade is
    /// active.
    /// </summary>
    public void ReturnFromFactory()
    {
        m_GoBack = true;
    }
}
