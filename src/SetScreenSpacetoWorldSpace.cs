using UnityEngine;
using UnityEngine.UI;

public class SetScreenSpacetoWorldSpace : MonoBehaviour
{

    // Our ObjectObject that we want to convert with our attached script.
    [SerializeField]
    GameObject m_WorldObj;
    [SerializeField]
    Canvas m_Canvas;
    [SerializeField]
    Camera m_Camera;

    RectTransform UI_Element;


    void Start()
    {
        UI_Element = gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
        RectTransform CanvasRect = m_Canvas.GetComponent<RectTransform>();
        Vector2 ViewportPosition = m_Camera.WorldToViewportPoint(m_WorldObj.transform.position);
        // Maps viewport 0 to 1 onto coordinates centred on the canvas. With a canvas 1080 wide, x
        // 0.75 gives 0.75*1080 - 540 = 270. This matches anchoredPosition only when the element is
        // anchored at the canvas centre.
        Vector2 WorldObject_ScreenPosition = new Vector2(
        ((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
        ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

        // This where out GUI element equals out object and where it will be displayed.
        UI_Element.anchoredPosition = WorldObject_ScreenPosition;
    }
}
