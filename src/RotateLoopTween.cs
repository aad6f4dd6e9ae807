/*
 * Swings the object's x rotation between rotateVal and 0. RotateLoop and RotateLoop2 call each
 * other through Invoke every 2 seconds. CheckRotateLoopTween pauses the tween on a perfect shot
 * and resumes the loop otherwise.
 */
using UnityEngine;

public class RotateLoopTween : MonoBehaviour
{
    public static RotateLoopTween _instance;
    /// <summary>
    /// RotateLoop returns at once while this is false. Start's call therefore does nothing unless
    /// the flag is already true or CheckRotateLoopTween sets it.
    /// </summary>
    public bool isRotateTween;
    public enum rotateAxis
    {
        X,
        Y,
        Z,
    }
    public rotateAxis axis;
    public int rotateVal;
    public float speed = 1;
    // Use this for initialization
    void Start()
    {
        _instance = this;
        RotateLoop();

    }
    // Update is called once per frame
    void Update()
    {

    }

    public void CheckRotateLoopTween()
    {
        if (!AS_Bullet.perfectShot)
        {
            iTween.Resume(this.gameObject);
            isRotateTween = true;
            RotateLoop();
        }
        else
        {
            isRotateTween = false;
            iTween.Pause(this.gameObject);
        }
    }
    void RotateLoop()
    {
        if (!isRotateTween)
            return;
        iTween.RotateTo(this.gameObject, iTween.Hash("x", rotateVal, "time", speed, "delay", 1, "easetype", iTween.EaseType.linear));
        // Each tween waits 1 s and then runs for speed seconds. With speed 1 a swing ends at 2 s,
        // just as the next is invoked.
        Invoke("RotateLoop2", 2f);
    }
    void RotateLoop2()
    {
        iTween.RotateTo(this.gameObject, iTween.Hash("x", 0, "time", speed, "delay", 1, "easetype", iTween.EaseType.linear));
        Invoke("RotateLoop", 2f);
    }
}
