using UnityEngine;

/// <summary>
/// Moves a level part with the level of the sound playing while enabled.
/// </summary>
public class Dance : MonoBehaviour
{
    private Vector3 m_StartScale;

    void Start()
    {
        m_StartScale = transform.localScale;
    }

    void Update()
    {
        transform.localScale = m_StartScale * Analysis.ScalingValue;
    }
}
