/*
 * Drives the in-run HUD as one lazily created object. Init finds the HUD objects by path and must
 * run before Update or SetHudPositions; it then sets GameManager.HudDone. Each Update first hands
 * over to TigerManager.EndRun once the run is over and transitions are idle, then shows a one-time
 * thank-you popup after a review. After that it acts on CurrentState: Idle polls button taps,
 * while BringHud and RemoveHud slide the HUD in or out. Both slides share m_LerpTimer. The public
 * counters are run state that other classes read and write, and RefreshHud copies the score, lives
 * and bombs into the texts.
 */
using UnityEngine;

/// <summary>
/// The display during a run and its buttons.
/// </summary>
public class HUDManager
{
    private static HUDManager s_Instance;

    public enum State
    {
        Idle,
        BringHud,
        RemoveHud
    }

    /// <summary>
    /// Other classes set BringHud or RemoveHud. MoveHud returns the state to Idle when the slide
    /// ends.
    /// </summary>
    public State CurrentState;
    public int CurrentScore;
    public int CoinsNum;
    public int CoinsSpent;
    public int HeartsCollected;
    public int BombsThrown;
    public int BombsCollected;
    public int CoinflipsWon;
    public int LivesNum;
    public int BombsNum;
    /// <summary>
    /// Bought lives and bombs wait here until AddLifes or AddBombs moves them into the run and
    /// zeroes them, so a second call adds nothing.
    /// </summary>
    public int ExtraLives;
    public int ExtraBombs;
    public GameObject Lives;
    public GameObject Bombs;
    public GameObject DanceDude;
    public GameObject FtLeaderboard;
    public bool JustReviewed;
    public bool WentToShop;
    public bool WentToCheckpoints;

    private GameObject m_MainHud;
    private GameObject m_MapButton;
    private GameObject m_AdButton;
    private tk2dTextMesh m_ScoreText;
    private tk2dTextMesh m_LivesText;
    private tk2dTextMesh m_BombsText;
    private Vector3 m_HudPos;
    private Vector3 m_HudOutPos;
    /// <summary>
    /// Shared by both slides. A value of 0 means a slide has not started yet, which is what
    /// triggers BringHud's and RemoveHud's one-time setup.
    /// </summary>
    private float m_LerpTimer;

    public static HUDManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new HUDManager();
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        m_MainHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD");
        Lives = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/LIVES");
        Bombs = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/BOMBS");
        m_MapButton = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/HUD_MAP");
        m_AdButton = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/HUD_AD");
        DanceDude = GameObject.Find("/CONSTANTS/HUD/DanceDude");
        FtLeaderboard = GameObject.Find("/CONSTANTS/HUD/FT_Leaderboard");

        m_ScoreText = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/SCORE").GetComponent<tk2dTextMesh>();
        m_LivesText = Lives.GetComponent<tk2dTextMesh>();
        m_BombsText = Bombs.GetComponent<tk2dTextMesh>();

