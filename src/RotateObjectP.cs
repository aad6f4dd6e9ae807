/*
 * Swings the object like a pendulum about one local axis. It first offsets the current angle by
 * -pendulum_dist, then ping-pong tweens it to +pendulum_dist with easeInOutSine, pendumum_time
 * each way. CheckAnyTweening starts the swing when there is no perfect shot and stops every iTween
 * on the object otherwise. Only the Pendulum type does anything here.
 */
using UnityEngine;


public class RotateObjectP : MonoBehaviour
{
    public static RotateObjectP _instance;
    /// <summary>
    /// MoveToInitPos acts only when this is Typee.Pendulum; other values leave the object still.
    /// </summary>
    public Typee r_type;

    [Header("Rotation Props")]
    public float speed;
    public bool isRotateP;
    public RotationAxis axis = RotationAxis.Z;

    [Header("Pendulum Props")]
    public float pendulum_dist = 1;
    public float pendumum_time = 1;

    public void CheckAnyTweening()
    {
        if (!AS_Bullet.perfectShot)
        {
            MoveToInitPos();
        }
        else
        {
            // Stopping leaves the object at whatever angle the tween had reached.
            iTween.Stop(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        _instance = this;
        CheckAnyTweening();
    }

    void MoveToInitPos()
    {
        if (r_type == Typee.Pendulum)
        {
            if (axis == RotationAxis.X)
            {
                // The offset is applied to the current angle, so the swing is centred on the angle
                // at the time of the call. For example, angle 0 and pendulum_dist 30 set -30, and
                // the target becomes 30.
                Vector3 initPos = transform.localEulerAngles;
                initPos.x -= pendulum_dist;
                transform.localEulerAngles = initPos;
                float x = initPos.x;


                iTween.RotateTo(gameObject, iTween.Hash("x", x + pendulum_dist * 2, "easeType"
                    , iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.pingPong, "time"
                    , pendumum_time, "islocal", true));
            }
            else if (axis == RotationAxis.Y)
            {
                Vector3 initPos = transform.localEulerAngles;
                initPos.y -= pendulum_dist;
                transform.localEulerAngles = initPos;
                float y = initPos.y;


                iTween.RotateTo(gameObject, iTween.Hash("y", y + pendulum_dist * 2, "easeType"
                    , iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.pingPong, "time"
                    , pendumum_time, "islocal", true));
            }
            else if (axis == RotationAxis.Z)
            {
                Vector3 initPos = transform.localEulerAngles;
                initPos.z -= pendulum_dist;
                transform.localEulerAngles = initPos;
                float z = initPos.z;


                iTween.RotateTo(gameObject, iTween.Hash("z", z + pendulum_dist * 2, "easeType"
                    , iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.pingPong, "time"
                    , pendumum_time, "islocal", true));
            }
        }
    }



    // Update is called once per frame
    void Update()
    {

    }
}
