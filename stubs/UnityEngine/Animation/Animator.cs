// Stand-in for the Unity engine's Animator (parameters, and the current state and transition the host reports: no state machine), its state infos and StateMachineBehaviour.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name != null && (name == m_Name || name.EndsWith("." + m_Name)); }
    }

    public struct AnimatorTransitionInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name != null && name == m_Name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        readonly Dictionary<int, string> m_States = new Dictionary<int, string>(), m_Transitions = new Dictionary<int, string>();

        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion rootRotation { get { return transform.rotation; } }

        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            SetFloat(name, dampTime <= 0f ? value : current + (value - current) * (1f - Mathf.Exp(-deltaTime / dampTime)));
        }
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return m_Triggers.Contains(name); }

        public void Play(string stateName, int layer = -1) { m_States[layer < 0 ? 0 : layer] = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_States.TryGetValue(layerIndex, out string s) ? s : null };
        }
        public void SetTransition(string name, int layer = 0) { m_Transitions[layer] = name; }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
        {
            return new AnimatorTransitionInfo { m_Name = m_Transitions.TryGetValue(layerIndex, out string s) ? s : null };
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
