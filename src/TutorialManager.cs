/*
 * Runs one animated text popup through a plain-class singleton. Init must run once to instantiate
 * the PopUp prefab, and its owner must call Update every frame, since the class is not a
 * MonoBehaviour. SetupPopUp picks positions and text by Type and enters ShowPopUp, which slides
 * and then stretches the popup before going Idle with Showing set. Taps then hide it, quit, open
 * the rate page, or, for FinishedLevels, step through four texts with a shrink-and-grow
 * SwitchText. All three animations share m_LerpTimer, and each one resets it or relies on it.
 */
using UnityEngine;

public class TutorialManager
{
    /// <summary>
    /// Created on first access to Instance and never cleared.
    /// </summary>
    private static TutorialManager s_Instance;


    private GameObject m_PopUp;
    private tk2dTextMesh m_PopUpText;

    /// <summary>
    /// Animation progress: 0 to 1 is the first phase, and just above 1 up to 2 is the second phase
    /// in ShowPopUp and SwitchText. Exact checks against 1 and 2 work because Mathf.Min clamps to
    /// those values.
    /// </summary>
    private float m_LerpTimer = 0;

    public State CurrentState;
    public enum State
    {
        Idle,
        ShowPopUp,
        HidePopUp,
        SwitchText
    }

    /// <summary>
    /// This is the off-screen point the popup slides from and back to, while the target is where it
    /// rests. SetupPopUp overwrites both for every type.
    /// </summary>
    private Vector3 m_PopUpStartPos;
    private Vector3 m_PopUpTargetPos;

    private Vector3 m_StartScale;
    /// <summary>
    /// The final size after ShowPopUp's stretch phase, and where SwitchText grows back to.
    /// </summary>
    private Vector3 m_TargetScale;

    private string[] m_CongratulationsText;

    private float m_LerpSpeed;

    
    private Type m_CurrentType;
    public enum Type
    {
        WorldDiscovered,
        Paused,
        Quit,
        FinishedLevels,
        ReachBest,
        Generic,
        Rate,
        ThankYou
    }
    
    /// <summary>
    /// Indexes m_CongratulationsText for FinishedLevels. It is only reset to 0 when HidePopUp
    /// finishes.
    /// </summary>
    private int m_TutorialIterator = 0;

    /// <summary>
    /// Set only when ShowPopUp completes. Update polls taps only while this is true, so taps during
    /// the slide-in are ignored.
    /// </summary>
    public bool Showing = false;

    public Type CurrentType { get { return m_CurrentType; } }


