// Stand-in for the Unity engine's editor drawing (Gizmos) and immediate-mode GUI (GUILayout): no renderer, so they draw nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
    }
}
