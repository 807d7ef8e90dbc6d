/*
 * Reads a semicolon-separated capture file and rebuilds it as an AnimationClip with seven curves,
 * three for local position and four for the rotation quaternion. Start turns path into a full path
 * inside the project's Animation/EditorCapture folder, so it must run before CreateAnim.
 * CreateAnim parses each row into parallel float lists. CreateClip then turns those lists into
 * keyframes at the recorded times.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class CreateAnimFromCSV : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector as a file name inside the capture folder. Start rewrites it once into a
    /// full path.
    /// </summary>
    public string path;
    private AnimationClip m_Clip;
    string goName;
    

    List<float> PositionX = new List<float>();
    List<float> PositionY = new List<float>();
    List<float> PositionZ = new List<float>();
    List<float> RotationX = new List<float>();
    List<float> RotationY = new List<float>();
    List<float> RotationZ = new List<float>();
    List<float> RotationW = new List<float>();
    List<float> m_times = new List<float>();


    List<Keyframe> KF_PositionX = new List<Keyframe>();
    List<Keyframe> KF_PositionY = new List<Keyframe>();
    List<Keyframe> KF_PositionZ = new List<Keyframe>();
    List<Keyframe> KF_RotationX = new List<Keyframe>();
    List<Keyframe> KF_RotationY = new List<Keyframe>();
    List<Keyframe> KF_RotationZ = new List<Keyframe>();
    List<Keyframe> KF_RotationW = new List<Keyframe>();

    void Start()
    {
        path = Application.dataPath + "/Animation/EditorCapture/" + path;
        m_Clip = new AnimationClip();
    }

    public void CreateAnim()
    {
        string input = OpenFile();
        // A file whose last row ends in a line break splits into a final empty string, which the
        // loop below skips.
        string[] lines = input.Split("\n"[0]);
        // A new read replaces the rows of an earlier one.
        PositionX.Clear(); PositionY.Clear(); PositionZ.Clear();
        RotationX.Clear(); RotationY.Clear(); RotationZ.Clear(); RotationW.Clear();
        m_times.Clear();

        // Fields are name, px, py, pz, rx, ry, rz, rw and time. For example, the row
        // Cam;1;2;3;0;0;0;1;0.5; gives position (1,2,3), identity rotation and time 0.5. A
        // malformed number makes float.Parse throw, and CreateClip is then never reached.
        for (int i = 0; i < lines.Length-1; i++)
        {
            string[] fields = ReadLine(lines[i], 0);
            PositionX.Add(float.Parse(fields[1]));
            PositionY.Add(float.Parse(fields[2]));
            PositionZ.Add(float.Parse(fields[3]));

            RotationX.Add(float.Parse(fields[4]));
            RotationY.Add(float.Parse(fields[5]));
            RotationZ.Add(float.Parse(fields[6]));
            RotationW.Add(float.Parse(fields[7]));

            m_times.Add(float.Parse(fields[8]));
            // goName ends up holding the name from the last row read.
            goName = fields[0];
        }
        CreateClip();
    }

    private void CreateClip()
    {
        float runtime = 0;
        Debug.Log("# Keyframes  " + PositionX.Count);
        KF_PositionX.Clear(); KF_PositionY.Clear(); KF_PositionZ.Clear();
        KF_RotationX.Clear(); KF_RotationY.Clear(); KF_RotationZ.Clear(); KF_RotationW.Clear();

        for (int index = 0; index < PositionX.Count; index++)
        {
            // Keys keep their recorded times, so a capture that began at game time 12.3 has its
            // first key at 12.3, not zero.
            runtime = m_times[index];
            KF_PositionX.Add(new Keyframe(runtime, PositionX[index]));
            KF_PositionY.Add(new Keyframe(runtime, PositionY[index]));
            KF_PositionZ.Add(new Keyframe(runtime, PositionZ[index]));
            KF_RotationX.Add(new Keyframe(runtime, RotationX[index]));
            KF_RotationY.Add(new Keyframe(runtime, RotationY[index]));
            KF_RotationZ.Add(new Keyframe(runtime, RotationZ[index]));
            KF_RotationW.Add(new Keyframe(runtime, RotationW[index]));
        }
        AnimationCurve curveX = new AnimationCurve(KF_PositionX.ToArray());
        AnimationCurve curveY = new AnimationCurve(KF_PositionY.ToArray());
        AnimationCurve curveZ = new AnimationCurve(KF_PositionZ.ToArray());

        AnimationCurve curveXR = new AnimationCurve(KF_RotationX.ToArray());
        AnimationCurve curveYR = new AnimationCurve(KF_RotationY.ToArray());
        AnimationCurve curveZR = new AnimationCurve(KF_RotationZ.ToArray());
        AnimationCurve curveWR = new AnimationCurve(KF_RotationW.ToArray());

        m_Clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);

        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.x", curveXR);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.y", curveYR);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.z", curveZR);
        m_Clip.SetCurve(string.Empty, typeof(Transform), "localRotation.w", curveWR);

        string date = DateTime.Now.ToString("yyyyMMdd");
        string time = DateTime.Now.ToString("hhmmss");
        string name = goName;
        Debug.Log("Created clip");
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so the file is read again and the clip
        // rebuilt on each of those frames.
        if (Input.GetKey("c"))
        {
            CreateAnim();
        }
    }

    private string OpenFile()
    {
        return File.ReadAllText(path);
    }

    private string[] ReadLine(string line, int i)
    {
        string x = File.ReadAllText(path);
        // Trim strips surrounding whitespace, including a carriage return left by Windows line
        // endings. With i of 0, the separator is the semicolon.
        return line.Trim().Split(";"[i]);
    }

}
