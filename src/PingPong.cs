/*
 * Each time the object is enabled and startAfter seconds pass, iTween scales it by 1.1 on x and y
 * over 0.3 s and back, repeating in a ping-pong loop.
 */
using UnityEngine;

public class PingPong : MonoBehaviour
{
    private float X = 1.1f;
    private float Y = 1.1f;
    private float time = 0.3f;
    public float startAfter = 1;
    iTween.EaseType effectType = iTween.EaseType.easeInExpo;
    void OnEnable()
    {
        Invoke("PingPongAnim", startAfter);
    }
    void PingPongAnim()
    {
        iTween.ScaleBy(this.gameObject, iTween.Hash("x", X, "y", Y, "time", time, "loopType", iTween.LoopType.pingPong, "islocal", true, "easeType", effectType));
    }
}
