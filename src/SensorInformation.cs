/*
 * Gives access to device orientation, location and compass heading through a lazily created
 * singleton. Creating it enables the gyroscope and compass and starts the location service. Each
 * property reads the latest sensor value on every call. Gyro attitude is converted before it
 * becomes Euler angles.
 */
using UnityEngine;

public sealed class SensorInformation : MonoBehaviour
{
    private static SensorInformation sInstance;

    private SensorInformation()
    {
        Init();
    }

    public static SensorInformation Instance
    {
        get
        {
            // Made with new, the instance is no engine object and compares equal to null, so it is
            // tested by reference.
            if (ReferenceEquals(sInstance, null))
            {
                sInstance = new SensorInformation();
            }
            return sInstance;
        }
    }

    public float Pitch
    {
        get
        {
            // Quaternion.eulerAngles gives degrees from 0 to 360.
            return RightToLeftHanded(Input.gyro.attitude).eulerAngles.x;
        }
    }

    public float Roll
    {
        get
        {
            return RightToLeftHanded(Input.gyro.attitude).eulerAngles.z;
        }
    }

    public float Yaw
    {
        get
        {
            return RightToLeftHanded(Input.gyro.attitude).eulerAngles.y;
        }
    }

    public float Latitude
    {
        get
        {
            // Check LocationServiceStarted first, since lastData is filled once the service runs.
            return Input.location.lastData.latitude;
        }
    }

    public float Longitude
    {
        get
        {
            return Input.location.lastData.longitude;
        }
    }

    public float Altitude
    {
        get
        {
            return Input.location.lastData.altitude;
        }
    }

    public float HorizontalAccuracy
    {
        get
        {
            return Input.location.lastData.horizontalAccuracy;
        }
    }

    /// <summary>
    /// trueHeading depends on the compass and the location service, which Init starts.
    /// </summary>
    public float DegreesToNorth
    {
        get
        {
            return Input.compass.trueHeading;
        }
    }

    public bool LocationServiceStarted
    {
        get
        {
            return Input.location.status == LocationServiceStatus.Running;
        }
    }

    private void Init()
    {
        Input.gyro.enabled = true;
        Input.compass.enabled = true;
        ActivateGPS();
    }

    private void ActivateGPS()
    {
        // After Start, the status moves through initializing to running or failed, which
        // LocationServiceStarted reflects.
        Input.location.Start();
    }

    private Quaternion RightToLeftHanded(Quaternion q)
    {
        // Negates z and w. For example, identity (0,0,0,1) becomes (0,0,0,-1), the same rotation,
        // so it still reads 0 on all three angles.
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }
}
