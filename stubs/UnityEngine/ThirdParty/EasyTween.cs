// Stand-in for the EasyTween UI animation asset: records the positions and the open/closed state it is asked for, without animating.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    bool m_Opened;

    public RectTransform rectTransform { get { return transform as RectTransform; } }
    public Vector2 startPosition { get; private set; }
    public Vector2 endPosition { get; private set; }

    public void SetAnimationPosition(Vector2 StartAnchoredPos, Vector2 EndAnchoredPos)
    {
        startPosition = StartAnchoredPos;
        endPosition = EndAnchoredPos;
    }

    public void OpenCloseObjectAnimation() { m_Opened = !m_Opened; }
}
