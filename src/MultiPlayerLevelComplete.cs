/*
 * Shows the result screen at the end of a two-player match and credits the prize. Awake hides the
 * win markers and copies names, profile sprites and prize amounts from the GameManager and
 * MultiPlayer singletons, so both must exist before this object wakes. Each OnEnable slides the
 * result strips in, makes the set markers transparent and starts WinnerCupTweening. That coroutine
 * reveals the set winners one at a time from GameManager fields, adding a shoot-off row after a
 * draw. It then schedules EnableRay, which marks the overall winner and may add coins to
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class MultiPlayerLevelComplete : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public static MultiPlayerLevelComplete _instance;
	public GameObject player_1_ProfilePic, player_2_ProfilePic;
	public GameObject winImg_1, winImg_2;
	public GameObject ray_1, ray_2;
	/// <summary>
	/// The MyPlayer images sit on the player 1 side, which pairs with player1ShootOffScoreTxt and
	/// winImg_1. The AIPlayer images sit on the player 2 side.
	/// </summary>
	public GameObject MyPlayerSet1WinImg, MyPlayerSet1LossImg;
	public GameObject MyPlayerSet2WinImg, MyPlayerSet2LossImg;
	public GameObject MyPlayerSet3WinImg, MyPlayerSet3LossImg;
	public GameObject MyPlayerSet4WinImg, MyPlayerSet4LossImg;
	public GameObject AIPlayerSet1WinImg, AIPlayerSet1LossImg;
	public GameObject AIPlayerSet2WinImg, AIPlayerSet2LossImg;
	public GameObject AIPlayerSet3WinImg, AIPlayerSet3LossImg;
	public Text player1ShootOffScoreTxt, player2ShootOffScoreTxt;
	public GameObject AIPlayerSet4WinImg, AIPlayerSet4LossImg;
	public Text playerName_1,playerName_2;
	public Image profileImg1, profileImg2;
	public GameObject strip_1, strip_2, strip_3,shootOffStrip;
	/// <summary>
	/// Sets the gap between steps. Strips start at 0, 0.7 and 1.4 seconds, the shoot-off strip at
	/// 2.1, and each set reveal follows the last by 0.7 seconds.
	/// </summary>
	float setTime = 0.7f;
	public Image ray1,ray2,ray3,ray4,ray5,ray6,ray7,ray8;
	public GameObject opponentLefttxt;
	public GameObject winnerParticleEffect;
	/// <summary>
	/// ScaleFrom starts a marker at 5 times its authored scale and shrinks it back over scaleTime
	/// (0.2 seconds), giving a stamp effect.
	/// </summary>
	int winImgScale_X = 5;
	int winImgScale_Y = 5;
	float scaleTime = 0.2f;
	iTween.EaseType easetype = iTween.EaseType.easeInCirc;
	/// <summary>
	/// Never assigned in this class, so it stays 0 and every scale tween starts at once.
	/// </summary>
	float punchDelay;
	float crossFadeDuration = 0.4f;
	/// <summary>
	/// Cached in Awake from MultiPlayer and read only by EnableRay when the local player wins
	/// against the AI.
	/// </summary>
	int easyPrizeMoney,mediumPrizeMoney,difficultPrizeMoney,expertPrizeMoney;
	public GameObject shareToggleTickimg;
	public bool isShareToggleEnabled;
    void Awake()
    {
		_instance = this;
		// The share option starts on, with its tick shown, every time this object wakes.
		isShareToggleEnabled = true;
		shareToggleTickimg.SetActive(true);
		// Only the win images are hidden. The loss images keep whatever state they were given in
		// the scene.
		MyPlayerSet1WinImg.SetActive (false);
		MyPlayerSet2WinImg.SetActive (false);
		MyPlayerSet3WinImg.SetActive (false);
		MyPlayerSet4WinImg.SetActive (false);

		AIPlayerSet1WinImg.SetActive (false);
		AIPlayerSet2WinImg.SetActive (false);
		AIPlayerSet3WinImg.SetActive (false);
		AIPlayerSet4WinImg.SetActive (false);

		winImg_1.SetActive (false);
		winImg_2.SetActive (false);
		ray_1.SetActive (false);
		ray_2.SetActive (false);

		playerName_1.gameObject.SetActive (false);
		playerName_2.gameObject.SetActive (false);
		shootOffStrip.SetActive (false);
		player1ShootOffScoreTxt.gameObject.SetActive (false);
		player2ShootOffScoreTxt.gameObject.SetActive (false);
		ray7.gameObject.SetActive (false);
		ray8.gameObject.SetActive (false);

        playerName_1.text = GameManager.playerName_1;
        playerName_2.text = GameManager.playerName_2;

		// MultiPlayer._instance must already be set when Awake runs, or these reads throw.
		easyPrizeMoney = MultiPlayer._instance.easyPrizeMoney;
		mediumPrizeMoney = MultiPlayer._instance.MediumPrizeMoney;
		difficultPrizeMoney = MultiPlayer._instance.DifficultPrizeMoney;
		expertPrizeMoney = MultiPlayer._instance.ExpertPrizeMoney;
		player_1_ProfilePic.GetComponent<Image> ().sprite = GameManager._instance.profileImg1.sprite;
		player_2_ProfilePic.GetComponent<Image> ().sprite = GameManager._instance.profileImg2.sprite;		
    }
    void OnEnable()
    {
		opponentLefttxt.SetActive (false);
		// MoveFrom with islocal places each strip 1000 units to the left of its local position and
		// tweens it back. The growing delays make the strips arrive one after another.
		iTween.MoveFrom (strip_1.gameObject, iTween.Hash ("x", -1000, "time", setTime,"delay",0, "islocal",true, "easetype", iTween.EaseType.easeInOutBack)); 
		iTween.MoveFrom (strip_2.gameObject, iTween.Hash ("x", -1000, "time", setTime,"delay",setTime, "islocal",true, "easetype", iTween.EaseType.easeInOutBack));
		iTween.MoveFrom (strip_3.gameObject, iTween.Hash ("x", -1000, "time", setTime,"delay",2*setTime, "islocal",true, "easetype", iTween.EaseType.easeInOutBack));
		// The shoot-off strip is shown only after a drawn match and slides in fourth. The same
		// flag is read again in WinnerCupTweening before that coroutine clears it.
		if (GameManager._instance.isDrawComplete) {
			shootOffStrip.SetActive (true);
			iTween.MoveFrom (shootOffStrip.gameObject, iTween.Hash ("x", -1000, "time", setTime,"delay",3*setTime, "islocal",true, "easetype", iTween.EaseType.easeInOutBack));
		}
		// A zero-duration fade makes each image invisible at once, so the CrossFadeAlpha(1, ...)
		// calls in WinnerCupTweening visibly fade them in.
		ray1.CrossFadeAlpha (0, 0, true);
		ray2.CrossFadeAlpha (0, 0, true);
		ray3.CrossFadeAlpha (0, 0, true);
		ray4.CrossFadeAlpha (0, 0, true);
		ray5.CrossFadeAlpha (0, 0, true);
		ray6.CrossFadeAlpha (0, 0, true);
		ray7.CrossFadeAlpha (0, 0, true);
		ray8.CrossFadeAlpha (0, 0, true);
		MyPlayerSet1WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		MyPlayerSet2WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		MyPlayerSet3WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		MyPlayerSet4WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);

		AIPlayerSet1WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		AIPlayerSet2WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		AIPlayerSet3WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		AIPlayerSet4WinImg.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		// Unity stops the coroutine if the object is disabled, and the next enable starts a new
		// one from the beginning.
		StartCoroutine (WinnerCupTweening ());

		// The ad call is skipped when no AdManager instance exists.
		if (AdManager.instance) {
			AdManager.instance.RunActions (AdManager.PageType.LC,100,0);
		}
    }
    IEnumerator WinnerCupTweening()
    {
		// The first wait is 0.7 * 3 / 4 = 0.525 seconds, so the set 1 marker appears while strip 2
		// is still moving.
		yield return new WaitForSeconds ((setTime*3)/4);
			if (GameManager._instance.isOpponentPlayerLeft)
			{
				opponentLefttxt.SetActive (true);
			} else {
				opponentLefttxt.SetActive (false);
			}
			playerName_1.gameObject.SetActive (true);
			playerName_2.gameObject.SetActive (true);
		// A set winner of 0 marks the player 1 side and 1 marks the player 2 side. Any other value
		// marks both sides, as when a set is tied.
		if (GameManager._instance.set_1_Winner == 0) {
			MyPlayerSet1WinImg.SetActive (true);
			iTween.ScaleFrom (MyPlayerSet1WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			MyPlayerSet1WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		} else if (GameManager._instance.set_1_Winner == 1) {
			AIPlayerSet1WinImg.SetActive (true);
			iTween.ScaleFrom (AIPlayerSet1WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			AIPlayerSet1WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		} else {
			MyPlayerSet1WinImg.SetActive (true);
			iTween.ScaleFrom (MyPlayerSet1WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			MyPlayerSet1WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
			AIPlayerSet1WinImg.SetActive (true);
			iTween.ScaleFrom (AIPlayerSet1WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			AIPlayerSet1WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		}

		// Sets 2 and 3 follow at 0.7 second steps, so the set 3 marker appears at 0.525 + 1.4 =
		// 1.925 seconds.
		yield return new WaitForSeconds (setTime);
		if (GameManager._instance.set_2_Winner == 0) {
			MyPlayerSet2WinImg.SetActive (true);
			iTween.ScaleFrom (MyPlayerSet2WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			MyPlayerSet2WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		} else if (GameManager._instance.set_2_Winner == 1) {
			AIPlayerSet2WinImg.SetActive (true);
			iTween.ScaleFrom (AIPlayerSet2WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			AIPlayerSet2WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		} else {
			MyPlayerSet2WinImg.SetActive (true);
			iTween.ScaleFrom (MyPlayerSet2WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			MyPlayerSet2WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
			AIPlayerSet2WinImg.SetActive (true);
			iTween.ScaleFrom (AIPlayerSet2WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			AIPlayerSet2WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		}

		yield return new WaitForSeconds (setTime);
		if (GameManager._instance.set_3_Winner == 0) {
			MyPlayerSet3WinImg.SetActive (true);
			iTween.ScaleFrom (MyPlayerSet3WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			MyPlayerSet3WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		} else if (GameManager._instance.set_3_Winner == 1) {
			AIPlayerSet3WinImg.SetActive (true);
			iTween.ScaleFrom (AIPlayerSet3WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			AIPlayerSet3WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		} else {
			MyPlayerSet3WinImg.SetActive (true);
			iTween.ScaleFrom (MyPlayerSet3WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			MyPlayerSet3WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
			AIPlayerSet3WinImg.SetActive (true);
			iTween.ScaleFrom (AIPlayerSet3WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			AIPlayerSet3WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
		}

		// Unlike sets 1 to 3, the fourth set has no both-sides case. A set_4_Winner of 0 marks
		// player 1, and any other value marks player 2.
		if (GameManager._instance.isDrawComplete) {
			Debug.LogError ("draw winner" + GameManager._instance.set_4_Winner);
			yield return new WaitForSeconds (setTime);
			player1ShootOffScoreTxt.gameObject.SetActive (true);
			player2ShootOffScoreTxt.gameObject.SetActive (true);

			// Scores are rounded to four decimal places, so 7.123456 is shown as "7.1235".
			player1ShootOffScoreTxt.text = Math.Round (GameManager._instance.MyScore, 4) + "";
			player2ShootOffScoreTxt.text = Math.Round (GameManager._instance.AIScore, 4) + "";

			if (GameManager._instance.set_4_Winner == 0) {
				MyPlayerSet4WinImg.SetActive (true);
				iTween.ScaleFrom (MyPlayerSet4WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
				MyPlayerSet4WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
				iTween.ScaleFrom (player1ShootOffScoreTxt.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			} else {
				AIPlayerSet4WinImg.SetActive (true);
				iTween.ScaleFrom (AIPlayerSet4WinImg.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
				AIPlayerSet4WinImg.GetComponent<Image>().CrossFadeAlpha(1,crossFadeDuration,true);
				iTween.ScaleFrom (player2ShootOffScoreTxt.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			}
			// Clearing the flag here keeps a later enable of this screen from showing the
			// shoot-off row again. OnEnable has already read the flag before this point.
			GameManager._instance.isDrawComplete = false;
		}

		// EnableRay is called by name 0.8 seconds after the last reveal, so renaming that method
		// silently stops the final step.
		Invoke ("EnableRay",0.8f);
    }
    void EnableRay()
    {
		// A finalWinner of 0 crowns the left side and places the particles at x = -180. Any other
		// value crowns the right side at x = 165.
		if(GameManager._instance.finalWinner == 0)
		{
				winImg_1.SetActive (true);
				iTween.ScaleFrom (winImg_1.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
				ray_1.SetActive (true);
			winnerParticleEffect.SetActive (true);
			winnerParticleEffect.transform.localPosition = new Vector3 (-180,286,-26);
		}
		else
		{
			ray_2.SetActive (true);
				winImg_2.SetActive (true);
				iTween.ScaleFrom (winImg_2.gameObject, iTween.Hash ("x", winImgScale_X, "y", winImgScale_Y, "time", scaleTime, "delay", punchDelay, "easetype", easetype));
			winnerParticleEffect.SetActive (true);
			winnerParticleEffect.transform.localPosition = new Vector3 (165,286,-26);
		}
		// Coins are added only when the match is against the AI and finalWinner equals myPlayerID.
		// The display above uses a fixed side instead, so it does not depend on myPlayerID.
		if (GameManager._instance.finalWinner == GameManager._instance.myPlayerID && GameManager.isMultiPlayerAI)
        {
            // Each difficulty adds its cached prize. Any other multiPlayerType adds nothing.
            switch (GameManager.selectedMultiPlayer)
            {
                case GameManager.multiPlayerType.Easy:
				// This reads the saved total, adds the prize and writes the sum back. It repeats
				// each time EnableRay runs, which happens once per enable of this screen.
				PlayerPrefs.SetInt (GameEnum.totalCoins, PlayerPrefs.GetInt (GameEnum.totalCoins) + easyPrizeMoney);
                    break;
                case GameManager.multiPlayerType.Medium:
				PlayerPrefs.SetInt (GameEnum.totalCoins, PlayerPrefs.GetInt (GameEnum.totalCoins) + mediumPrizeMoney);
                    break;
                case GameManager.multiPlayerType.Hard:
				PlayerPrefs.SetInt (GameEnum.totalCoins, PlayerPrefs.GetInt (GameEnum.totalCoins) + difficultPrizeMoney);
                    break;
				case GameManager.multiPlayerType.Expert:
				PlayerPrefs.SetInt (GameEnum.totalCoins, PlayerPrefs.GetInt (GameEnum.totalCoins) + expertPrizeMoney);
                    break;
            }
        }

        Debug.Log("_totalCoins__" + PlayerPrefs.GetInt(GameEnum.totalCoins));

    }
	public void shareToggleClick()
	{
		// The tick image mirrors the flag after each flip, so two clicks restore the starting
		// state.
		isShareToggleEnabled = !isShareToggleEnabled;
		if (isShareToggleEnabled)
		{
			shareToggleTickimg.SetActive(true);
		}
		else
		{
			shareToggleTickimg.SetActive(false);
		}
    }
}
