using UnityEngine;

/// <summary>
/// The run: the ball, the levels, goals and misses, pause and game over.
/// </summary>
public class TigerManager
{
    private static TigerManager s_Instance;

    public enum GameMode
    {
        HighScore,
        FreeThrows,
        TimeAttack,
        InGameChallenge
    }

    public GameMode CurrentMode = GameMode.HighScore;
    public bool Paused;
    public bool GameOver;
    public bool NewStage;
    public bool NewWorld;
    public int CurrentWorld;
    public int CurrentLevel;
    public int CurrentStage;
    public int Combo;
    public GameObject Ball;
    public string BallName = "Tiger";
    public bool SelectedRandom;
    public bool SwitchedBall;
    public int ShotsThrown;
    public int ShotsMissed;
    public int PreviousHighscore;

    // The throw spot: below the camera's upper point, so a resting ball never moves the camera.
    private Vector3 m_BallStart = new Vector3(0.5f, 0.0f, -4.5f);
    private GameObject m_Shadow;
    private Vector3 m_SavedVelocity;
    private bool m_BallFrozen;

    public static TigerManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new TigerManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Runs before MenuManager.Init, which loads the menu ball by BallName.
    /// </summary>
    public void Init()
    {
        BallName = Account.Instance.GetChosenBall();
        SelectedRandom = BallName == "Random";
        m_Shadow = GameObject.Find("/CONSTANTS/OTHER/BallShadow");
        GameManager.TigerDone = true;
    }

    /// <summary>
    /// A new run: high score from the selected checkpoint, free throws on the chosen level.
    /// </summary>
    public void StartAgain()
    {
        if (CurrentMode == GameMode.FreeThrows)
        {
            HUDManager.Instance.CurrentScore = 0;
        }
        else
        {
            CurrentStage = MenuManager.Instance.SelectedCheckpoint;
            StageManager.StageData stage = StageManager.Instance.Stage[CurrentStage];
            CurrentWorld = stage.Worlds[stage.ExtraShuffled ? Random.Range(0, stage.Worlds.Length) : 0];
            CurrentLevel = 0;
            HUDManager.Instance.CurrentScore = StageManager.Instance.Stage[CurrentStage].StartScore;
        }

        // The extras bought in the shop join later, at a checkpoint.
        HUDManager.Instance.LivesNum = Account.Instance.GetLivesAtStage(CurrentStage) + ShopManager.Instance.BoughtLives;
        HUDManager.Instance.BombsNum = Account.Instance.GetBombsAtStage(CurrentStage);
        HUDManager.Instance.CoinsNum = 0;
        HUDManager.Instance.CoinsSpent = 0;

        Combo = 0;
        // A free-throws score is never a new main-mode best.
        PreviousHighscore = CurrentMode == GameMode.FreeThrows ? int.MaxValue : Account.Instance.Highscore;
        GameOver = false;
        NewStage = false;
        NewWorld = false;
        Paused = false;

        TransitionManager.Instance.Restart();

        HUDManager.Instance.RefreshHud();
        HUDManager.Instance.CurrentState = HUDManager.State.BringHud;
        GameManager.CurrentGameState = GameManager.GameState.MainGame;
    }

    public void PauseGame()
    {
        Paused = true;
        TransitionManager.Instance.Pause();

        // A ball in flight waits in the air until the run resumes.
        Rigidbody body = Ball.GetComponent<Rigidbody>();

        if (!body.isKinematic)
        {
            m_SavedVelocity = body.velocity;
            body.isKinematic = true;
            m_BallFrozen = true;
        }
    }

    public void ResumeGame()
    {
        // TransitionManager.Resume only restores the bodies while Paused is still set.
        TransitionManager.Instance.Resume();

        if (m_BallFrozen)
        {
            Rigidbody body = Ball.GetComponent<Rigidbody>();
            body.isKinematic = false;
            body.velocity = m_SavedVelocity;
            m_BallFrozen = false;
        }

        Paused = false;
        GameManager.CurrentGameState = GameManager.GameState.MainGame;
    }

    /// <summary>
    /// Called by TransitionManager.LoadNextLevel once the floor has closed. The level is the goals
    /// into the stage modulo 5, and every 5 goals bring the stage's next world.
    /// </summary>
    public void SetNextLevel()
    {
        // A challenge keeps the level that GenerateRandomChallenge picked.
        if (CurrentMode != GameMode.InGameChallenge)
        {
            StageManager.StageData[] stages = StageManager.Instance.Stage;
            int score = HUDManager.Instance.CurrentScore;
            int previousWorld = CurrentWorld;

            if (score >= stages[CurrentStage].FinishScore && CurrentStage < stages.Length - 1)
            {
                CurrentStage++;
                NewStage = true;
                SetStageBest();
            }

            int goals = score - stages[CurrentStage].StartScore;
            CurrentLevel = goals % 5;

            if (stages[CurrentStage].ExtraShuffled)
            {
                CurrentWorld = stages[CurrentStage].Worlds[Random.Range(0, stages[CurrentStage].Worlds.Length)];
            }
            else
            {
                CurrentWorld = stages[CurrentStage].Worlds[(goals / 5) % stages[CurrentStage].Worlds.Length];
            }

            // LoadNextLevel handles a new stage only inside its new world branch.
            NewWorld = NewStage || CurrentWorld != previousWorld;

            Account.Instance.SetSpots(score);

            // Beyond the previous best, each world's first level is a discovery.
            if (CurrentLevel == 0 && score > PreviousHighscore)
            {
                if (score == 100)
                {
                    TutorialManager.Instance.SetupPopUp(TutorialManager.Type.FinishedLevels, string.Empty, 1.0f);
                }
                else if (score < 100)
                {
                    TutorialManager.Instance.SetupPopUp(TutorialManager.Type.WorldDiscovered, string.Empty, 1.0f);
                }
            }
        }

        ReloadBall();
    }

