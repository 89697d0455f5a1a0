using UnityEngine;

/// <summary>
/// Turns the mode button once each time the mode is switched.
/// </summary>
public class RotateScript : MonoBehaviour
{
    public static bool ModesPressed;

    private const float TURN_TIME = 0.3f;

    private bool m_Turning;
    private float m_Timer;
    private Vector3 m_StartAngles;
    private Quaternion m_Rotation;

    void Update()
    {
        // A press is taken once, at the start of a half turn about z.
        if (ModesPressed && !m_Turning)
        {
            ModesPressed = false;
            m_Turning = true;
            m_Timer = 0.0f;
            m_Rotation = transform.rotation;
            m_StartAngles = m_Rotation.eulerAngles;
        }

        if (m_Turning)
        {
            m_Timer = Mathf.Min(1.0f, m_Timer + Time.deltaTime / TURN_TIME);
            m_Rotation.eulerAngles = Vector3.Lerp(m_StartAngles, m_StartAngles + new Vector3(0.0f, 0.0f, 180.0f), m_Timer);
            transform.rotation = m_Rotation;
            m_Turning = m_Timer < 1.0f;
        }
    }
}
