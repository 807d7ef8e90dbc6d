/*
 * Records this object's local position, rotation and time on every physics step. Each save writes
 * all samples so far to a semicolon-separated file under persistentDataPath. Recording never
 * stops, so every save, from SaveAnim or from holding R, writes everything captured since the
 * start to a new timestamped file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class AnimationCapturerCSV : MonoBehaviour
{
    List<Vector3> m_AnimationPosition = new List<Vector3>();
    List<Quaternion> m_AnimationRotation = new List<Quaternion>();
    private AnimationClip m_Clip;
    bool m_StopRecording;
    List<float> m_times = new List<float>();


    void Start()
    {
    }

    void FixedUpdate()
    {
        if (!m_StopRecording)
        {
            m_AnimationPosition.Add(this.transform.localPosition);
            m_AnimationRotation.Add(this.transform.localRotation);
            m_times.Add(Time.time);
        }
        if (Input.GetKey("r"))
        {
            SaveAnim();
        }
    }
    
    private void CreateLine(StreamWriter stream, int i)
    {
        string delimeter = ";";
        // Each row holds the name, position x y z, rotation x y z w, the time and a trailing
        // delimiter. A row therefore splits into ten fields, and the last one is empty.
        string xLine = this.gameObject.name + delimeter + m_AnimationPosition[i].x + delimeter + m_AnimationPosition[i].y + delimeter + m_AnimationPosition[i].z + delimeter +
            m_AnimationRotation[i].x + delimeter + m_AnimationRotation[i].y + delimeter + m_AnimationRotation[i].z + delimeter + m_AnimationRotation[i].w + delimeter + m_times[i]+ delimeter;
        stream.WriteLine(xLine);
    }

    private StreamWriter CreateFile()
    {
        string path = getPath();
        StreamWriter writer = File.CreateText(path);
        Debug.Log("File created");
        return writer;
    }

    private void CloseFile(StreamWriter stWr)
    {
        stWr.Close();
    }

    public void SaveAnim()
    {
        StreamWriter file = CreateFile();
        Debug.Log(m_AnimationPosition.Count);
        for (int i = 0; i < m_AnimationPosition.Count;i++) {
            CreateLine(file, i);
        }

        CloseFile(file);
        Debug.Log("Should have saved file");
    }

    private string getPath()
    {
        //Saves the animation for the PC user
        string time = System.DateTime.Now.ToString("yyyyMMdd") + System.DateTime.Now.ToString("hhmmss");
        // The file name is the object name plus the date and time to the second. Two saves within
        // the same second share a path, and File.CreateText overwrites the earlier file.
        return Application.persistentDataPath + "/Capture" + gameObject.name + " " + time + ".csv";
    }
}