    /// <summary>
    /// Puts the ball on the throw spot, resting, with the time scale and gravity that
    /// TransitionManager.OpenFloor raised put back. The same ball is kept unless another was chosen.
    /// </summary>
    public void ReloadBall()
    {
        if (Ball != null && SwitchedBall)
        {
            Object.Destroy(Ball);
            Ball = null;
        }
        SwitchedBall = false;

        if (Ball == null)
        {
            string ballName = BallName;

            // BallManager knows the owned balls only once the ball menu was opened.
            if (SelectedRandom)
            {
                ballName = GameManager.BallsDone ? BallManager.Instance.GetRandomBall() : "Tiger";
            }

            Ball = Object.Instantiate(Resources.Load("Prefabs/Balls/" + ballName)) as GameObject;
            Ball.name = "Ball";

            if (Ball.GetComponent<Rigidbody>() == null)
            {
                Ball.AddComponent<Rigidbody>();
            }
            if (Ball.GetComponent<RubberScript>() == null)
            {
                Ball.AddComponent<RubberScript>();
            }

            AudioManager.Instance.SetBallSound();
        }

        Rigidbody body = Ball.GetComponent<Rigidbody>();
        body.isKinematic = true;
        body.velocity = Vector3.zero;
        Ball.transform.position = m_BallStart;
        m_BallFrozen = false;
        RubberScript.Launched = false;

        ActivateShadow(true);

        Time.timeScale = 1.0f;
        Physics.gravity = new Vector3(0.0f, -9.81f, 0.0f);
    }

    /// <summary>
    /// In random mode a new random ball takes the place of the old one.
    /// </summary>
    public void DestroyBall()
    {
        Object.Destroy(Ball);
        Ball = null;

        if (SelectedRandom)
        {
            ReloadBall();
        }
    }

    public void WakeUpBall()
    {
        Rigidbody body = Ball.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.WakeUp();
    }

    public void ActivateShadow(bool activate)
    {
        m_Shadow.SetActive(activate);
    }

    /// <summary>
    /// Picks the next level among the spots reached in the main mode.
    /// </summary>
    public void GenerateRandomChallenge()
    {
        int spot = Random.Range(0, Mathf.Max(1, Account.Instance.GetSpots()));
        CurrentWorld = spot / 5;
        CurrentLevel = spot % 5;
    }

    /// <summary>
    /// Called by RubberScript when the ball goes through the basket.
    /// </summary>
    public void Goal()
    {
        Combo++;
        HUDManager.Instance.CurrentScore++;
        HUDManager.Instance.CoinsNum++;
        HUDManager.Instance.RefreshHud();
        Account.Instance.SetBestCombo(Combo);

        if (CurrentMode == GameMode.FreeThrows)
        {
            AudioManager.Instance.PlayBasketPop(1.0f);
            // The ball comes back on the same level.
            TransitionManager.Instance.Reload();
            return;
        }

        if (HUDManager.Instance.CurrentScore > Account.Instance.Highscore)
        {
            Account.Instance.Highscore = HUDManager.Instance.CurrentScore;
        }

        AudioManager.Instance.PlayBasketPop(1.0f + Mathf.Min(10, Combo) * 0.05f);
        TransitionManager.Instance.CurrentState = TransitionManager.State.OpenFloor;
    }

    /// <summary>
    /// Called by RubberScript when a throw lands on the floor without a goal.
    /// </summary>
    public void Miss()
    {
        Combo = 0;
        ShotsMissed++;

        // Free throws end at the first miss, keeping the level's best.
        if (CurrentMode == GameMode.FreeThrows)
        {
            Account.Instance.SetLevelScore(CurrentWorld, CurrentLevel, HUDManager.Instance.CurrentScore);
            TransitionManager.Instance.CurrentState = TransitionManager.State.GameOver;
            return;
        }

        HUDManager.Instance.LivesNum--;
        HUDManager.Instance.RefreshHud();

        if (HUDManager.Instance.LivesNum > 0)
        {
            TransitionManager.Instance.Reload();
        }
        else
        {
            TransitionManager.Instance.CurrentState = TransitionManager.State.GameOver;
        }
    }

    /// <summary>
    /// Called by HUDManager.Update once the game-over sequence is over.
    /// </summary>
    public void EndRun()
    {
        Account.Instance.AddMoney(HUDManager.Instance.CoinsNum);
        Account.Instance.Save();
        GameManager.CurrentGameState = GameManager.GameState.Menu;
        MenuManager.Instance.CurrentAction = MenuManager.MenuAction.BringMenu;
    }

    /// <summary>
    /// Keeps what the run brings into the new stage when it beats the stored best.
    /// </summary>
    private void SetStageBest()
    {
        int lives = HUDManager.Instance.LivesNum;
        int bombs = HUDManager.Instance.BombsNum;
        int bestLives = Account.Instance.GetLivesAtStage(CurrentStage);
        int bestBombs = Account.Instance.GetBombsAtStage(CurrentStage);

        TransitionManager.Instance.NewBestLives = lives > bestLives;
        TransitionManager.Instance.NewBestBombs = bombs > bestBombs;

        if (lives > bestLives || bombs > bestBombs)
        {
            Account.Instance.SetStageBest(CurrentStage, lives, bombs);
        }
    }
}
