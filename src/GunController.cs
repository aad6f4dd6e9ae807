using UnityEngine;

/// <summary>
/// Opens the scope on a press and shoots on the release, scores the shot on the level's targets and
/// hands the turn on in a match. The computer's shots go through the same Shot.
/// </summary>
public class GunController : MonoBehaviour
{
	public static GunController _instance;
	public float cameraFOV = 40;
	public GameObject weaponCamera;
	public GameObject scope;
	float normalFOV = 60;

	void Awake()
	{
		_instance = this;
	}

	void Update()
	{
		if (!LocalPlayerMayShoot())
			return;
		if (Input.GetMouseButtonDown(0))
		{
			ScopeIn();
		}
		else if (Input.GetMouseButtonUp(0) && scope.activeSelf)
		{
			Shot();
		}
	}

	bool LocalPlayerMayShoot()
	{
		GameManager gm = GameManager._instance;
		if (Time.timeScale == 0)
			return false;
		if (GameManager.isMultiPlayerAI || GameManager.isMultiPlayer)
			return gm.PlayerTurnID == gm.myPlayerID && !gm.isShowingInfo && !gm.isGameOver && (!GameManager.isMultiPlayer || gm.canStartMultiplayerGame);
		return gm.numberOfBullets > 0 && !gm.isPreLevelFail && !gm.isInLevelComplete;
	}

	public void ScopeIn()
	{
		if (scope.activeSelf)
			return;
		scope.SetActive(true);
		normalFOV = Camera.main.fieldOfView;
		Camera.main.fieldOfView = cameraFOV;
	}

	public void Shot()
	{
		GameManager gm = GameManager._instance;
		if (GameManager.isMultiPlayer && gm.PlayerTurnID != gm.myPlayerID)
			return;
		Vector3 origin = Camera.main.transform.position;
		Vector3 aim = Quaternion.Euler(gm.lookPos) * Vector3.forward;

		// The target hit is the one whose centre lies nearest to where the shot crosses its plane.
		AS_BulletHiter hitTarget = null;
		float nearest = float.MaxValue;
		foreach (AS_BulletHiter t in LevelData._instance.target)
		{
			float d = DistanceOnPlane(origin, aim, t.transform);
			if (d < nearest)
			{
				nearest = d;
				hitTarget = t;
			}
		}
		// 12 points at the centre, one less for each 0.1 off, nothing from 1.2 on.
		int points = 0;
		if (nearest < 1.2f)
		{
			points = 12 - Mathf.FloorToInt(nearest / 0.1f);
			gm.startTargetBlickAnim(hitTarget);
		}
		if (!GameManager.isMultiPlayerAI && !GameManager.isMultiPlayer)
			gm.ReduceBulletCountByOne();
		scope.SetActive(false);

		float distance = DistanceOnPlane(origin, aim, Gun._instance.targetPos);
		Hit(points, distance);
		if (GameManager.isMultiPlayer)
			(PhotonNetwork.isMasterClient ? gm.masterView : gm.clientView).hit(points, distance);
	}

	/// <summary>
	/// How far from the target's centre the shot crosses the target's plane; MaxValue when it never does.
	/// </summary>
	static float DistanceOnPlane(Vector3 origin, Vector3 aim, Transform target)
	{
		Vector3 normal = target.rotation * Vector3.forward;
		float along = Vector3.Dot(aim, normal);
		if (Mathf.Abs(along) < 1e-6f)
			return float.MaxValue;
		float s = Vector3.Dot(target.position - origin, normal) / along;
		if (s <= 0)
			return float.MaxValue;
		return Vector3.Distance(origin + aim * s, target.position);
	}

	/// <summary>
	/// Scores a shot on this side, the local one or the opponent's sent over the network.
	/// </summary>
	public void Hit(int points, float distance)
	{
		GameManager gm = GameManager._instance;
		if (GameManager.isMultiPlayerAI || GameManager.isMultiPlayer)
			gm.stopTimeCountDown = true;
		// In the shoot-off the distance from the centre is the score, and the lower one wins.
		if (gm.setType == 4)
		{
			if (gm.PlayerTurnID == 0)
				gm.MyScore = distance;
			else
				gm.AIScore = distance;
		}
		if (points > 0)
			AS_Bullet.perfectShot = true;
		gm.OnHitComplete(points);

		if (RotateObject._instance)
			RotateObject._instance.CheckAnyTweening();
		if (RotateObjectP._instance)
			RotateObjectP._instance.CheckAnyTweening();
		if (RotateLoopTween._instance)
			RotateLoopTween._instance.CheckRotateLoopTween();
		Invoke("reset", 1f);
	}

	public void reset()
	{
		if (scope.activeSelf)
			scope.SetActive(false);
		Camera.main.fieldOfView = normalFOV;
		if ((GameManager.isMultiPlayerAI || GameManager.isMultiPlayer) && !GameManager._instance.isGameOver)
			GameManager._instance.changePlayerTurn();
	}

	/// <summary>
	/// The computer opens its scope and shoots 3 seconds later.
	/// </summary>
	public void startAIScopeAnim()
	{
		ScopeIn();
		Invoke("Shot", 3f);
	}
}
