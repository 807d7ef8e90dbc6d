/*
 * On awake, moves this object to a serialized position when the screen's aspect ratio is closer to
 * 16:9 than to 4:3. It picks among three vectors by screen width. A zero vector in the
 * width-specific fields counts as unset and keeps the base vector. UI objects get the vector as
 * their anchored position, others as their local position. Screens closer to 4:3 are left
 * untouched.
 */
using UnityEngine;

public class OverridePosition : MonoBehaviour {

    [SerializeField]
    Vector3 m_overrideVector3;

    [SerializeField]
    Vector3 m_overrideVector3_SE;

    [SerializeField]
    Vector3 m_overrideVector3_Plus;

    void Awake()
    {
        float currentAspectRatio = (float)Screen.width / Screen.height;
        const float ipadAspectRatio = 4.0f / 3.0f;
        const float iphoneXAspectRatio = 16.0f / 9.0f;

        float deviationIpad = Mathf.Abs(currentAspectRatio - ipadAspectRatio);
        float deviationIphoneX = Mathf.Abs(currentAspectRatio - iphoneXAspectRatio);

        // For example, 1920×1080 gives 1.78, which is 0.44 from 4:3 and 0 from 16:9, so this
        // branch runs and width 1920 selects the _Plus vector.
        if (deviationIpad > deviationIphoneX)
        {
            // Widths of exactly 1200 or 1400, or of 2000 and above, match none of these branches
            // and keep the base vector.
            if (Screen.width < 1200.0f)
            {
                if(m_overrideVector3_SE != new Vector3(0.0f, 0.0f, 0.0f))
                {
                    m_overrideVector3 = m_overrideVector3_SE;
                }
            }
            else if(Screen.width > 1200.0f && Screen.width < 1400.0f)
            {
                m_overrideVector3 = m_overrideVector3;
            }
            else if (Screen.width > 1400.0f && Screen.width < 2000.0f)
            {
                if (m_overrideVector3_Plus != new Vector3(0.0f, 0.0f, 0.0f))
                {
                    m_overrideVector3 = m_overrideVector3_Plus;
                }
            }

            if (gameObject.GetComponent<RectTransform>())
            {
                // The Vector3 converts to a Vector2 here, so the chosen z is dropped.
                GetComponent<RectTransform>().anchoredPosition = m_overrideVector3;
            }
            else
            {
                gameObject.transform.localPosition = m_overrideVector3;
            }
        }
    }

    void Update () {
        
    }
}
