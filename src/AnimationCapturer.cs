/*
 * Records this object's local position, local rotation and a timestamp on every physics step, then
 * builds an AnimationClip from the samples. Sampling continues until CreateAnim sets
 * m_StopRecording, which happens through SaveAnim or while R is held. After that the samples are
 * frozen, and each later call rebuilds the same curves. Each sample becomes one keyframe on each
 * of seven curves: three for position and four for the rotation quaternion.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimationCapturer : MonoBehaviour
{
    /// <summary>
    /// The samples share one index across m_AnimationPosition, m_AnimationRotation and m_times. All
    /// three are appended together, so their counts always match.
    /// </summary>
    List<Vector3> m_AnimationPosition = new List<Vector3>();
    List<Quaternion> m_AnimationRotation = new List<Quaternion>();
    private AnimationClip m_Clip;
    
    List<Keyframe> PositionX = new List<Keyframe>();
    List<Keyframe> PositionY = new List<Keyframe>();
    List<Keyframe> PositionZ = new List<Keyframe>();
    List<Keyframe> RotationX = new List<Keyframe>();
    List<Keyframe> RotationY = new List<Keyframe>();
    List<Keyframe> RotationZ = new List<Keyframe>();
    List<Keyframe> RotationW = new List<Keyframe>();
    List<float> m_times = new List<float>();
    bool m_StopRecording;

    Vector3 lastPos;
    Quaternion lastRot;
    void Start()
    {
        // The clip is created here, so CreateAnim relies on Start having run first.
        m_Clip = new AnimationClip();
    }

    void FixedUpdate()
    {
        if (!m_StopRecording)
        {
            m_AnimationPosition.Add(this.transform.localPosition);
            m_AnimationRotation.Add(this.transform.localRotation);
            m_times.Add(Time.time);
            lastPos = this.transform.localPosition;
            lastRot = this.transform.localRotation;
        }

        Debug.Log(gameObject.name + " " + this.transform.localPosition);

        // GetKey is true on every step the key is held, so holding R rebuilds the clip many times.
        // Recording already stops on the first of those calls.
        if (Input.GetKey("r"))
        {
            CreateAnim(m_AnimationPosition, m_AnimationRotation);
        }
    }

    public void SaveAnim()
    {
        CreateAnim(m_AnimationPosition, m_AnimationRotation);
    }

    void CreateAnim(List<Vector3> AnimationPosition, List<Quaternion> AnimationRotation)
    {
        m_StopRecording = true;
        float runtime = 0;

        
        Vector3[] tempListPos = m_AnimationPosition.ToArray();
        Quaternion[] tempListRot = m_AnimationRotation.ToArray();
        
        
        Debug.Log("# Keyframes  " + tempListPos.Length);
        // The keyframe lists are fields, so they are cleared here. Without this, a second call
        // would add every key again.
        PositionX.Clear(); PositionY.Clear(); PositionZ.Clear();
        RotationX.Clear(); RotationY.Clear(); RotationZ.Clear(); RotationW.Clear();

        // Keys keep their game-clock times. For example, samples taken at 12.02 and 12.04 give two
        // keys per curve at those times, not at zero.
        for (int index = 0; index < tempListPos.Length; index++)
        {
            runtime = m_times[index];
            PositionX.Add(new Keyframe(runtime, tempListPos[index].x));
            PositionY.Add(new Keyframe(runtime, tempListPos[index].y));
            PositionZ.Add(new Keyframe(runtime, tempListPos[index].z));
            RotationX.Add(new Keyframe(runtime, tempListRot[index].x));
            RotationY.Add(new Keyframe(runtime, tempListRot[index].y));
            RotationZ.Add(new Keyframe(runtime, tempListRot[index].z));
            RotationW.Add(new Keyframe(runtime, tempListRot[index].w));
        }
        AnimationCurve curveX = new AnimationCurve(PositionX.ToArray());
        AnimationCurve curveY = new AnimationCurve(PositionY.ToArray());
        AnimationCurve curveZ = new AnimationCurve(PositionZ.ToArray());

        AnimationCurve curveXR = new AnimationCurve(RotationX.ToArray());
        AnimationCurve curveYR = new AnimationCurve(RotationY.ToArray());
        AnimationCurve curveZR = new AnimationCurve(RotationZ.ToArray());
        AnimationCurve curveWR = new AnimationCurve(RotationW.ToArray());


        // The empty path binds each curve to the Transform of the object the clip plays on, not to
        // a child.
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);

        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.x", curveXR);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.y", curveYR);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.z", curveZR);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.w", curveWR);


        string date = DateTime.Now.ToString("yyyyMMdd");
        string time = DateTime.Now.ToString("hhmmss");
        string name = this.transform.gameObject.name;

        string path = Application.persistentDataPath + "/Save";
    }

    private void OnApplicationQuit()
    {
    }
}
