// Stand-in for the Unity engine's legacy Animation, AnimationClip, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationClip : Object
    {
        readonly List<(string relativePath, Type type, string propertyName, AnimationCurve curve)> m_Curves = new List<(string, Type, string, AnimationCurve)>();
        public IReadOnlyList<(string relativePath, Type type, string propertyName, AnimationCurve curve)> curves { get { return m_Curves; } }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            m_Curves.RemoveAll(c => c.relativePath == relativePath && c.type == type && c.propertyName == propertyName);
            if (curve != null) m_Curves.Add((relativePath, type, propertyName, curve));
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public Keyframe[] keys { get; }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
