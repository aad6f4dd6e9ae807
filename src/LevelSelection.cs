using UnityEngine;

/// <summary>
/// The level selection page. A chosen level opens its info pop-up (ClearRewards).
/// </summary>
public class LevelSelection : MonoBehaviour
{
	public static LevelSelection _instance;
	public int levelNumber;
	public GameObject levelInfoPopup;

	void Awake()
	{
		_instance = this;
	}

	public void SelectLevel(int level)
	{
		if (level > PlayerPrefs.GetInt(GameEnum.levelUnlocked))
		{
			Debug.Log("Level " + level + " is locked");
			return;
		}
		levelNumber = level;
		GameManager.isMultiPlayerAI = false;
		GameManager.isMultiPlayer = false;
		// A level starts from nothing: the stored points are what the level's hits add up to.
		PlayerPrefs.SetInt(GameEnum.points, 0);
		levelInfoPopup.SetActive(true);
	}
}
