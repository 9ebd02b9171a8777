/*
 * Produces car steering on Android from one input source per frame, picked by which controller is
 * active: a Moga pad, an Xperia stick, or device tilt. Tilt uses the gyroscope's gravity vector
 * while that works and otherwise the accelerometer. SteerValue returns m_horizontal.
 */
using UnityEngine;

public class carAndroidSteer : carSteering
{
    /// <summary>
    /// Cleared if the gyroscope cannot be enabled or its readings stall, and never set again
    /// afterwards.
    /// </summary>
    private bool m_GryoEneable = false;
    private Vector3 m_lastGyroValue = Vector3.zero;

    public carAndroidSteer (carBase carRef)
    {
        m_playerRef = carRef;

        m_GryoEneable = SystemInfo.supportsGyroscope;
        
        if (m_GryoEneable && !Input.gyro.enabled)
        {
            Input.gyro.enabled = true;
            if (!Input.gyro.enabled)
            {
                m_GryoEneable = false;
            }
        }
    }

    public override void SetSteering(float value)
    {
        base.SetSteering (value);
    }

    public override float SteerValue
    {
        get 
        {
            return m_horizontal;
        }
    }

    public override void Update ()
    {
        m_horizontal = 0;
        if (RRInput.IsActive(eControllerType.MogaAndroid))
        {
            // Axis input wins over buttons: Action10 gives -1, Action11 gives 1, and no input
            // gives 0.
            if(Mathf.Abs(RRInput.Instance.GetAxis(RRInput.eAxis.Axis1)) > 0)
            {
                SetSteering(RRInput.Instance.GetAxis(RRInput.eAxis.Axis1));
            }
            else if (RRInput.Instance.GetKey(RRInput.eKey.Action10))
            {
                SetSteering(-1);
            }
            else if (RRInput.Instance.GetKey(RRInput.eKey.Action11))
            {
                SetSteering(1);
            }
            else
            {
                SetSteering(0);
            }
        }
        else if (RRInput.IsActive(eControllerType.Xperia))
        {
            Vector2 left = RRInput.LeftStick;
            // Stick x outside the dead zone wins; otherwise Unity's "Horizontal" axis is used.
            if (Mathf.Abs(left.x) > ACCELEROMRTER_DEAD_ZONE)
            {
                SetSteering(left.x);
            }
            else
            {
                SetSteering(Input.GetAxis("Horizontal")); 
            }
        }
        else
        {
            m_horizontal = 0;
            Vector3 accel = getAcceleration();
            // Tilt inside the dead zone leaves 0. Outside it is scaled, e.g. x 0.4 with a
            // TILT_FACTOR of 2 gives 0.8.
            if(Mathf.Abs(accel.x) > ACCELEROMRTER_DEAD_ZONE)
            {
                m_horizontal += accel.x;
                m_horizontal = m_horizontal * CONST.TILT_FACTOR;
            }
        }
    }

    Vector3 getAcceleration ()
    {
        Vector3 accel = Input.acceleration;

        if (m_GryoEneable && SystemInfo.supportsGyroscope)
        {
            accel = Input.gyro.gravity;

            Vector3 gyroDiff = accel - m_lastGyroValue;
            // A zero gravity vector, or one identical to last frame's, disables the gyro for good.
            // This frame still returns that reading, and the first check compares against zero.
            if (accel.sqrMagnitude <= 0 || gyroDiff.sqrMagnitude <= 0)
            {
                Debug.Log(" Falling back to accelerometer! ");
                m_GryoEneable = false;
            }

            // Kept for the next frame's comparison.
            m_lastGyroValue = accel;
        }
        return accel;
    }
}
