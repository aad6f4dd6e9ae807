/*
 * Plays single-player levels from the menu with PlayLevel and checks what the game shows after
 * shots, timed waits and clicks: points per ring, stars and rewards, unlocking, skies, moving
 * targets, continue offers, the held scope and pause. Some tests set GameManager fields and call
 * its result methods directly to reach an end without shooting.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void ALevelIsShotToItsEnd()
	{
		PlayLevel(1);
		Renderer target = Named("Target").GetComponent<Renderer>();
		Do("press 500 300");
		Assert.True(GunController._instance.scope.activeSelf);
		Assert.Equal(40f, Camera.main.fieldOfView);
		// A shot with no drag scores 12; against level 1's third-star mark of 20, 12 / 20 gives
		// the filler's 0.6, and only the first star lights.
		Do("release", "wait 0.3");
		Assert.Equal("12", Game.pointsCollectedText.text);
		Assert.Equal("12", Game.scoreStrip.transform.GetChild(0).GetComponent<Text>().text);
		Assert.Equal(0f, Game.headShotText.transform.localPosition.x, 1);
		Assert.Equal("2", Game.numberOfBulletsText.text);
		Assert.Equal(0f, target.material.color.g);
		Assert.Equal(0.6f, StarFiller._instance.fillerImage.fillAmount, 3);
		Assert.True(StarFiller._instance.firstStar.activeSelf);
		Assert.False(StarFiller._instance.secondStar.activeSelf);
		// Two seconds on, the target's green is back to 1 and the view widens from the scope's 40
		// to 60.
		Do("wait 2");
		Assert.Equal(1f, target.material.color.g);
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.False(Game.levelComplete.activeSelf);

		// This drag misses; after the third shot the level ends with the first-star reward of 100
		// and level 2 unlocked, and a press no longer opens the scope.
		Shoot(200, 200);
		Do("wait 0.3");
		Assert.Equal(365f, Game.missStrip.transform.localPosition.y, 1);
		Do("wait 2");
		Shoot();
		Do("wait 2.5");
		Assert.True(Game.levelComplete.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt(GameEnum.levelUnlocked));
		Assert.Equal(100, Game.levelReward);
		Do("press 500 300");
		Assert.False(GunController._instance.scope.activeSelf);
	}

	[Fact]
	public void PointsFallByRingAndMissOffTheTarget()
	{
		PlayLevel(1);
		// Each gain is read from the saved points: no drag gives 12, 10 px gives 9, 30 gives 2,
		// and 40 misses with 0. Bullets are reset to 5 each round so the level never ends
		// mid-loop.
		int[] expected = { 12, 9, 2, 0 };
		float[] drags = { 0, 10, 30, 40 };
		PlayerPrefs.SetInt(GameEnum.points, 0);
		for (int i = 0; i < drags.Length; i++)
		{
			Game.numberOfBullets = 5;
			int before = PlayerPrefs.GetInt(GameEnum.points);
			Do("press 500 300", "move " + (500 + drags[i]) + " 301", "release", "wait 1.2");
			Assert.Equal(expected[i], PlayerPrefs.GetInt(GameEnum.points) - before);
		}
	}

	[Fact]
	public void TheHighestStarReachedSetsTheReward()
	{
		PlayLevel(1);
		// Star marks 12, 15 and 20 give 100, 150 and 200; 11, below the first mark, earns nothing.
		int[] points = { 11, 12, 15, 20 };
		int[] rewards = { 0, 100, 150, 200 };
		for (int i = 0; i < points.Length; i++)
		{
			Game.pointsCollected = points[i];
			Game.ShowLevelComplete();
			Assert.Equal(rewards[i], Game.levelReward);
		}
	}

	[Fact]
	public void OnlyTheHighestLevelUnlocksTheNext()
	{
		// With three levels unlocked, finishing level 1 leaves the count at 3; only finishing
		// level 3 raises it to 4.
		PlayerPrefs.SetInt(GameEnum.levelUnlocked, 3);
		PlayLevel(1);
		Game.ShowLevelComplete();
		Assert.Equal(3, PlayerPrefs.GetInt(GameEnum.levelUnlocked));
		PlayLevel(3);
		Game.ShowLevelComplete();
		Assert.Equal(4, PlayerPrefs.GetInt(GameEnum.levelUnlocked));
	}

	[Fact]
	public void ALevelInTwoThemeListsTakesTheLater()
	{
		PlayerPrefs.SetInt(GameEnum.levelUnlocked, 40);
		string[] skies = { "GreenSky", "DesertSky", "JungleSky", "SnowSky" };
		for (int level = 1; level <= 4; level++)
		{
			PlayLevel(level);
			Assert.Equal(skies[level - 1], RenderSettings.skybox.name);
		}
		Assert.True(Game.snowTheme.activeSelf);
		Assert.False(Game.greenTheme.activeSelf);
	}

	[Fact]
	public void AMovingTargetStopsAfterAHitAndMovesAfterAMiss()
	{
		PlayerPrefs.SetInt(GameEnum.levelUnlocked, 2);
		PlayLevel(2);
		Transform target = Named("Target").transform;
		Shoot();
		Do("wait 0.1");
		// The rotation about z, sampled 0.1 s after a hit, must hold to 4 decimals a second later;
		// after a miss it has moved.
		Quaternion still = target.localRotation;
		Do("wait 1");
		Assert.Equal(still.z, target.localRotation.z, 4);
		Shoot(200, 200);
		Do("wait 1");
		Assert.NotEqual(still.z, target.localRotation.z);
	}

	[Fact]
	public void OutOfBulletsOffersToContinueTwiceThenFails()
	{
		PlayLevel(1);
		Shoot(200, 200);
		Do("wait 1.5");
		Shoot();
		Do("wait 1.5");
		Shoot();
		Do("wait 1.5");
		// With the bullets spent short of completion, the offer shows and a press opens no scope.
		// Each of the two continues restores two bullets, and a third run-out goes straight to the
		// fail screen.
		Assert.True(Game.prelevelFail.activeSelf);
		Do("press 500 300");
		Assert.False(GunController._instance.scope.activeSelf);
		Do("release", "click GameManager YesContinue");
		Assert.Equal("2", Game.numberOfBulletsText.text);
		Assert.False(Game.prelevelFail.activeSelf);

		Shoot();
		Do("wait 1.5");
		Shoot();
		Do("wait 1.5");
		Assert.True(Game.prelevelFail.activeSelf);
		Do("click GameManager WatchVideoToContinue");
		Assert.Equal("2", Game.numberOfBulletsText.text);

		Shoot();
		Do("wait 1.5");
		Shoot();
		Do("wait 1.5");
		Assert.True(Game.levelFail.activeSelf);
		Assert.False(Game.prelevelFail.activeSelf);
	}

	[Fact]
	public void ClosingThePreFailScreenShowsTheFailScreen()
	{
		PlayLevel(1);
		Game.isPreLevelFail = true;
		Game.ShowPreLevelFail();
		Do("click GameManager ClosePreLeveFail");
		Assert.False(Game.prelevelFail.activeSelf);
		Assert.True(Game.levelFail.activeSelf);
	}

	[Fact]
	public void EveryThirdLoadOffersAWiderScopeForAVideo()
	{
		PlayLevel(1);
		Assert.False(Game.watchVideoPopUp.activeSelf);
		PlayLevel(1);
		Assert.False(Game.watchVideoPopUp.activeSelf);
		PlayLevel(1);
		// The offer comes on every third load and resets the saved count to 0; accepting narrows
		// the scope's view from 40 to 25, and declining keeps 40.
		Assert.True(Game.watchVideoPopUp.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(GameManager.watchVideoIndex));
		Do("click GameManager WatchVideoButtonClick");
		Assert.False(Game.watchVideoPopUp.activeSelf);
		Assert.Equal(25f, GunController._instance.cameraFOV);
		Do("press 500 300");
		Assert.Equal(25f, Camera.main.fieldOfView);
		Do("release");

		PlayLevel(1);
		PlayLevel(1);
		PlayLevel(1);
		Do("click GameManager WatchVideoNoButtonClick");
		Assert.False(Game.watchVideoPopUp.activeSelf);
		Assert.Equal(40f, GunController._instance.cameraFOV);
	}

	[Fact]
	public void TheScopeRingChangesColourAndShootsWhenEmpty()
	{
		PlayLevel(1);
		// The held scope's ring is white at 5 s, amber with its animator at 11 s, red with sound
		// at 16 s, and at triple animator speed by 18.5 s; by 21.5 s it has fired on its own and
		// reset.
		Do("press 500 300", "wait 5");
		Image ring = GunController._instance.scope.transform.GetChild(0).GetComponent<Image>();
		Assert.Equal(Color.white, ring.color);
		Do("wait 6");
		Assert.Equal((Color)new Color32(251, 193, 2, 255), ring.color);
		Assert.True(ring.GetComponent<Animator>().enabled);
		Do("wait 5");
		Assert.Equal((Color)new Color32(255, 0, 0, 255), ring.color);
		Assert.True(GunController._instance.scope.GetComponent<AudioSource>().enabled);
		Do("wait 2.5");
		Assert.Equal(3f, ring.GetComponent<Animator>().speed);
		Do("wait 3");
		Assert.Equal("2", Game.numberOfBulletsText.text);
		Assert.False(GunController._instance.scope.activeSelf);
		Assert.Equal(Color.white, ring.color);
	}

	[Fact]
	public void PauseHoldsTimeUntilResumeAndTheLevelCanBeLeft()
	{
		PlayLevel(1);
		// Pausing holds the ring's fill and hides the weapon camera. Home brings back a time scale
		// of 1, and Restart returns to the menu with the upgrade page alone.
		Do("press 500 300", "click GameManager GamePause", "wait 3");
		Assert.True(Game.pausePage.activeSelf);
		Assert.False(GunController._instance.weaponCamera.activeSelf);
		Image ring = GunController._instance.scope.transform.GetChild(0).GetComponent<Image>();
		float held = ring.fillAmount;
		Do("wait 3");
		Assert.Equal(held, ring.fillAmount);
		Do("click GameManager GameResume", "wait 1");
		Assert.True(ring.fillAmount < held);
		Assert.False(Game.pausePage.activeSelf);

		Do("release", "click GameManager GamePause", "click GameManager Home");
		Assert.Equal("MainMenu", Engine.sceneName);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Find<PageHandler>().menuPage.activeSelf);

		PlayLevel(1);
		Do("click GameManager GameRestart");
		Assert.Equal(new[] { Find<PageHandler>().upgradePage }, ShownPages());
	}
}
