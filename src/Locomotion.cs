using UnityEngine;

/// <summary>
/// Drives an animator's locomotion blend parameters, Speed and Direction, damped.
/// </summary>
public class Locomotion
{
    private Animator m_Animator;

    public float m_SpeedDampTime = 0.1f;
    public float m_DirectionDampTime = 0.25f;

    public Locomotion(Animator animator)
    {
        m_Animator = animator;
    }

    public void Do(float speed, float direction)
    {
        m_Animator.SetFloat("Speed", speed, m_SpeedDampTime, Time.deltaTime);
        m_Animator.SetFloat("Direction", direction, m_DirectionDampTime, Time.deltaTime);
    }
}
