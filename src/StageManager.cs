using UnityEngine;

/// <summary>
/// The stages (checkpoints) and the checkpoint map screen.
/// </summary>
public class StageManager
{
    private static StageManager s_Instance;

    private const int NUM_STAGES = 11;
    private const int NUM_WORLDS = 20;
    private const int LEVELS_PER_WORLD = 5;

    public struct StageData
    {
        public int StartScore;
        public int FinishScore;
        public int[] Worlds;
        public bool Shuffled;
        public bool ExtraShuffled;
        public tk2dTextMesh LivesTextMesh;
        public tk2dTextMesh BombsTextMesh;
    }

    public StageData[] Stage;
    public bool ClickedOnCover;
    public bool ClickedOnBall;

    private GameObject m_Map;
    private GameObject m_LevelsMap;
    private GameObject[] m_StageObjects;
    private GameObject[] m_Covers;
    private tk2dTextMesh[] m_LivesTexts;
    private tk2dTextMesh[] m_BombsTexts;

    /// <summary>
    /// Free throws levels, indexed world * 5 + level.
    /// </summary>
    private GameObject[] m_LevelObjects;
    private MenuManager.Level[] m_Levels;

    public static StageManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new StageManager();
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        m_Map = GameObject.Find("/CONSTANTS/CHECKPOINTS");
        m_LevelsMap = GameObject.Find("/CONSTANTS/CHECKPOINTS/Levels");

        m_StageObjects = new GameObject[NUM_STAGES];
        m_Covers = new GameObject[NUM_STAGES];
        m_LivesTexts = new tk2dTextMesh[NUM_STAGES];
        m_BombsTexts = new tk2dTextMesh[NUM_STAGES];

        for (int i = 0; i < NUM_STAGES; i++)
        {
            string path = "/CONSTANTS/CHECKPOINTS/Stage" + i;
            m_StageObjects[i] = GameObject.Find(path);
            m_Covers[i] = GameObject.Find(path + "/Cover");
            m_LivesTexts[i] = GameObject.Find(path + "/Lives").GetComponent<tk2dTextMesh>();
            m_BombsTexts[i] = GameObject.Find(path + "/Bombs").GetComponent<tk2dTextMesh>();
        }

        m_LevelObjects = new GameObject[NUM_WORLDS * LEVELS_PER_WORLD];
        m_Levels = new MenuManager.Level[NUM_WORLDS * LEVELS_PER_WORLD];

        for (int world = 0; world < NUM_WORLDS; world++)
        {
            for (int level = 0; level < LEVELS_PER_WORLD; level++)
            {
                int index = world * LEVELS_PER_WORLD + level;
                string path = "/CONSTANTS/CHECKPOINTS/Levels/Level_" + world + "_" + level;
                m_LevelObjects[index] = GameObject.Find(path);
                m_Levels[index].Score = GameObject.Find(path + "/Score").GetComponent<tk2dTextMesh>();
                m_Levels[index].Stars = new Renderer[3];

                for (int star = 0; star < 3; star++)
                {
                    m_Levels[index].Stars[star] = GameObject.Find(path + "/Star" + (star + 1)).GetComponent<Renderer>();
                }
            }
        }

