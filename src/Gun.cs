using UnityEngine;

/// <summary>
/// The gun's aim point. targetPos is the centre a shoot-off shot is measured from and the point the
/// computer aims at.
/// </summary>
public class Gun : MonoBehaviour
{
	public static Gun _instance;
	public Transform targetPos;
	public int targetType;
	public GameObject centerSpr;

	// The computer's aim error in degrees, widest on Easy and narrowest on Expert.
	public float[] aimError = { 2f, 1.2f, 0.6f, 0.2f };

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// The computer's aim: the angles from the main camera to targetPos, plus a random error for the
	/// chosen difficulty.
	/// </summary>
	public void getAngle()
	{
		Transform cam = Camera.main.transform;
		Vector3 dir = targetPos.position - cam.position;
		float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		float pitch = -Mathf.Atan2(dir.y, Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
		float error = aimError[(int)GameManager.selectedMultiPlayer];
		GameManager._instance.lookPos = new Vector3(pitch + Random.Range(-error, error), yaw + Random.Range(-error, error), 0f);
		cam.localRotation = Quaternion.Euler(GameManager._instance.lookPos);
	}
}
