// Stand-in for the EasyTween UI animation asset: nothing is animated, so its calls do nothing.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform { get { return transform as RectTransform; } }

    public void SetAnimationPosition(Vector2 StartAnchoredPos, Vector2 EndAnchoredPos) { }

    public void OpenCloseObjectAnimation() { }
}
