/*
 * Spins the object about one local axis at speed degrees per second, but only while rotate is
 * true. rotate is taken from AS_Bullet.perfectShot in Start and on each CheckAnyTweening call.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public static RotateObject _instance;
    public enum rotateAxis
    {
        X,
        Y,
        Z,
    }
    public rotateAxis axis;
    bool rotate;
    public float speed = 1f;
    // Use this for initialization
    void Start()
    {
        _instance = this;
        CheckAnyTweening();
    }

    /// <summary>
    /// A perfect shot stops the spin and anything else allows it; Update reads the flag every
    /// frame.
    /// </summary>
    public void CheckAnyTweening()
    {
        if (!AS_Bullet.perfectShot)
        {
            rotate = true;
            Debug.Log("Rotate___" + rotate);
        }
        else
        {
            rotate = false;
            Debug.Log("Rotate___" + rotate);
        }
    }
    void Update()
    {
        if (rotate)
        {
            if (axis == rotateAxis.X)
            {
                // The spin is scaled by frame time, so speed 90 at 60 fps turns 1.5 degrees per
                // frame about the object's own axis.
                transform.Rotate((speed) * Time.deltaTime, 0, 0);
            }
            if (axis == rotateAxis.Y)
            {
                transform.Rotate(0, (speed) * Time.deltaTime, 0);
            }
            if (axis == rotateAxis.Z)
            {
                transform.Rotate(0, 0, (speed) * Time.deltaTime);
            }

        }

    }
}