        SetupStages();
        m_Map.SetActive(false);
        GameManager.StageDone = true;
    }

    /// <summary>
    /// Builds the 11 stages with their worlds in order: stages 0 to 3 hold 25 goals on five worlds
    /// each, the stages from 100 on hold 50 goals and draw on all 20 worlds.
    /// </summary>
    public void SetupStages()
    {
        Stage = new StageData[NUM_STAGES];

        for (int i = 0; i < Stage.Length; i++)
        {
            if (i < 4)
            {
                Stage[i].StartScore = i * 25;
                Stage[i].FinishScore = Stage[i].StartScore + 25;
                Stage[i].Worlds = new int[LEVELS_PER_WORLD];
            }
            else
            {
                Stage[i].StartScore = 100 + (i - 4) * 50;
                Stage[i].FinishScore = Stage[i].StartScore + 50;
                Stage[i].Worlds = new int[NUM_WORLDS];
            }

            Stage[i].LivesTextMesh = m_LivesTexts[i];
            Stage[i].BombsTextMesh = m_BombsTexts[i];
        }

        RestoreWorldOrder();
    }

    /// <summary>
    /// Puts each stage's worlds back in play order; the shuffle flags are left to the caller.
    /// </summary>
    public void RestoreWorldOrder()
    {
        for (int i = 0; i < Stage.Length; i++)
        {
            // Stages 0 to 3 start at world 5i, the others at world 0.
            int firstWorld = i < 4 ? i * LEVELS_PER_WORLD : 0;

            for (int n = 0; n < Stage[i].Worlds.Length; n++)
            {
                Stage[i].Worlds[n] = firstWorld + n;
            }
        }
    }

    /// <summary>
    /// Shuffles the order of the stage's worlds (Fisher-Yates); the set of worlds stays the same.
    /// </summary>
    public void ShuffleStage(int stage)
    {
        int[] worlds = Stage[stage].Worlds;

        for (int n = worlds.Length - 1; n > 0; n--)
        {
            int swap = Random.Range(0, n + 1);
            int world = worlds[n];
            worlds[n] = worlds[swap];
            worlds[swap] = world;
        }
    }

    public void ActivateCheckpoints(bool activate)
    {
        if (!activate)
        {
            m_Map.SetActive(false);

            // On the way to the ball shelf the back button and the ball stay for the shelf.
            if (!ClickedOnBall)
            {
                MenuManager.Instance.ActivateBackButton(false);
                MenuManager.Instance.ParentBall(true);
            }
            return;
        }

        m_Map.SetActive(true);
        MenuManager.Instance.ActivateBackButton(true);
        MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.Checkpoints;
        GameManager.CurrentGameState = GameManager.GameState.Checkpoints;

        if (!MenuManager.Instance.StageMapSeen)
        {
            Account.Instance.SetStageMapViewed();
            MenuManager.Instance.StageMapSeen = true;
        }

        bool freeThrows = TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows;

        for (int i = 0; i < Stage.Length; i++)
        {
            m_StageObjects[i].SetActive(!freeThrows);

            int stageLives = Account.Instance.GetLivesAtStage(i);
            int stageBombs = Account.Instance.GetBombsAtStage(i);
            Stage[i].LivesTextMesh.text = stageLives > 0 ? string.Empty + stageLives : "X";
            Stage[i].BombsTextMesh.text = stageLives > 0 ? string.Empty + stageBombs : "X";
        }

        m_LevelsMap.SetActive(freeThrows);

        if (freeThrows)
        {
            SetupLevels();
        }
    }

    /// <summary>
    /// Shows the levels of the reached stages with their best and stars; the others are hidden.
    /// </summary>
    private void SetupLevels()
    {
        for (int world = 0; world < NUM_WORLDS; world++)
        {
            for (int level = 0; level < LEVELS_PER_WORLD; level++)
            {
                int index = world * LEVELS_PER_WORLD + level;
                m_LevelObjects[index].SetActive(Account.Instance.Highscore >= Stage[world / LEVELS_PER_WORLD].StartScore);

                float stars = 0.0f;

                if (LevelReached(world, level))
                {
                    m_Levels[index].Score.text = string.Empty + Account.Instance.GetLevelScore(world, level);
                    stars = Account.Instance.GetLevelStars(world, level);
                }
                else
                {
                    m_Levels[index].Score.text = string.Empty;
                }

                // Each star is full from a whole point, half from half a point.
                for (int star = 0; star < 3; star++)
                {
                    int material = 0;

                    if (stars >= star + 1.0f)
                    {
                        material = 2;
                    }
                    else if (stars >= star + 0.5f)
                    {
                        material = 1;
                    }

                    m_Levels[index].Stars[star].material = MenuManager.Instance.StarsMaterials[material];
                }
            }
        }
    }

    /// <summary>
    /// A level is reached once the main mode got there: its stage is reached and its number
    /// (world * 5 + level) is below the spots discovered or at most the best score.
    /// </summary>
    private bool LevelReached(int world, int level)
    {
        if (Account.Instance.Highscore < Stage[world / LEVELS_PER_WORLD].StartScore)
        {
            return false;
        }

        return world * LEVELS_PER_WORLD + level < Mathf.Max(Account.Instance.GetSpots(), Account.Instance.Highscore + 1);
    }

    public void Update()
    {
        // The popups (ReachBest) run here too, as the menu's update does not run on the map.
        TutorialManager.Instance.Update();

        // The ball shelf is up: the map goes while the screen is black.
        if (ClickedOnBall && m_Map.activeSelf && BallManager.Instance.BallMenu.activeSelf)
        {
            ActivateCheckpoints(false);
        }

        if (Input.GetMouseButtonUp(0) && MenuManager.Instance.CurrentAction == MenuManager.MenuAction.Idle)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.tag == "MenuBalls")
                {
                    AudioManager.Instance.PlayClick();
                    ClickedOnBall = true;
                    MenuManager.Instance.CurrentAction = MenuManager.MenuAction.GoToBalls;
                }
                else if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)
                {
                    CheckLevels(hit.collider.name);
                }
                else
                {
                    CheckCovers(hit.collider.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// A tap on a reached stage's cover selects that checkpoint and goes back to the menu.
    /// </summary>
    private void CheckCovers(GameObject tapped)
    {
        for (int i = 0; i < m_Covers.Length; i++)
        {
            if (tapped == m_Covers[i] && Account.Instance.Highscore >= Stage[i].StartScore)
            {
                AudioManager.Instance.PlayClick();
                MenuManager.Instance.SelectedCheckpoint = i;
                MenuManager.Instance.CheckpointPosition = i;
                ClickedOnCover = true;
                // A stage chosen during a run's trip goes to the menu, not back to the run.
                HUDManager.Instance.WentToCheckpoints = false;
                TransitionManager.Instance.ChangeColours(Stage[i].Worlds[0]);
                MenuManager.Instance.CurrentAction = MenuManager.MenuAction.ReturnFromCheckpoints;
                return;
            }
        }
    }

    /// <summary>
    /// A tap on a free throws level ("Level_world_level") starts it if reached, else tells where
    /// to find it.
    /// </summary>
    private void CheckLevels(string name)
    {
        if (!name.StartsWith("Level_"))
        {
            return;
        }

        string[] parts = name.Split('_');
        int world = int.Parse(parts[1]);
        int level = int.Parse(parts[2]);

        AudioManager.Instance.PlayClick();

        if (!LevelReached(world, level))
        {
            TutorialManager.Instance.SetupPopUp(TutorialManager.Type.ReachBest, string.Empty, 1.2f);
            return;
        }

        TigerManager.Instance.CurrentWorld = world;
        TigerManager.Instance.CurrentLevel = level;

        // From a run's trip the chosen level starts a new run instead of resuming the old one.
        if (HUDManager.Instance.WentToCheckpoints)
        {
            TigerManager.Instance.Paused = false;
            HUDManager.Instance.WentToCheckpoints = false;
        }

        TransitionManager.Instance.ChangeColours(world);
        AudioManager.Instance.Play(AudioManager.GameAudio.Reload, 0.0f);
        CameraManager.Instance.SetState(CameraManager.State.GoToGame);
    }
}
