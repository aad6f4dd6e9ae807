using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The star slider: fills with the points collected up to the third star's points, and shows each
/// star once its points are reached.
/// </summary>
public class StarFiller : MonoBehaviour
{
	public static StarFiller _instance;
	public Image fillerImage;
	public GameObject firstStar, secondStar, thirdStar;

	void Awake()
	{
		_instance = this;
	}

	public void StarFillerSlider()
	{
		int points = GameManager._instance.pointsCollected;
		LevelData level = LevelData._instance;
		fillerImage.fillAmount = Mathf.Clamp((float)points / level.thirdStarPoints, 0, 1);
		firstStar.SetActive(points >= level.firstStarPoints);
		secondStar.SetActive(points >= level.secondStarPoints);
		thirdStar.SetActive(points >= level.thirdStarPoints);
	}
}
