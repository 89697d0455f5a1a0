/*
 * Runs the ball. Each Update publishes the vertical speed and a smoothed overall speed in static
 * fields for other classes to read. When a throw is allowed and none is in flight, a press on the
 * ball, a drag and a release call Launch. Launch sets the velocity and marks the throw as
 * launched. OnTriggerEnter then reports at most one goal or one miss per throw to TigerManager.
 */
using UnityEngine;

/// <summary>
/// The ball's script: the throw, its speed, and the contacts that end it.
/// </summary>
public class RubberScript : MonoBehaviour
{
    public static bool Launched;
    public static float VelocityY;
    public static float AverageVelocity;
    public static float GoalPitch;
    public static float SpeedBoost;

    // Rises about 10 units, past the camera's upper point, before it falls back.
    private const float THROW_SPEED = 14.0f;

    private Rigidbody m_Rigidbody;
    private bool m_Pressed;
    private bool m_Scored;
    private Vector3 m_PressPoint;
    private Vector3 m_DragPoint;

    void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        VelocityY = m_Rigidbody.velocity.y;
        // Each frame moves 10% of the way toward the current speed. From 0 at a steady 10, it
        // reads 1, then 1.9, then 2.71.
        AverageVelocity = Mathf.Lerp(AverageVelocity, m_Rigidbody.velocity.magnitude, 0.1f);

        if (Launched || !CanThrow())
        {
            // Dropping the press means a release made during a transition or pause cannot launch.
            m_Pressed = false;
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Input.GetMouseButtonDown(0))
        {
            // Only a press on the ball itself starts a throw.
            if (Physics.Raycast(ray, out hit, 100) && hit.collider.gameObject == gameObject)
            {
                m_Pressed = true;
                m_PressPoint = hit.point;
                // The drag starts at the press point, so a release without movement gives zero
                // drag.
                m_DragPoint = hit.point;
            }
        }
        else if (m_Pressed && Input.GetMouseButton(0))
        {
            // Any collider under the pointer updates the drag. When nothing is hit, the last point
            // is kept.
            if (Physics.Raycast(ray, out hit, 100))
            {
                m_DragPoint = hit.point;
            }
        }

        if (m_Pressed && Input.GetMouseButtonUp(0))
        {
            Launch(m_DragPoint - m_PressPoint);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // One goal or one miss per throw.
        if (!Launched || m_Scored)
        {
            return;
        }

        if (other.name.Contains("Goal"))
        {
            m_Scored = true;
            // An average speed of 20 gives pitch 2, and the pitch is capped at 3.
            GoalPitch = Mathf.Min(3.0f, AverageVelocity * 0.1f);
            // A combo of 2 gives 0.5, and a combo of 4 or more gives the cap of 1.
            SpeedBoost = Mathf.Min(4, TigerManager.Instance.Combo) * 0.25f;
            TigerManager.Instance.Goal();
        }
        else if (other.name == "Floor" && other.enabled)
        {
            Launched = false;
            TigerManager.Instance.Miss();
        }
    }

    private bool CanThrow()
    {
        return GameManager.CurrentGameState == GameManager.GameState.MainGame
            && TransitionManager.Instance.CurrentState == TransitionManager.State.Idle
            && TransitionManager.Instance.LevelLanded
            && !TigerManager.Instance.Paused
            && !TigerManager.Instance.GameOver;
    }

    /// <summary>
    /// The drag aims sideways and adds up to 4 to the upward speed.
    /// </summary>
    private void Launch(Vector3 drag)
    {
        m_Pressed = false;
        m_Scored = false;
        Launched = true;

        // Physics takes over the ball from here.
        m_Rigidbody.isKinematic = false;
        // A drag of (1.5, 6) gives sideways speed 3, upward speed 14 + 4 = 18 and forward speed 4.
        m_Rigidbody.velocity = new Vector3(Mathf.Clamp(drag.x * 2.0f, -6.0f, 6.0f), THROW_SPEED + Mathf.Clamp(drag.y, 0.0f, 4.0f), 4.0f);

        TigerManager.Instance.ShotsThrown++;
        // The pitch rises with launch speed: the velocity (3, 18, 4) has magnitude about 18.7,
        // giving about 1.17.
        AudioManager.Instance.Play(AudioManager.GameAudio.BallSound, 0.8f + m_Rigidbody.velocity.magnitude * 0.02f);
    }
}
