using UnityEngine;

/// <summary>
/// The data of one level, set on the level object. The level shown last is _instance.
/// </summary>
public class LevelData : MonoBehaviour
{
	public static LevelData _instance;
	public AS_BulletHiter[] target;
	public int pointsToCollect;
	public int bullets;
	public int firstStarPoints, secondStarPoints, thirdStarPoints;
	public int firstStarReward, secondStarReward, thirdStarReward;
	public GameObject player1Blocker, player2Blocker;
	public Transform[] MYTargetPos;
	public Transform[] AITargetPos;

	void Awake()
	{
		_instance = this;
	}
}
