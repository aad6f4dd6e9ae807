using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character entry on the multiplayer page: the player's name and picture.
/// </summary>
public class AvatarSelection : MonoBehaviour
{
	public static AvatarSelection instance;
	public Text playerName;
	public Image myImage;

	void Awake()
	{
		instance = this;
		// The name is entered once, so each later visit shows the stored one.
		playerName.text = PlayerPrefs.GetString("playerName");
	}

	public void SubmitName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			Debug.Log("Enter a name");
			return;
		}
		playerName.text = name;
		PlayerPrefs.SetString("playerName", name);
		PlayerPrefs.SetInt("entername", 1);
		MultiPlayer._instance.characterSelectionPage.SetActive(false);
	}
}
