// Stand-in for the Unity engine's SceneManagement: scenes the host registers, built in code, in build order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int m_Handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly List<(int index, AsyncOperation op)> s_Pending = new List<(int, AsyncOperation)>();
        static Scene s_Active = new Scene { m_Handle = 1, name = "", buildIndex = -1 };
        static int s_NextHandle = 2;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void AddScene(string name, Action build) { s_Scenes.Add((name, build)); }
        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }
        /// <summary>
        /// Outside a frame this stub loads the scene at once, before returning, while Unity's
        /// LoadScene always completes in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Check(sceneBuildIndex)) return;
            if (Engine.InFrame) s_Pending.Add((sceneBuildIndex, null));
            else Load(sceneBuildIndex);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (Check(sceneBuildIndex)) return null;
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add((sceneBuildIndex, op));
            return op;
        }

        static int IndexOf(string name)
        {
            int i = s_Scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }
        static bool Check(int index)
        {
            if (index >= 0 && index < s_Scenes.Count) return false;
            if (index >= 0) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return true;
        }

        internal static void EndOfFrame()
        {
            foreach (var p in s_Pending.ToList())
            {
                if (!s_Pending.Contains(p)) continue;
                if (p.op == null) { s_Pending.Remove(p); Load(p.index); continue; }
                // Progress here grows by 0.1 on each end of frame up to 0.9, whatever the scene
                // holds, unlike Unity, where it follows the real loading work.
                p.op.m_Progress = Mathf.Min(0.9f, p.op.m_Progress + 0.1f);
                if (p.op.m_Progress >= 0.9f - Engine.Epsilon)
                {
                    s_Pending.Remove(p);
                    Load(p.index);
                    p.op.Complete();
                }
            }
        }

        static void Load(int index)
        {
            foreach (GameObject go in Engine.Objects.Where(g => g.transform.parent == null && !g.m_DontDestroy).ToList()) Engine.DestroyNow(go);
            s_Active = new Scene { m_Handle = s_NextHandle++, name = s_Scenes[index].name, buildIndex = index };
            Engine.BeginDeferred();
            try { s_Scenes[index].build?.Invoke(); }
            finally { Engine.EndDeferred(); }
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
            sceneLoaded = null;
            s_Active = new Scene { m_Handle = 1, name = "", buildIndex = -1 };
        }
    }
}
