// Plain stand-in for the bullet-time action camera asset (AS_Bullet, AS_BulletHiter, AS_ActionCamera,
// AS_ActionPreset). No camera effect is rebuilt: these keep and log their state.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
	public static bool perfectShot;
}

/// <summary>Marks an object as a target that bullets can hit.</summary>
public class AS_BulletHiter : MonoBehaviour { }

public class AS_ActionCamera : MonoBehaviour
{
	public bool cameraTemp;
	public float bulletTime;

	public AS_ActionPreset GetPresets() { return GetComponent<AS_ActionPreset>(); }
	public void StopAnim() { Debug.Log("ActionCamera: stop"); }
	public void ActionBullet(float seconds) { bulletTime = seconds; Debug.Log("ActionCamera: bullet time " + seconds + " s"); }
}

public class AS_ActionPreset : MonoBehaviour
{
	public void OnBulletDestroy() { Debug.Log("ActionPreset: bullet destroyed"); }
}
