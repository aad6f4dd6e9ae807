/*
 * Fills the level-start rewards panel each time it is enabled, showing the level number, the
 * points needed for each star and each star's reward. EnableLoading then shows a loading image and
 * switches to the game scene after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearRewards : MonoBehaviour {
	
	public static ClearRewards _instance;
	public Text titleText;
	public int pointsToCollect;
	public int[] pointsArray;
	public GameObject loadingRotator;

	public int firstStarReward = 100;
	public int secondStarReward = 150;
	public int thirdStarReward = 200;

	[HideInInspector]
	public int firstStarPoints;
	[HideInInspector]
	public int secondStarPoints;
	[HideInInspector]
	public int thirdStarPoints;

	public Text firstStarText;
	public Text secondStarText;
	public Text thirdStarText;

	public Text firstStarRewardText;
	public Text secondStarRewardText;
	public Text thirdStarRewardText;

	public GameObject loadingImage;

	void Awake () {
		_instance = this;
	}


	void OnEnable () {

		titleText.text = "Level : "+LevelSelection._instance.levelNumber.ToString();

		for (int i = 0; i < pointsArray.Length; i++) {
			// Reads only the entry for the current level, as levelNumber counts from 1, then
			// leaves the loop; with an empty array pointsToCollect keeps its previous value.
			pointsToCollect = pointsArray [LevelSelection._instance.levelNumber - 1];
			break;
		}

		firstStarPoints = pointsToCollect;
		// Later stars need 3 and 8 more points, so a base of 10 gives thresholds 10, 13 and 18.
		secondStarPoints = pointsToCollect + 3;
		thirdStarPoints = pointsToCollect + 8;

		firstStarText.text = pointsToCollect.ToString();
		secondStarText.text = secondStarPoints.ToString();
		thirdStarText.text = thirdStarPoints.ToString();

		Debug.Log ("firstStarPoints_______" + pointsToCollect);
		Debug.Log ("secondStarPoints_______" + secondStarPoints);
		Debug.Log ("thirdStarPoints_______" + thirdStarPoints);

		firstStarRewardText.text = firstStarReward.ToString();
		secondStarRewardText.text = secondStarReward.ToString();
		thirdStarRewardText.text = thirdStarReward.ToString();

		loadingImage.SetActive (false);

	}

	public void EnableLoading () {
		loadingImage.SetActive (true);
		// Invoke calls LoadIngame by name after five seconds of game time.
		Invoke ("LoadIngame", 5f);
	}

	void LoadIngame () {
		Application.LoadLevel ("InGame");
	}
}
