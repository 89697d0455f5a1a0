/*
 * Runs the level-to-level and game-over animations as a frame-driven state machine: Update
 * dispatches on CurrentState to one handler, and each handler does its set-up on the frame its
 * timer is 0, lerps while the timer is below 1, and on reaching exactly 1 resets the timer and
 * picks the next state. A normal cycle goes OpenFloor, DropLevel, CloseFloor, then LoadNextLevel,
 * which chooses among RemoveBackPrint, PlaceBackPrint and BringLevel before returning to Idle.
 * GameOver hands off to CloseFloor. Colour fades and the checkpoint banner run beside the state
 * machine through their own flags and timers. Init must run first, and LoadLevels must run before
 * any level is instantiated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A lazily created singleton. All the transition handlers share m_Timer, so only one state
/// animates at a time, and each handler resets that timer to 0 when it leaves.
/// </summary>
public class TransitionManager
{
    #region Constructors, Singleton

    /// <summary>
    /// Per-world assets indexed by world number. Init fills the three materials for all 20 entries,
    /// and LoadLevels fills Level with five prefabs per world.
    /// </summary>
    public struct World
    {
        public GameObject[] Level;
        public Material Background;
        public Material Backprint;
        public Material Floor;
    }

    /// <summary>
    /// Idle does nothing in Update, so a transition only advances while a handler keeps setting the
    /// next state.
    /// </summary>
    public enum State
    {
        Idle,
        OpenFloor,
        DropLevel,
        CloseFloor,
        BringLevel,
        RemoveBackPrint,
        PlaceBackPrint,
        GameOver
    }

    public TransitionManager() { }

    private static TransitionManager s_Instance;

    /// <summary>
    /// Created on first access and never replaced after that, so every caller shares one set of
    /// fields.
    /// </summary>
    public static TransitionManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new TransitionManager();
            }
            return s_Instance;
        }
    }

    #endregion

    /// <summary>
    /// Caches scene objects by hierarchy path. Each path must exist, because GameObject.Find
    /// returns null for a missing one and the GetComponent or transform access that follows would
    /// then throw.
    /// </summary>
    public void Init()
    {
        m_Floor = GameObject.Find("/CONSTANTS/OTHER/Floor");
        m_FloorRenderer = m_Floor.GetComponent<Renderer>();

        m_FloorPos = m_Floor.transform.position;

        // The open-floor position is 40 units left of the rest position on x. OpenFloor and
        // SetGameOver slide the floor toward it, and CloseFloor slides it back.
        m_FloorTargetPos = new Vector3(m_Floor.transform.position.x - 40.0f, m_Floor.transform.position.y, m_Floor.transform.position.z);

        m_Skybox = GameObject.FindWithTag("SkyboxCam").GetComponent<Skybox>().material;

        m_Backprint = GameObject.Find("/CONSTANTS/HUD/BackPrint");
        // Only the x scale is kept. Every later scale lerp rebuilds the backprint as (size, size,
        // 0.01).
        m_BackprintSize = m_Backprint.transform.localScale.x;

        m_PlayButton = GameObject.Find("/CONSTANTS/OTHER/PLAY_Clone");
        // The clone and the original are hidden here. SetGameOver slides one in from below and the
        // other from above to the same point.
        m_PlayButtonClone = GameObject.Instantiate(m_PlayButton) as GameObject;

        m_Walls = GameObject.Find("/CONSTANTS/WALLS");
        m_WallsStartPos = m_Walls.transform.position;

        m_Checkpoint = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/CHECKPOINT_TEXT");
        m_Checkpoint.SetActive(false);

        BonusParticles = GameObject.Find("/CONSTANTS/PARTICLES/BonusParticles").GetComponentInChildren<ParticleSystem>();

        m_CheckpointParticles = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/CheckpointParticles").GetComponentInChildren<ParticleSystem>();

        if (m_PlayButtonClone != null)
        {
            m_PlayButtonClone.SetActive(false);
        }
        m_PlayButton.SetActive(false);

        LevelLanded = true;

        // The fixed count of 20 is why ChangeColours clamps world indices to 0..19.
        Worlds = new World[20];

        for (int i = 0; i < Worlds.Length; ++i)
        {
            Worlds[i].Background = Resources.Load("Levels/World " + i + "/Materials/BackGround") as Material;
            Worlds[i].Backprint = Resources.Load("Levels/World " + i + "/Materials/BackPrint") as Material;
            Worlds[i].Floor = Resources.Load("Levels/World " + i + "/Materials/LevelFloor") as Material;
        }

        // Picks a random starting world from those unlocked by highscore. Random.Range with ints
        // excludes its upper bound. For example, a highscore of 12 gives 12/5+1 = 3, so the world
        // is 0, 1 or 2. A highscore of 0 always gives world 0. Any highscore of 15 or more is
        // capped at 4, which gives worlds 0 to 3.
        int currentUnlock = Account.Instance.Highscore / 5 + 1;
        currentUnlock = Mathf.Min(4, currentUnlock);
        int rand = UnityEngine.Random.Range(0, currentUnlock);

        m_Skybox.SetColor("_Tint", Worlds[rand].Background.color);
        m_FloorRenderer.material = Worlds[rand].Floor;

        m_LivesHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/LIVES").GetComponent<tk2dTextMesh>();
        m_BombsHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/BOMBS").GetComponent<tk2dTextMesh>();

        // The HUD text starts in the same tint as the skybox, matching what ChangeMaterials keeps
        // in sync later.
        m_LivesHud.color = m_Skybox.GetColor("_Tint");
        m_BombsHud.color = m_Skybox.GetColor("_Tint");

        // Places the backprint 0.5 above the main menu button. m_BackPos records this spot as the
        // start point of SetGameOver's slide.
        m_Backprint.transform.position = new Vector3(0.0f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y + 0.5f, 0.0f) ;
        m_BackPos = m_Backprint.transform.position;
    }

    /// <summary>
    /// Loads 5 level prefabs for each of the 20 worlds. A missing path leaves that slot null, and
    /// ReloadLevel later instantiates from these slots. Setting the GameManager flag at the end
    /// marks the loading as done.
    /// </summary>
    public void LoadLevels()
    {
        for (int i = 0; i < Worlds.Length; ++i)
        {
            Worlds[i].Level = new GameObject[5];
            for (int j = 0; j < 5; ++j)
            {
                Worlds[i].Level[j] = Resources.Load("Levels/World " + i + "/" + j + "/Level") as GameObject;
            }
        }

        GameManager.LevelsLoaded = true;
    }

    /// <summary>
    /// Must be called once per frame by an owner. The state handler runs first, then the checkpoint
    /// banner and the colour fade, which can run while CurrentState is Idle.
    /// </summary>
    public void Update()
    {
        switch (CurrentState)
        {
            case State.Idle:
                break;
            case State.OpenFloor:
                OpenFloor();
                break;
            case State.DropLevel:
                DropLevel();
                break;
            case State.CloseFloor:
                CloseFloor();
                break;
            case State.BringLevel:
                BringLevel();
                break;
            case State.RemoveBackPrint:
                RemoveBackPrint();
                break;
            case State.PlaceBackPrint:
                PlaceBackPrint();
                break;
            case State.GameOver:
                SetGameOver();
                break;
        }

        if (m_ShowCheckpoint)
            ShowCheckpoint();

        if (m_ChangeMaterials)
            ChangeMaterials();
    }

    #region Public Functions

    /// <summary>
    /// An out-of-range world is logged but not rejected. It is clamped instead, so 25 becomes 19
    /// and -3 becomes 0. Zeroing m_MaterialsTimer makes ChangeMaterials capture the current colours
    /// on its next frame. A fade already in progress therefore restarts from its present blended
    /// colour.
    /// </summary>
    public void ChangeColours(int world)
    {
        if (world < 0 || world > 19)
        {
            Debug.LogError("Index Out Of Range , called for world " + world);
        }

        world = Mathf.Max(0, world);
        world = Mathf.Min(19, world);

        m_MaterialsTimer = 0.0f;
        m_ChangeMaterials = true;

        m_NextBackColor = Worlds[world].Background.color;
        m_NextFloorColor = Worlds[world].Floor.color;
    }

    /// <summary>
    /// Reads the live skybox tint, so during a fade this is the mid-blend colour.
    /// </summary>
    public Color GetColor()
    {
        return m_Skybox.GetColor("_Tint");
    }

    /// <summary>
    /// The index is not clamped here, unlike in ChangeColours, so it must be between 0 and 19.
    /// </summary>
    public Color GetColor(int world)
    {
        return Worlds[world].Background.color;
    }

    /// <summary>
    /// Fades the skybox tint and floor colour at a rate of 0.8 per second, so a fade takes about
    /// 1.25 s of scaled time. Mathf.Min clamps the timer to exactly 1.0, which lets the equality
    /// test below end the fade reliably.
    /// </summary>
    private void ChangeMaterials()
    {
        // A timer of 0 marks the first frame of a fade, when the start colours are captured for
        // the lerp.
        if (m_MaterialsTimer == 0.0f)
        {
            m_CurrentBackColor = GetColor();
            m_CurrentFloorColor = m_FloorRenderer.material.color;
        }

        if (m_MaterialsTimer < 1.0f)
        {
            m_MaterialsTimer = Mathf.Min(1.0f, m_MaterialsTimer + Time.deltaTime * 0.8f);

            m_Skybox.SetColor("_Tint", Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer));
            m_FloorRenderer.material.SetColor("_Color", Color.Lerp(m_CurrentFloorColor, m_NextFloorColor, m_MaterialsTimer));

            Color textColour = Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer);

            // Which text meshes follow the sky colour depends on the game state. In any other
            // state only the sky and floor change.
            if (GameManager.CurrentGameState == GameManager.GameState.MainGame)
            {
                m_LivesHud.color = textColour;
                m_BombsHud.color = textColour;
            } 
            else if (GameManager.CurrentGameState == GameManager.GameState.Checkpoints)
            {
                for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
                {
                    StageManager.Instance.Stage[i].LivesTextMesh.color = textColour;
                    StageManager.Instance.Stage[i].BombsTextMesh.color = textColour;
                    MenuManager.Instance.UnlockText.color = textColour;
                }
                MenuManager.Instance.UnlockText.color = textColour;
                MenuManager.Instance.StageLives.color = textColour;
                MenuManager.Instance.StageBombs.color = textColour;

            }
            else if (GameManager.CurrentGameState == GameManager.GameState.Menu)
            {
                MenuManager.Instance.UnlockText.color = textColour;
                MenuManager.Instance.StageLives.color = textColour;
                MenuManager.Instance.StageBombs.color = textColour;
            }
        }

        // Ends the fade and returns the timer to 0, so the next fade captures fresh start colours.
        if (m_MaterialsTimer == 1.0f)
        {
            m_ChangeMaterials = false;
            m_MaterialsTimer = 0.0f;
        }
    }

    #endregion

    #region Transition States

    /// <summary>
    /// Opens the floor in 0.25 s at rate 4. On the first frame it disables the floor collider so
    /// objects can fall through, and it computes the sound pitch. For example, GoalPitch 2 and
    /// Combo 3 give 1 + 0.2 + 0.3 = 1.5. In challenge mode the combo part is 0.
    /// </summary>
    private void OpenFloor()
    {
        if (m_Timer == 0.0f)
        {
            TigerManager.Instance.WakeUpBall();

            m_Floor.GetComponent<Collider>().enabled = false;

            m_GoalShadow = GameObject.FindWithTag("GoalShadow");

            if (m_GoalShadow != null)
            {
                m_GoalShadow.GetComponent<Renderer>().enabled = false;
            }

            m_ComboPitch = TigerManager.Instance.Combo * 0.1f;

            if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge)
                m_ComboPitch = 0.0f;

            AudioManager.Instance.Play(AudioManager.GameAudio.OpenFloor, 1.0f + (RubberScript.GoalPitch * 0.1f + m_ComboPitch));

            TigerManager.Instance.ActivateShadow(false);
            LevelLanded = false;

            // Raising timeScale also speeds up Time.deltaTime, so every later timer in this
            // transition advances faster. For example, SpeedBoost 1 gives 1.5x speed.
            Time.timeScale = 1.0f + RubberScript.SpeedBoost * 0.5f;
            Physics.gravity = new Vector3(0.0f, -40.0f, 0.0f);
        }

        if (m_Timer < 1.0f)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 4.0f);

            m_Floor.transform.position = Vector3.Lerp(m_FloorPos, m_FloorTargetPos, m_Timer);
        }

        // Moves only the kinematic bodies under a fresh parent, so DropLevel can lower them as one
        // group. The non-kinematic bodies in m_Bodies are handed to physics instead. m_RigidBodies
        // comes from ReloadLevel, which must have run.
        if (m_Timer == 1.0f)
        {
            m_Timer = 0.0f;

            m_ObjectsParent = new GameObject("ObjectsParent");

            for (int i = 0; i < m_RigidBodies.Length; ++i)
            {
                if (m_RigidBodies[i].isKinematic)
                    m_RigidBodies[i].transform.parent = m_ObjectsParent.transform;
            }

            if (m_Bodies != null)
            {
                foreach (Rigidbody body in m_Bodies)
                {
                    body.isKinematic = false;
                    body.WakeUp();
                }
            }

            CurrentState = State.DropLevel;
        }
    }

    /// <summary>
    /// Lowers the kinematic group 20 units in about 0.6 s at rate 1.65. When the game is over, the
    /// state is not advanced here.
    /// </summary>
    private void DropLevel()
    {
        if (m_Timer < 1.0f)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 1.65f);

            m_ObjectsParent.transform.position = Vector3.Lerp(Vector3.zero, new Vector3(0.0f, -20.0f, 0.0f), m_Timer);
        }

        if (m_Timer == 1.0f)
        {
            m_Timer = 0.0f;

            HUDManager.Instance.DanceDude.transform.parent = null;

            if (!TigerManager.Instance.GameOver)
            {
                CurrentState = State.CloseFloor;
            }
        }
    }

    /// <summary>
    /// Closes the floor at rate 3 after a game over, taking about 0.33 s, and at rate 4 otherwise,
    /// taking 0.25 s.
    /// </summary>
    private void CloseFloor()
    {
        if (m_Timer == 0.0f)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.OpenFloor, 1.0f + (RubberScript.GoalPitch * 0.1f + m_ComboPitch));
        }

        if (m_Timer < 1.0f)
        {
            if (TigerManager.Instance.GameOver)
            {
                m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 3.0f);
                m_Floor.transform.position = Vector3.Lerp(m_FloorTargetPos, m_FloorPos, m_Timer);
            }
            else
            {
                m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 4.0f);
                m_Floor.transform.position = Vector3.Lerp(m_FloorTargetPos, m_FloorPos, m_Timer);
            }
        }

        if (m_Timer == 1.0f)
        {
            m_Floor.GetComponent<Collider>().enabled = true;

            m_Timer = 0.0f;

            // Idle is set before LoadNextLevel, because LoadNextLevel may overwrite CurrentState
            // with the next transition. After a game over the state simply stays Idle.
            CurrentState = State.Idle;

            if (!TigerManager.Instance.GameOver)
                LoadNextLevel();
        }
    }

    /// <summary>
    /// Shrinks the backprint to nothing in about 0.67 s. On a new stage it hands over to the
    /// checkpoint banner, which later picks the next state itself. An extra-shuffled stage skips
    /// placing a new backprint.
    /// </summary>
    private void RemoveBackPrint()
    {
        if (m_Timer == 0.0f)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.RemoveBackprint, 0.0f);
        }

        if (m_Timer < 1.0f)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 1.5f);

            m_Backprint.transform.localScale = Vector3.Lerp(new Vector3(m_BackprintSize, m_BackprintSize, 0.01f), Vector3.zero, m_Timer);
        }

        if (m_Timer == 1.0f)
        {
            m_Timer = 0.0f;

            if (TigerManager.Instance.NewStage)
            {
                CurrentState = State.Idle;
                m_ShowCheckpoint = true;
            }
            else if (m_IsExtraShuffled)
            {
                CurrentState = State.BringLevel;
            }
            else {
                CurrentState = State.PlaceBackPrint;
            }
        }
    }

    /// <summary>
    /// Swaps in the current world's backprint material while the scale is 0, then grows it back
    /// over about 1.33 s at rate 0.75.
    /// </summary>
    private void PlaceBackPrint()
    {
        if (m_Timer == 0.0f)
        {
            //  PUT NEW BACKPRINT ON
            m_Backprint.GetComponent<Renderer>().material = Worlds[TigerManager.Instance.CurrentWorld].Backprint;
            BonusParticles.transform.position = m_Backprint.transform.position;
            BonusParticles.Play();

            AudioManager.Instance.Play(AudioManager.GameAudio.Paint, 0.0f);

            m_Backprint.transform.localScale = Vector3.zero;
        }

        if (m_Timer < 1.0f)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 0.75f);

            m_Backprint.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(m_BackprintSize, m_BackprintSize, 0.01f), m_Timer);
        }

        if (m_Timer == 1.0f)
        {
            m_Timer = 0.0f;

            CurrentState = State.BringLevel;
        }
    }

    /// <summary>
    /// Drops the new level from y 8 to the origin while growing it from zero scale. The rate is 2 ×
    /// Analysis.ScalingValue, so a value of 1 takes 0.5 s. At the end it releases the bodies and
    /// dancers frozen by LoadNextLevel, marks the level landed and unpauses the game. For the
    /// listed worlds it reloads the ball, unless random selection is on, in which case the ball is
    /// destroyed.
    /// </summary>
    private void BringLevel()
    {
        if (m_Timer == 0.0f)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.BringLevel, 0.0f);

            m_GoalShadow = GameObject.FindWithTag("GoalShadow");

            if (m_GoalShadow != null)
            {
                m_GoalShadow.GetComponent<Renderer>().enabled = false;
            }
        }

        if (m_Timer < 1.0f)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 2.0f * Analysis.ScalingValue);
            m_Level.transform.position = Vector3.Lerp(new Vector3(0.0f, 8.0f, 0.0f), Vector3.zero, m_Timer);
            m_Level.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_Timer);
        }

        if (m_Timer == 1.0f)
        {
            int currentWorld = TigerManager.Instance.CurrentWorld;
            m_Timer = 0.0f;

            if (m_Bodies != null)
            {
                foreach (Rigidbody body in m_Bodies)
                {
                    body.isKinematic = false;
                    body.WakeUp();
                }
            }

            if (m_Dancers != null && m_Dancers.Length > 0)
            {
                foreach (Dance dance in m_Dancers)
                {
                    dance.enabled = true;
                }
            }

            LevelLanded = true;
            CurrentState = State.Idle;
            TigerManager.Instance.Paused = false;

            if (m_GoalShadow != null)
            {
                m_GoalShadow.GetComponent<Renderer>().enabled = true;
            }

            if (TigerManager.Instance.SelectedRandom)
            {
                TigerManager.Instance.DestroyBall();
            }
            else if (currentWorld == 11 || currentWorld == 12 || currentWorld == 17 || currentWorld == 6 || currentWorld == 13
                || currentWorld == 2 || currentWorld == 19 || currentWorld == 16)
            {
                TigerManager.Instance.ReloadBall();
            }
        }
    }

    /// <summary>
    /// Animates the checkpoint banner on its own timer from 0 to 4. From 0 to 1 it grows to 2x.
    /// From 1 to 2 it holds. At 2 it picks the next transition state and either prepares the "New
    /// Best !" clone or grants one extra life or bomb. From 2 to 3 the banner shrinks. At 3 the
    /// sequence either ends or plays the reward particles, and from 3 to 4 the clone shrinks away.
    /// </summary>
    private void ShowCheckpoint()
    {
        if (m_CheckpointTimer == 0.0f)
        {
            m_CheckpointParticles.Play();

            // NewStage is cleared at once, so RemoveBackPrint will not restart the banner while it
            // is showing.
            TigerManager.Instance.NewStage = false;
            AudioManager.Instance.Play(AudioManager.GameAudio.Checkpoint, 1.0f);

            m_Checkpoint.SetActive(true);
            m_CheckpointClone = GameObject.Instantiate(m_Checkpoint) as GameObject;
            // The clone is parked at z 100 until step 2 either positions it for a new best or
            // destroys it.
            m_CheckpointClone.transform.position = new Vector3(0.0f, 0.0f, 100.0f);
        }

        if (m_CheckpointTimer < 1.0f)
        {
            m_CheckpointTimer = Mathf.Min(1.0f, m_CheckpointTimer + Time.deltaTime * 0.85f);

            m_Checkpoint.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.0f, 2.0f, 2.0f), m_CheckpointTimer);
        }

        if (m_CheckpointTimer == 1.0f)
        {
            // Steps just past 1, so the hold from 1 to 2 below runs.
            m_CheckpointTimer = 1.01f;
        }

        if (m_CheckpointTimer > 1.0f && m_CheckpointTimer < 2.0f)
        {
            m_CheckpointTimer = Mathf.Min(2.0f, m_CheckpointTimer + Time.deltaTime * 2.0f);
        }

        if (m_CheckpointTimer == 2.0f)
        {
            // The next state is set here while the banner keeps animating. An extra-shuffled stage
            // goes straight to BringLevel.
            if (m_IsExtraShuffled)
            {
                CurrentState = State.BringLevel;
            }
            else
            {
                CurrentState = State.PlaceBackPrint;
            }

            // Stepping just past 2 means the equal-to-2 block runs only once, and the shrink phase
            // from 2 to 3 starts next frame.
            m_CheckpointTimer = 2.01f;

            if (NewBestLives || NewBestBombs)
            {
                AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 0.5f);

                m_CheckpointClone.transform.localScale = Vector3.zero;
                m_CheckpointClone.GetComponent<tk2dTextMesh>().text = "New Best !";

                // The clone's position and colour depend on which record was set: lives only,
                // bombs only, or both, with the last case placed slightly higher.
                if (NewBestLives && !NewBestBombs)
                {
                    m_CheckpointClone.transform.position = new Vector3(-4.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 1.2f, -10.0f);
                    m_CheckpointClone.GetComponent<tk2dTextMesh>().color = Color.red;
                }
                else if (NewBestBombs && !NewBestLives)
                {
                    m_CheckpointClone.transform.position = new Vector3(-3.0f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 1.2f, -10.0f);
                    m_CheckpointClone.GetComponent<tk2dTextMesh>().color = Color.black;
                }
                else
                {
                    m_CheckpointClone.transform.position = new Vector3(-3.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 1.0f, -10.0f);
                    m_CheckpointClone.GetComponent<tk2dTextMesh>().color = new Color(0.0f, 0.7f, 0.0f);
                }
            }
            else
            {
                // With no new best, one extra life is granted if any are pending, otherwise one
                // extra bomb, and the clone is not needed.
                if (HUDManager.Instance.ExtraLives > 0)
                {
                    HUDManager.Instance.AddLifes();
                }
                else if (HUDManager.Instance.ExtraBombs > 0)
                {
                    HUDManager.Instance.AddBombs();
                }
                GameObject.Destroy(m_CheckpointClone);
            }
        }

        if (m_CheckpointTimer > 2.0f && m_CheckpointTimer < 3.0f)
        {
            m_CheckpointTimer = Mathf.Min(3.0f, m_CheckpointTimer + Time.deltaTime * 1.0f);

            m_Checkpoint.transform.localScale = Vector3.Lerp(new Vector3(2.0f , 2.0f, 1.0f), Vector3.zero, m_CheckpointTimer - 2.0f);

            if (NewBestLives || NewBestBombs)
            {
                m_CheckpointClone.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.5f, 2.5f, 1.0f), m_CheckpointTimer - 2.0f);

                if (NewBestLives)
                {
                    HUDManager.Instance.Lives.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.4f, 1.4f, 1.0f), m_CheckpointTimer - 2.0f);
                }
                
                if (NewBestBombs)
                {
                    HUDManager.Instance.Bombs.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.4f, 1.4f, 1.0f), m_CheckpointTimer - 2.0f);
                }
            }
        }

        // With a new best, particles play at the matching HUD counter, offset 1 to the right of
        // lives when both records are new. Any pending reward of the other kind is granted.
        // Without a new best the sequence ends here, at 3.
        if (m_CheckpointTimer == 3.0f)
        {
            if (NewBestLives && NewBestBombs)
            {
                BonusParticles.transform.position = new Vector3(HUDManager.Instance.Lives.transform.position.x + 1.0f, HUDManager.Instance.Lives.transform.position.y, HUDManager.Instance.Lives.transform.position.z);
                BonusParticles.Play();

                // The jump to 3.1 leaves the equal-to-3 test, so this block runs once before the
                // final phase.
                m_CheckpointTimer = 3.1f;
            }
            else if (NewBestLives)
            {
                BonusParticles.transform.position = HUDManager.Instance.Lives.transform.position;
                BonusParticles.Play();

                m_CheckpointTimer = 3.1f;

                if (HUDManager.Instance.ExtraBombs > 0)
                {
                    HUDManager.Instance.AddBombs();
                }
            }
            else if (NewBestBombs)
            {
                BonusParticles.transform.position = HUDManager.Instance.Bombs.transform.position;
                BonusParticles.Play();

                m_CheckpointTimer = 3.1f;

                if (HUDManager.Instance.ExtraLives > 0)
                {
                    HUDManager.Instance.AddLifes();
                }
               
            }

            else
            {
                m_CheckpointTimer = 0.0f;
                GameObject.Destroy(m_CheckpointClone);
                m_Checkpoint.SetActive(false);
                NewBestLives = false;
                NewBestBombs = false;
                m_ShowCheckpoint = false;
                
            }
        }

        if (m_CheckpointTimer > 3.0f)
        {
            m_CheckpointTimer = Mathf.Min(4.0f, m_CheckpointTimer + Time.deltaTime * 1.0f);

            m_CheckpointClone.transform.localScale = Vector3.Lerp(new Vector3(2.5f, 2.5f, 1.0f), Vector3.zero, m_CheckpointTimer - 3.1f);

            if (NewBestLives)
            {
                HUDManager.Instance.Lives.transform.localScale = Vector3.Lerp(new Vector3(1.4f, 1.4f, 1.0f), Vector3.one, m_CheckpointTimer - 3.0f);
            }

            if (NewBestBombs)
            {
                HUDManager.Instance.Bombs.transform.localScale = Vector3.Lerp(new Vector3(1.4f, 1.4f, 1.0f), Vector3.one, m_CheckpointTimer - 3.0f);
            }
        }

        // Clears the flags and the timer, so the next checkpoint starts again from 0.
        if (m_CheckpointTimer == 4.0f)
        {
            Debug.Log("reset rot");
            m_CheckpointTimer = 0.0f;
            GameObject.Destroy(m_CheckpointClone);
            m_Checkpoint.SetActive(false);
            NewBestLives = false;
            NewBestBombs = false;
            m_ShowCheckpoint = false;
        }
    }

    /// <summary>
    /// Plays the game-over sequence. The first frame freezes the bodies and dancers, starts
    /// removing the HUD and reveals the play buttons. From 0 to 1, at rate 1.5 (about 0.67 s), the
    /// level, walls, floor and backprint move away while the two buttons meet. From 1.1 to 2, at
    /// rate 0.8, the sequence waits. It then sets the game-over flag and enters CloseFloor, which
    /// uses its slower game-over rate and skips loading a level.
    /// </summary>
    private void SetGameOver()
    {
        if (m_Timer == 0.0f)
        {
            Physics.gravity = new Vector3(0.0f, -40.0f, 0.0f);
            LevelLanded = false;
            AudioManager.Instance.Play(AudioManager.GameAudio.OpenFloor, 0.0f);
            TigerManager.Instance.WakeUpBall();
            HUDManager.Instance.CurrentState = HUDManager.State.RemoveHud;

            if (m_Bodies != null)
            {
                foreach (Rigidbody body in m_Bodies)
                {
                    body.Sleep();
                    body.isKinematic = true;
                }
            }

            m_Dancers = m_Level.GetComponentsInChildren<Dance>();

            if (m_Dancers != null && m_Dancers.Length > 0)
            {
                foreach (Dance dance in m_Dancers)
                {
                    dance.enabled = false;
                }
            }

            m_PlayButton.SetActive(true);
            m_PlayButtonClone.SetActive(true);

            TigerManager.Instance.ActivateShadow(false);
        }

        if (m_Timer < 1.0f)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime * 1.5f);
            m_Level.transform.position = Vector3.Lerp(Vector3.zero, new Vector3(0.0f, -5.5f, -30.0f), m_Timer);
            // Vector3.Lerp clamps t to 1, so doubling the timer makes the floor finish opening
            // when m_Timer reaches 0.5.
            m_Floor.transform.position = Vector3.Lerp(m_FloorPos, m_FloorTargetPos, m_Timer * 2.0f);
            m_Walls.transform.position = Vector3.Lerp(m_WallsStartPos, new Vector3(0.0f, -5.5f, -150.0f), m_Timer);

            // An extra-shuffled stage skips the backprint shrink and slide.
            if (!m_IsExtraShuffled)
            {
                m_Backprint.transform.localScale = Vector3.Lerp(new Vector3(m_BackprintSize, m_BackprintSize, 0.01f), Vector3.zero, m_Timer);
                m_Backprint.transform.position = Vector3.Lerp(m_BackPos, new Vector3(0.0f, -3.0f, 0.0f), m_Timer);
            }

            m_PlayButton.transform.position = Vector3.Lerp(new Vector3(0.0f, -30.0f, 0.0f), new Vector3(0.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y + 0.5f, 0.0f), m_Timer);
            m_PlayButtonClone.transform.position = Vector3.Lerp(new Vector3(0.0f, 30.0f, 0.0f), new Vector3(0.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y + 0.5f, 0.0f), m_Timer);
        }

        if (m_Timer == 1.0f)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.GameOver, 0.0f);
            // Jumping to 1.1 leaves the equal-to-1 test, so the game-over sound plays once before
            // the wait.
            m_Timer = 1.1f;
        }

        if (m_Timer > 1.0f)
        {
            m_Timer = Mathf.Min(2.0f, m_Timer + Time.deltaTime * 0.8f);
        }

        if (m_Timer == 2.0f)
        {
            m_Timer = 0.0f;
            TigerManager.Instance.GameOver = true;

            CurrentState = State.CloseFloor;
        }
    }

    #endregion Transition States

    #region Game Actions
    /// <summary>
    /// Saves each movable body's velocity at the same index as in m_Bodies, then freezes it. A
    /// second call overwrites the saved array.
    /// </summary>
    public void Pause()
    {
        if (m_Bodies != null)
        {
            m_SavedObjectVelocities = new Vector3[m_Bodies.Count];

            for (int i = 0; i < m_Bodies.Count; ++i)
            {
                m_SavedObjectVelocities[i] = m_Bodies[i].velocity;
                m_Bodies[i].Sleep();
                m_Bodies[i].isKinematic = true;
            }
        }
    }

    /// <summary>
    /// Restores the saved velocities only while the game is paused, velocities were saved, and the
    /// world is not 16. ForceMode.VelocityChange applied to a body at rest gives back the stored
    /// velocity. The bool test on each entry uses Unity's object check to skip destroyed bodies.
    /// The index pairing assumes m_Bodies has not been rebuilt since Pause.
    /// </summary>
    public void Resume()
    {
        if (TigerManager.Instance.Paused && m_SavedObjectVelocities != null && TigerManager.Instance.CurrentWorld != 16)
        {
            for (int i = 0; i < m_Bodies.Count; ++i)
            {
                if (m_Bodies[i])
                {
                    m_Bodies[i].isKinematic = false;
                    m_Bodies[i].WakeUp();
                    m_Bodies[i].AddForce(m_SavedObjectVelocities[i], ForceMode.VelocityChange);
                }
            }
        }
    }

    /// <summary>
    /// Reads ExtraShuffled for the current stage and the previous one after SetNextLevel runs, with
    /// the previous index floored at stage 0. It then rebuilds the level, freezing its bodies and
    /// dancers until BringLevel ends.
    /// </summary>
    public void LoadNextLevel()
    {
        TigerManager.Instance.SetNextLevel();

        m_IsExtraShuffled = StageManager.Instance.Stage[TigerManager.Instance.CurrentStage].ExtraShuffled;
        m_WasExtraShuffled = StageManager.Instance.Stage[Mathf.Max(0, TigerManager.Instance.CurrentStage - 1)].ExtraShuffled;

        m_ObjectsParent.transform.parent = m_Level.transform;
        if (ReloadLevel())
        {
            if (m_Bodies != null && m_Bodies.Count > 0)
            {
                foreach (Rigidbody body in m_Bodies)
                {
                    body.Sleep();
                    body.isKinematic = true;
                }
            }

            m_Dancers = m_Level.GetComponentsInChildren<Dance>();

            if (m_Dancers != null && m_Dancers.Length > 0)
            {
                foreach (Dance dance in m_Dancers)
                {
                    dance.enabled = false;
                }
            }
        }

        m_Timer = 0.0f;

        // Without a new world the level simply drops in. A new world starts a colour fade. On a
        // new stage it shows the checkpoint directly when the previous stage was extra-shuffled,
        // and otherwise removes the backprint first, which leads to the checkpoint. On any other
        // stage it goes to BringLevel if extra-shuffled, else to RemoveBackPrint.
        if (TigerManager.Instance.NewWorld)
        {
            TigerManager.Instance.NewWorld = false;
            // The fade's start colours are captured here. If m_MaterialsTimer is still 0,
            // ChangeMaterials recaptures the same values on its first frame.
            m_CurrentBackColor = GetColor();
            m_CurrentFloorColor = m_FloorRenderer.material.color;

            m_NextBackColor = Worlds[TigerManager.Instance.CurrentWorld].Background.color;
            m_NextFloorColor = Worlds[TigerManager.Instance.CurrentWorld].Floor.color;
            m_ChangeMaterials = true;

            if (TigerManager.Instance.NewStage)
            {
                if (m_WasExtraShuffled)
                    m_ShowCheckpoint = true;
                else
                    CurrentState = State.RemoveBackPrint;
            }
            else
            {
                CurrentState = m_IsExtraShuffled ? State.BringLevel : State.RemoveBackPrint;
            }
        }
        else
        {
            CurrentState = State.BringLevel;
        }

        if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge)
        {
            TigerManager.Instance.GenerateRandomChallenge();
        }
    }

    /// <summary>
    /// Destroys the current level and the kinematic-group parent, then instantiates the current
    /// world and level prefab. It splits that prefab's rigidbodies into m_RigidBodies, which holds
    /// all of them, and m_Bodies, which holds the non-kinematic ones. Unity's Destroy is deferred
    /// to the end of the frame, so the old objects still exist for the rest of this frame.
    /// </summary>
    private bool ReloadLevel()
    {
        GameObject.Destroy(m_Level);
        GameObject.Destroy(m_ObjectsParent);

        m_Level = GameObject.Instantiate(Worlds[TigerManager.Instance.CurrentWorld].Level[TigerManager.Instance.CurrentLevel]) as GameObject;

        m_RigidBodies = m_Level.GetComponentsInChildren<Rigidbody>();

        m_Bodies = new List<Rigidbody>();

        for (int i = 0; i < m_RigidBodies.Length; ++i)
        {
            if (!m_RigidBodies[i].isKinematic)
                m_Bodies.Add(m_RigidBodies[i]);
        }

        return m_Level != null;
    }

    /// <summary>
    /// Rebuilds the level only when m_Bodies exists and either has bodies or the world is one of
    /// those listed. It always resets the walls, floor, state and ball.
    /// </summary>
    public void Reload()
    {
        if (m_Bodies != null)
        {
            if (m_Bodies.Count > 0 || TigerManager.Instance.CurrentWorld == 16 || TigerManager.Instance.CurrentWorld == 5 || TigerManager.Instance.CurrentWorld == 11 || TigerManager.Instance.CurrentWorld == 7)
            {
                ReloadLevel();
                m_Level.transform.position = Vector3.zero;
            }
        }
        m_Walls.transform.position = m_WallsStartPos;
        CurrentState = State.Idle;
        LevelLanded = true;
        m_Floor.transform.position = m_FloorPos;
        TigerManager.Instance.ReloadBall();
    }

    /// <summary>
    /// Swaps in a new level instance and ball without resetting the floor, walls or level position.
    /// </summary>
    public void SwitchLevel()
    {
        TigerManager.Instance.ReloadBall();
        ReloadLevel();

        CurrentState = State.Idle;
        LevelLanded = true;
    }

    /// <summary>
    /// Applies the current world's materials directly, with no fade, and re-enables the floor
    /// collider in case a transition left it disabled. It moves both play buttons off screen and
    /// puts every moved object back in place.
    /// </summary>
    public void Restart()
    {
        m_Floor.GetComponent<Collider>().enabled = true;
        int currentWorld = TigerManager.Instance.CurrentWorld;

        m_PlayButton.SetActive(false);
        m_PlayButtonClone.SetActive(false);
        m_Skybox.SetColor("_Tint", Worlds[currentWorld].Background.color);
        m_FloorRenderer.material = Worlds[currentWorld].Floor;
        m_Backprint.GetComponent<Renderer>().material = Worlds[currentWorld].Backprint;
        m_Backprint.transform.position = new Vector3(0.0f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y + 0.5f, 0.0f);

        m_BackPos = m_Backprint.transform.position;
        m_Timer = 0.0f;
        ReloadLevel();
        m_Level.transform.position = Vector3.zero;
        TigerManager.Instance.ReloadBall();
        m_PlayButton.transform.position = new Vector3(-21.0f, 0.0f, 0.0f);
        m_PlayButtonClone.transform.position = new Vector3(0.0f, -50.0f, 0.0f);
        m_Walls.transform.position = m_WallsStartPos;
        m_Floor.transform.position = m_FloorPos;

        CurrentState = State.Idle;
        LevelLanded = true;
    }

    /// <summary>
    /// Shows the backprint at full cached size or hides it by scaling it to zero.
    /// </summary>
    public void ShowBackPrint(bool show)
    {
        m_Backprint.transform.localScale = show ? new Vector3(m_BackprintSize, m_BackprintSize, 0.01f) : Vector3.zero;
    }

    #endregion
    #region Fields

    /// <summary>
    /// Read by ShowCheckpoint to choose the "New Best !" path, and cleared when the banner
    /// finishes.
    /// </summary>
    public bool NewBestLives, NewBestBombs;
    public bool Reset;

    /// <summary>
    /// The live instance of the current level prefab, replaced on every ReloadLevel.
    /// </summary>
    private GameObject m_Level;
    private GameObject m_Backprint;
    public ParticleSystem BonusParticles;
    /// <summary>
    /// Created at the end of OpenFloor to hold the kinematic bodies while DropLevel lowers them,
    /// and destroyed by ReloadLevel.
    /// </summary>
    private GameObject m_ObjectsParent;
    private GameObject m_Floor;
    private GameObject m_PlayButton, m_PlayButtonClone;
    private GameObject m_Walls;
    private GameObject m_Checkpoint, m_CheckpointClone;

    //Materials
    private Renderer m_FloorRenderer;
    public World[] Worlds;

    public State CurrentState = State.Idle;
    /// <summary>
    /// Shared by all state handlers. A value of 0 marks a handler's first frame, and SetGameOver
    /// also uses the range from 1 to 2.
    /// </summary>
    private float m_Timer;
    private float m_ComboPitch;

    private float m_MaterialsTimer;
    /// <summary>
    /// Runs from 0 to 4 through the banner phases, independently of m_Timer.
    /// </summary>
    private float m_CheckpointTimer;
    private bool m_ChangeMaterials;
    private bool m_ShowCheckpoint;
    /// <summary>
    /// Track whether the current stage and the previous stage are extra-shuffled.
    /// </summary>
    private bool m_IsExtraShuffled, m_WasExtraShuffled;
    /// <summary>
    /// False from the moment the floor opens or the game ends until BringLevel finishes or a reset
    /// restores it.
    /// </summary>
    public bool LevelLanded;

    private Vector3 m_FloorPos;
    private Vector3 m_FloorTargetPos;
    private Vector3 m_WallsStartPos;
    /// <summary>
    /// Every rigidbody in the current level. m_Bodies holds only the non-kinematic ones, in the
    /// same order.
    /// </summary>
    private Rigidbody[] m_RigidBodies;
    private List<Rigidbody> m_Bodies;
    private Dance[] m_Dancers;
    private GameObject m_GoalShadow;

    private Color m_CurrentBackColor;
    private Color m_NextBackColor;
    private Color m_CurrentFloorColor;
    private Color m_NextFloorColor;

    private tk2dTextMesh m_LivesHud, m_BombsHud;

    private Material m_Skybox;

    /// <summary>
    /// Parallel to m_Bodies by index and filled by Pause.
    /// </summary>
    private Vector3[] m_SavedObjectVelocities;

    /// <summary>
    /// The backprint's start point for SetGameOver's slide, refreshed by Init and Restart.
    /// </summary>
    private Vector3 m_BackPos;
    private ParticleSystem m_CheckpointParticles;
    private float m_BackprintSize;
    #endregion Fields
}
