/*
 * Sets GameManager's static mode flags and then loads InGame, so the flags carry into the new
 * scene. Each entry point clears the other mode's flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The multiplayer page: a match against the computer at a difficulty, or online.
/// </summary>
public class MultiPlayer : MonoBehaviour
{
	public static MultiPlayer _instance;
	public GameObject characterSelectionPage;
	public int easyPrizeMoney = 100;
	public int MediumPrizeMoney = 200;
	public int DifficultPrizeMoney = 300;
	public int ExpertPrizeMoney = 500;
	public Image profileImg2;

	void Awake()
	{
		_instance = this;
	}

	public void PlayWithAI(int difficulty)
	{
		GameManager.isMultiPlayerAI = true;
		GameManager.isMultiPlayer = false;
		// Gun.aimError is indexed by this value, so difficulty runs from 0 to 3. An empty room
		// name makes photonConnectMananger join a random room.
		GameManager.selectedMultiPlayer = (GameManager.multiPlayerType)difficulty;
		Application.LoadLevel("InGame");
	}

	public void PlayOnline()
	{
		GameManager.isMultiPlayer = true;
		GameManager.isMultiPlayerAI = false;
		GameManager.privateRoomName = "";
		Application.LoadLevel("InGame");
	}
}
