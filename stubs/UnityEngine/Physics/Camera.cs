// Stand-in for the Unity engine's Camera: projection between world, viewport and screen space.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_Aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Pixel size comes only from the target texture or the screen; Unity takes it from the
        /// camera's pixel rect, so there a viewport rect smaller than full screen gives smaller
        /// values.
        /// </summary>
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; } set { m_Aspect = value; } }

        public static Camera main
        {
            get
            {
                return Engine.Objects.Where(g => g && g.activeInHierarchy && g.tag == "MainCamera")
                    .SelectMany(g => g.m_Components.OfType<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }

        Vector2 HalfSize(float depth)
        {
            float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(p.z);
            return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector2 half = HalfSize(nearClipPlane);
            Vector3 onNear = new Vector3((pos.x / pixelWidth * 2f - 1f) * half.x, (pos.y / pixelHeight * 2f - 1f) * half.y, nearClipPlane);
            Vector3 origin = transform.position + transform.rotation * onNear;
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }
}
