/*
 * Plays matches against the computer, begun from the menu's multiplayer page with a name and a
 * difficulty index. Some tests shoot through host commands. Others feed scores straight into
 * setMultiplayerScoreAfterHit or Hit, switching PlayerTurnID themselves, to reach set wins, a
 * shoot-off or the result screen without aiming. A set is four shots, two each, with the player on
 * turn 0.
 */
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
	void StartMatch(int difficulty)
	{
		Engine.LoadScene("MainMenu");
		Do("click PageHandler Open_MultiPlayer", "click AvatarSelection SubmitName Ann", "click MultiPlayer PlayWithAI " + difficulty, "wait 0.1");
	}

	/// <summary>The player shoots at the lane's centre on each turn until the match ends.</summary>
	void PlayToTheEnd()
	{
		// The loop is capped at 400 rounds. The player shoots only on turn 0, with no info showing
		// and the scope closed; otherwise half a second passes.
		for (int i = 0; i < 400 && !Game.isGameOver; i++)
		{
			if (Game.PlayerTurnID == 0 && !Game.isShowingInfo && !GunController._instance.scope.activeSelf) Shoot(1, 1);
			else Do("wait 0.5");
		}
		Do("wait 5");
	}

	[Fact]
	public void AMatchAgainstTheComputerEndsOnTheResultScreenWithThePrize()
	{
		// A fixed seed for UnityEngine.Random makes the run repeatable wherever the game draws
		// from it.
		Random.InitState(3);
		StartMatch(0);
		Assert.True(MultiPlayer._instance.characterSelectionPage == null || !MultiPlayer._instance.characterSelectionPage.activeSelf);
		Assert.Equal("Ann", Game.player1Name.text);
		Assert.Equal("SET 1 (1/2)", Game.turnSetDetail.text);
		Assert.Equal("YOUR TURN", Game.turnDetailsTxt.text);
		Do("wait 1");
		Assert.Equal("20", Game.timerTxt.text);
		Do("wait 1.5");
		Assert.Equal("19", Game.timerTxt.text);

		PlayToTheEnd();
		MultiPlayerLevelComplete result = Find<MultiPlayerLevelComplete>();
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal(0, Game.finalWinner);
		Assert.True(result.winImg_1.activeSelf);
		Assert.False(result.opponentLefttxt.activeSelf);
		Assert.Equal(100, PlayerPrefs.GetInt(GameEnum.totalCoins));
		Assert.True(result.MyPlayerSet1WinImg.activeSelf);

		Do("click MultiPlayerLevelComplete shareToggleClick");
		Assert.False(result.shareToggleTickimg.activeSelf);
		Do("click GameManager Home");
		Assert.Equal(new[] { Find<PageHandler>().multiplayerPage }, ShownPages());
		Assert.False(MultiPlayer._instance.characterSelectionPage.activeSelf);
		Do("click MultiPlayer PlayWithAI 0", "wait 0.1");
		Assert.True(Game.multiPlayerLevels[1].activeSelf && !Game.multiPlayerLevels[0].activeSelf);
	}

	/// <summary>Four shots a set, the player on turn 0 and the computer on turn 1.</summary>
	void PlaySet(int mine, int theirs)
	{
		foreach (int points in new[] { mine, theirs, mine, theirs })
		{
			Game.setMultiplayerScoreAfterHit(points);
			Game.PlayerTurnID = 1 - Game.PlayerTurnID;
		}
	}

	[Fact]
	public void SetsAreWonLostOrDrawnAndTheThirdDecidesTheMatch()
	{
		StartMatch(0);
		// Set 1 at 20 to 10 goes to the player and leaves setType at 2, and set 2 goes to the
		// computer. Set 3 at 6 to 2 makes two sets to one, which ends the match for the player.
		PlaySet(10, 5);
		Assert.True(Game.MyPlayerSet1WinImg.activeSelf && Game.AIPlayerSet1LossImg.activeSelf);
		Assert.Equal(0, Game.set_1_Winner);
		Assert.Equal(2, Game.setType);
		PlaySet(5, 10);
		Assert.True(Game.MyPlayerSet2LossImg.activeSelf && Game.AIPlayerSet2WinImg.activeSelf);
		Assert.Equal(1, Game.set_2_Winner);
		PlaySet(3, 1);
		Assert.True(Game.isGameOver);
		Assert.Equal(0, Game.finalWinner);
		Do("wait 2.1");
		Assert.True(Game.levelCompleteMultiPlayer.activeSelf);
	}

	[Fact]
	public void EqualWinsAfterThreeSetsLeadToAShootOffWonByTheLowerScore()
	{
		StartMatch(0);
		PlaySet(10, 5);
		PlaySet(5, 10);
		// A drawn third set at 16 all marks both sides as winners, so the wins stay level, no one
		// has the match, and setType 4 starts a shoot-off.
		PlaySet(8, 8);
		Assert.True(Game.MyPlayerSet3WinImg.activeSelf && Game.AIPlayerSet3WinImg.activeSelf);
		Assert.False(Game.isGameOver);
		Assert.Equal(4, Game.setType);
		Assert.True(Game.isShootOff);
		Do("wait 2.1");
		Assert.True(Game.shootOffPopUp.activeSelf);
		Do("wait 3");
		Assert.False(Game.shootOffPopUp.activeSelf);

		// In the shoot-off the player's 0.7 loses to the computer's 0.3, so the smaller second
		// argument to Hit wins; the loser's coins stay at 0.
		GunController._instance.Hit(0, 0.7f);
		Game.PlayerTurnID = 1;
		GunController._instance.Hit(0, 0.3f);
		Assert.True(Game.isGameOver);
		Assert.Equal(1, Game.finalWinner);
		Assert.Equal(0.7f, Game.MyScore);
		Assert.True(Game.setCompleteWinImg_2.activeSelf);
		Do("wait 6");
		MultiPlayerLevelComplete result = Find<MultiPlayerLevelComplete>();
		Assert.Equal("0.7", result.player1ShootOffScoreTxt.text);
		Assert.True(result.AIPlayerSet4WinImg.activeSelf);
		Assert.True(result.winImg_2.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(GameEnum.totalCoins));
	}

	[Fact]
	public void ATimeOutScoresNothingAndPassesTheTurn()
	{
		StartMatch(0);
		// Letting the 20-second clock run out passes the turn with no score but a spent bullet;
		// 3.1 s later the computer has shot, taking the count to 2.
		Do("wait 21.5");
		Assert.Equal(1, Game.BulletCount);
		Assert.Equal(0f, Game.MyScore);
		Assert.Equal(1, Game.PlayerTurnID);
		Assert.Equal("Opponent TURN", Game.turnDetailsTxt.text);
		Assert.True(GunController._instance.scope.activeSelf);
		Do("wait 3.1");
		Assert.Equal(2, Game.BulletCount);
	}

	[Fact]
	public void TheComputerAimsCloserOnHarderDifficulties()
	{
		StartMatch(0);
		Game.changePlayerTurn();
		Transform cam = Camera.main.transform;
		Vector3 dir = Gun._instance.targetPos.position - cam.position;
		// Yaw is the target's heading from the camera in degrees; for example, a direction of (1,
		// 0, 1) gives 45. Three hundred draws per difficulty find the widest miss of lookPos.y,
		// which must shrink with each harder level to at most 0.2 at the hardest.
		float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		float[] widest = new float[4];
		for (int difficulty = 0; difficulty < 4; difficulty++)
		{
			GameManager.selectedMultiPlayer = (GameManager.multiPlayerType)difficulty;
			for (int i = 0; i < 300; i++)
			{
				Gun._instance.getAngle();
				widest[difficulty] = System.Math.Max(widest[difficulty], Mathf.Abs(Game.lookPos.y - yaw));
			}
		}
		Assert.True(widest[0] > widest[1] && widest[1] > widest[2] && widest[2] > widest[3]);
		Assert.True(widest[3] <= 0.2f);
	}

	[Fact]
	public void ThePrizeFollowsTheDifficultyAndOnlyForAWin()
	{
		StartMatch(0);
		int[] prizes = { 100, 200, 300, 500 };
		GameObject screen = Game.levelCompleteMultiPlayer;
		for (int difficulty = 0; difficulty < 4; difficulty++)
		{
			GameManager.selectedMultiPlayer = (GameManager.multiPlayerType)difficulty;
			// Showing the result screen for 3.5 s pays the prize, and coins are reset beforehand
			// so each amount is read alone: 100, 200, 300 and 500. With the computer as winner the
			// screen pays nothing.
			PlayerPrefs.SetInt(GameEnum.totalCoins, 0);
			screen.SetActive(true);
			Do("wait 3.5");
			screen.SetActive(false);
			Assert.Equal(prizes[difficulty], PlayerPrefs.GetInt(GameEnum.totalCoins));
		}
		Game.finalWinner = 1;
		PlayerPrefs.SetInt(GameEnum.totalCoins, 0);
		screen.SetActive(true);
		Do("wait 3.5");
		Assert.Equal(0, PlayerPrefs.GetInt(GameEnum.totalCoins));
	}
}