    //-------------------------------------
    //  Singleton Instance getter
    //-------------------------------------
    public static TutorialManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                // Construction does no setup, so Init must run before SetupPopUp or Update touch
                // m_PopUp.
                s_Instance = new TutorialManager();
            }
            return s_Instance;
        }
    }

    //-------------------------------------
    //  Initialize tutorialmanager
    //-------------------------------------
    public void Init()
    {
        //setup popup
        m_PopUp = (GameObject)Object.Instantiate(Resources.Load("Prefabs/PopUp"));

        // Takes the first tk2dTextMesh under the prefab. Every text change on it is followed by
        // Commit.
        m_PopUpText = m_PopUp.GetComponentInChildren<tk2dTextMesh>();

        // Starts hidden; ShowPopUp activates it on the first frame of the slide-in.
        m_PopUp.SetActive(false);
        
        //setup pop up vars;
        m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
        m_PopUpTargetPos = new Vector3(0.0f, 1.0f, -8.0f);

        m_StartScale = Vector3.zero;
        m_TargetScale = new Vector3(6.0f, 5.0f, 1.0f);

        m_LerpSpeed = 1.0f;

        // Shown in order for FinishedLevels, one per tap.
        m_CongratulationsText = new string[4]{ "\n\nEASY TIGER!!\n", "\nYou Finished\n\nAll The Levels!", "\nNext Checkpoint\n\nAt 150...", "\n\nGOOD LUCK!" };
    }

    //-------------------------------------
    //  Update
    //-------------------------------------
    public void Update()
    {
        // Input is checked before the state step, so a tap that picks HidePopUp starts hiding in
        // the same frame.
        if (Showing)
        {
            CheckInput();
        }
        switch (CurrentState)
        {
            case State.Idle:
                { }
                break;
            case State.ShowPopUp:
                {
                    ShowPopUp();
                }
                break;
            case State.HidePopUp:
                {
                    HidePopUp();
                }
                break;
            case State.SwitchText:
                {
                    SwitchText();
                }
                break;
        }


    }

    //-------------------------------------
    //  Setup Tutorialpopup
    //-------------------------------------
    public void SetupPopUp(Type type, string text, float speed)
    {
        // Timer reset to 0 is what makes ShowPopUp place the popup at its start position on the
        // first frame.
        m_CurrentType = type;
        m_LerpTimer = 0;
        m_LerpSpeed = speed;
        // Taps wait for the new popup to be fully shown.
        Showing = false;

        // Every target y below is 1 plus the main-menu button's y.
        float yOffset = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y;
        
        switch (type)
        {
            case Type.WorldDiscovered:
                {
                    //setup new world discovered popup
                    m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
                    m_PopUpTargetPos = new Vector3(0.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = "\nNEW WORLD\n\nDISCOVERED!";
                    m_PopUpText.Commit();

                    // World index 19 overwrites the text just committed with the final-world text.
                    if (TigerManager.Instance.CurrentWorld == 19)
                    {
                        m_PopUpText.text = "\nFINAL WORLD\n\nDISCOVERED!!";
                        m_PopUpText.Commit();
                    }
                }
                break;
            case Type.Paused:
                {
                    //setup paused popup
                    m_PopUpStartPos = new Vector3(30.0f, 1.0f, -8.0f);
                    m_PopUpTargetPos = new Vector3(0.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = "PAUSED\n\nEnter Fullscreen\nTo Resume";
                    m_PopUpText.Commit();
                }
                break;
            case Type.Quit:
                {
                    //setup quit postpone popup
                    m_PopUpStartPos = new Vector3(-10.0f, 0.0f, 0.0f); //left side of screen
                    // Start and target also differ in z, so the popup moves in depth while
                    // sliding.
                    m_PopUpTargetPos = new Vector3(-21.0f, 1.0f + yOffset, -8.0f); // move to even more left

                    // Only Quit and Generic use the text argument; the other types ignore it.
                    m_PopUpText.text = text; //set quit postpone text
                    m_PopUpText.Commit();
                }
                break;
            case Type.FinishedLevels:
                {
                    //setup finished popup
                    m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
                    m_PopUpTargetPos = new Vector3(0.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = m_CongratulationsText[0];
                    m_PopUpText.Commit();
                }
                break;
            case Type.ReachBest:
                {
                    //setup reach text
                    m_PopUpStartPos = new Vector3(-10.0f, 0.0f, 0.0f);
                    m_PopUpTargetPos = new Vector3(-21.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = "\nDiscover in main mode!";
                    m_PopUpText.Commit();
                }
                break;
            case Type.Generic:
                {
                    m_PopUpStartPos = new Vector3(-10.0f, 0.0f, 0.0f);
                    m_PopUpTargetPos = new Vector3(-21.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = text;
                    m_PopUpText.Commit();
                }
                break;
            case Type.Rate:
                {
                    m_PopUpStartPos = new Vector3(-10.0f, 0.0f, 0.0f);
                    m_PopUpTargetPos = new Vector3(-21.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = "\nWould You Like\n\nTo Rate The Game?";
                    m_PopUpText.Commit();
                }
                break;
            case Type.ThankYou:
                {
                    m_PopUpStartPos = new Vector3(20.0f, 1.0f, -8.0f);
                    m_PopUpTargetPos = new Vector3(0.0f, 1.0f + yOffset, -8.0f);

                    m_PopUpText.text = "\n\nThank You For Rating!";
                    m_PopUpText.Commit();
                }
                break;
        }
        // With the timer at 0, the next Update activates the popup at its start position.
        CurrentState = State.ShowPopUp;
    }

    //-------------------------------------
    //  Show tutorialpopup
    //-------------------------------------
    private void ShowPopUp()
    {
        if (m_LerpTimer == 0)
        {
            //The first lerp position.
            m_PopUp.SetActive(true);
            m_PopUp.transform.position = m_PopUpStartPos;
        }

        if (m_LerpTimer < 1.0f) //SLide to middle.
        {
            // Slide phase: at speed 1, the timer gains 2.5 per second, so the slide takes 0.4 s.
            // Scale grows from zero to (1.5, 4, 0) along with the position.
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 2.5f);

            m_PopUp.transform.position = Vector3.Lerp(m_PopUpStartPos, m_PopUpTargetPos, m_LerpTimer);
            m_PopUp.transform.localScale = Vector3.Lerp(m_StartScale, new Vector3(1.5f, 4.0f, 0.0f), m_LerpTimer);


        }

        if (m_LerpTimer == 1.0f)
        {
            // Bumped just past 1 so the stretch below starts this frame and the slide block is not
            // entered again.
            m_LerpTimer = 1.01f;
        }

        if (m_LerpTimer > 1.0f) // Stretch y
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 4.5f);

            // Lerps from (1.5, 4, 1) to m_TargetScale using timer − 1. At 4.5 per second and speed
            // 1, it takes about 0.22 s.
            m_PopUp.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 4.0f, 1.0f), m_TargetScale, m_LerpTimer - 1.0f);
        }


        // Fully shown: input is enabled and the state machine rests.
        if (m_LerpTimer == 2.0f)
        {
            Showing = true;
            CurrentState = State.Idle;
        }
    }

    //-------------------------------------
    //  Hide tutorialpopup
    //-------------------------------------
    private void HidePopUp()
    {
        

        // On the first hide frame only, input is turned off for the slide-out.
        if (m_LerpTimer == 0) { Showing = false; }

        if (m_LerpTimer < 1.0f)
        {
            // At speed 1, the slide-out takes 0.5 s. Scale uses timer × 2, which Vector3.Lerp
            // clamps, so the popup reaches zero size halfway, at 0.25 s.
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 2.0f);

            m_PopUp.transform.position = Vector3.Lerp(m_PopUpTargetPos, m_PopUpStartPos, m_LerpTimer);
            m_PopUp.transform.localScale = Vector3.Lerp(m_TargetScale, m_StartScale, m_LerpTimer * 2.0f);


        }


        // The timer stays at 1 until SetupPopUp resets it.
        if (m_LerpTimer == 1.0f)
        {
            m_TutorialIterator = 0;

            m_PopUp.transform.localScale = m_StartScale;
            m_PopUp.SetActive(false);
            CurrentState = State.Idle;
        }
    }

    //-------------------------------------
    //  Switch text of popup
    //-------------------------------------
    private void SwitchText()
    {
        //(FALL SLOW)
        if (m_LerpTimer < 1.0f)
        {
            // Shrink phase: Lerp clamps timer × 2, so the popup hits zero size at timer 0.5. It
            // stays invisible while the timer runs on to 1.
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 2.0f);

            m_PopUp.transform.localScale = Vector3.Lerp(m_TargetScale, m_StartScale, m_LerpTimer * 2.0f);


        }

        if (m_LerpTimer == 1.0f)
        {
            // The text is swapped while the popup is at zero size, so the change is hidden. The
            // bump past 1 starts the grow phase this frame.
            m_LerpTimer = 1.01f;

            if (m_CurrentType == Type.FinishedLevels)
            {
                // CheckInput hides the popup instead once the index reaches the array length, so
                // this stays in range.
                m_PopUpText.text = m_CongratulationsText[m_TutorialIterator];
                m_PopUpText.Commit();
            }
        }

        //(RISE FAST)
        if (m_LerpTimer > 1.0f)
        {
            // Grow phase at 1.5 per second and speed 1. (timer − 1) × 2 reaches full scale about
            // 0.33 s in, and the phase ends at 2 after about 0.66 s.
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_LerpSpeed * 1.5f);

            m_PopUp.transform.localScale = Vector3.Lerp(m_StartScale, m_TargetScale, (m_LerpTimer - 1.0f) * 2.0f);

        }

        if (m_LerpTimer == 2.0f)
        {
            // Showing is still true from ShowPopUp, so taps keep advancing the text.
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;
        }
    }
    
    private void CheckInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Casts from the main camera through the pointer for up to 100 units. Any collider
            // whose name contains PopUp counts as the popup.
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(inputRay, out hit, 100.0f) && hit.collider.name.Contains("PopUp"))
            {
                // Paused has no case in either switch, so taps never close it.
                switch (m_CurrentType)
                {
                    case Type.WorldDiscovered:
                    case Type.ReachBest:
                    case Type.Generic:
                    case Type.ThankYou:
                        {
                            m_LerpTimer = 0.0f;
                            CurrentState = State.HidePopUp;
                        }
                        break;
                    case Type.Quit:
                        {
                            Application.Quit();
                        }
                        break;
                    case Type.FinishedLevels:
                        {
                            // With four texts, taps one to three switch the text and the fourth
                            // hides the popup. A tap during a running SwitchText restarts it at
                            // the next index.
                            m_TutorialIterator++;
                            if (m_TutorialIterator == m_CongratulationsText.Length)
                            {
                                m_LerpTimer = 0.0f;
                                CurrentState = State.HidePopUp;
                            }
                            else
                            {
                                m_LerpTimer = 0.0f;
                                CurrentState = State.SwitchText;
                            }

                        }
                        break;
                    case Type.Rate:
                        {
                            MenuManager.Instance.SendToRatePage();

                            m_LerpTimer = 0.0f;
                            CurrentState = State.HidePopUp;
                        }
                        break;
                }
            }
            else if (Showing)
            {
                // A tap off the popup hides every type except Paused and FinishedLevels.
                switch (m_CurrentType)
                {
                    case Type.WorldDiscovered:
                    case Type.Quit:
                    case Type.ReachBest:
                    case Type.Generic:
                    case Type.Rate:
                    case Type.ThankYou:
                        {
                            m_LerpTimer = 0.0f;
                            CurrentState = State.HidePopUp;
                        }
                        break;
                }
            }
        }
    }
}