        // SetHudPositions places m_MainHud, so it must follow the Find calls above.
        SetHudPositions();
        GameManager.HudDone = true;
    }

    /// <summary>
    /// Runs in GameState.MainGame only.
    /// </summary>
    public void Update()
    {
        // The game-over sequence ends with the floor closed and TransitionManager idle.
        if (TransitionManager.Instance.CurrentState == TransitionManager.State.Idle && TigerManager.Instance.GameOver)
        {
            TigerManager.Instance.EndRun();
            return;
        }

        if (JustReviewed)
        {
            JustReviewed = false;
            TutorialManager.Instance.SetupPopUp(TutorialManager.Type.ThankYou, string.Empty, 1.0f);
        }

        switch (CurrentState)
        {
            case State.Idle:
                CheckInput();
                break;
            case State.BringHud:
                BringHud();
                break;
            case State.RemoveHud:
                RemoveHud();
                break;
        }
    }

    public void SetHudPositions()
    {
        m_HudPos = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain);
        // The hidden position is 5 units above the shown one. At aspect ratio 1, HudMain gives
        // (0.5, 12, 0) shown and (0.5, 17, 0) hidden.
        m_HudOutPos = new Vector3(m_HudPos.x, m_HudPos.y + 5.0f, m_HudPos.z);
        m_MainHud.transform.position = m_HudPos;
    }

    public void RefreshHud()
    {
        // Concatenating with an empty string turns the int into text.
        m_ScoreText.text = CurrentScore + string.Empty;
        m_LivesText.text = LivesNum + string.Empty;
        m_BombsText.text = BombsNum + string.Empty;
    }

    /// <summary>
    /// The extra lives bought in the shop join the run (at a checkpoint).
    /// </summary>
    public void AddLifes()
    {
        LivesNum += ExtraLives;
        ExtraLives = 0;
        RefreshHud();
    }

    public void AddBombs()
    {
        BombsNum += ExtraBombs;
        ExtraBombs = 0;
        RefreshHud();
    }

    /// <summary>
    /// The rewarded ad's reward (AdsManager source 0): one more life.
    /// </summary>
    public void GiveReward()
    {
        // Adds straight to the run's lives, unlike bought lives, which wait in ExtraLives.
        LivesNum++;
        RefreshHud();
        AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 1.0f);
    }

    private void BringHud()
    {
        // The timer is still 0 only on the slide's first frame, so the buttons are set once per
        // slide.
        if (m_LerpTimer == 0.0f)
        {
            // The level map and the level's leaderboard are free throws' buttons; lives from an ad
            // only count in the main mode.
            bool freeThrows = TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows;
            m_MapButton.SetActive(freeThrows);
            FtLeaderboard.SetActive(freeThrows);
            m_AdButton.SetActive(!freeThrows);
        }

        // Slides from the hidden position down to the shown one.
        MoveHud(m_HudOutPos, m_HudPos);
    }

    private void RemoveHud()
    {
        if (m_LerpTimer == 0.0f)
        {
            FtLeaderboard.SetActive(false);
        }

        MoveHud(m_HudPos, m_HudOutPos);
    }

    /// <summary>
    /// Slides the HUD over half a second, then goes back to Idle.
    /// </summary>
    private void MoveHud(Vector3 from, Vector3 to)
    {
        if (m_LerpTimer < 1.0f)
        {
            // Doubling Time.deltaTime makes the timer reach 1 in half a second, about 30 frames at
            // 60 per second. Mathf.Min makes it land on exactly 1 so the check below can match.
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 2.0f);
            m_MainHud.transform.position = Vector3.Lerp(from, to, m_LerpTimer);
        }

        // This check sits outside the block above, so the final position at 1 is applied in the
        // same frame before the timer resets.
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;
        }
    }

    private void CheckInput()
    {
        // Like Escape, the buttons wait for the transitions to end.
        if (!Input.GetMouseButtonUp(0) || TigerManager.Instance.Paused || TigerManager.Instance.GameOver
            || TransitionManager.Instance.CurrentState != TransitionManager.State.Idle || !TransitionManager.Instance.LevelLanded)
        {
            return;
        }

        // Taps are read on button release and cast from the main camera up to 100 units.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100))
        {
            // Only the collider names below react. Any other hit is ignored.
            switch (hit.collider.name)
            {
                case "HUD_SHOP":
                    // MenuManager.HandleBackButton brings the player back to the paused run.
                    AudioManager.Instance.PlayClick();
                    WentToShop = true;
                    // The run is paused before the camera heads for the shop, so play does not
                    // continue behind it.
                    TigerManager.Instance.PauseGame();
                    CameraManager.Instance.SetState(CameraManager.State.GoToShop);
                    break;

                case "HUD_MAP":
                    AudioManager.Instance.PlayClick();
                    WentToCheckpoints = true;
                    TigerManager.Instance.PauseGame();
                    CameraManager.Instance.SetState(CameraManager.State.GoToCheckpoints);
                    // Unlike the shop, this also switches GameManager's state to Checkpoints.
                    GameManager.CurrentGameState = GameManager.GameState.Checkpoints;
                    break;

                case "HUD_AD":
                    AudioManager.Instance.PlayClick();
                    // This button is active only outside free throws, as BringHud sets it.
                    AdsManager.Instance.ShowRewardedAd(0);
                    break;

                case "FT_Leaderboard":
                    LerpButtonManager.Instance.Set(LerpButtonManager.Button.FT_Leaderboard);
                    AudioManager.Instance.PlayClick();
                    GooglePlayManager.Instance.ShowFtLeaderboard();
                    break;
            }
        }
    }
}
