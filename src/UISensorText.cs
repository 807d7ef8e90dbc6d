/*
 * Each frame, writes one SensorInformation reading into the attached Text as a plain ToString
 * value; the serialized type chooses pitch, roll or degrees to north.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public sealed class UISensorText : MonoBehaviour
{
    public enum SensorInfoType { Pitch, Roll, DegreesToNorth };
    [SerializeField]
    private SensorInfoType type;

    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        text.text = UpdateSensorInformation();
    }

    private string UpdateSensorInformation()
    {
        switch (type)
        {
            case SensorInfoType.Pitch:
                {
                    return SensorInformation.Instance.Pitch.ToString();
                }
            case SensorInfoType.Roll:
                {
                    return SensorInformation.Instance.Roll.ToString();
                }
            case SensorInfoType.DegreesToNorth:
                {
                    return SensorInformation.Instance.DegreesToNorth.ToString();
                }
        }

        // Reached only for a type value outside the three cases, which leaves the text blank.
        return string.Empty;
    }
} 
