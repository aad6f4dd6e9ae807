/*
 * Checks the main menu through host clicks and direct calls: which page each button shows, the
 * first-run saved keys, gun and level choice, and the rotation setting. It also tests
 * Camrotate.ClampAngle on its own and loads InGame straight from a command script.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuPagesOpenAndCloseWithTheirSounds()
	{
		Engine.LoadScene("MainMenu");
		Do("wait 0.1");
		PageHandler pages = Find<PageHandler>();
		Assert.True(pages.menuPage.activeSelf);
		Assert.Equal("Sound1", Find<AudioClipManager>().GetComponent<AudioSource>().clip.name);
		Assert.Equal(0, PlayerPrefs.GetInt("entername"));

		Do("click PageHandler Open_Upgrade");
		Assert.True(pages.upgradePage.activeSelf);
		Assert.False(pages.menuPage.activeSelf);
		Do("click PageHandler Open_Store");
		Assert.True(pages.storePage.activeSelf);
		Assert.False(pages.upgradePage.activeSelf);
		Do("click PageHandler Open_LevelSelection");
		Assert.True(pages.levelSelectionPage.activeSelf);
		Assert.Equal("LevelSelectionSound", Find<AudioClipManager>().GetComponent<AudioSource>().clip.name);
		Do("click PageHandler Open_Settings", "click PageHandler Close_Settings");
		Assert.True(pages.menuPage.activeSelf);

		Do("click PageHandler Open_MultiPlayer");
		Assert.True(pages.multiplayerPage.activeSelf);
		Assert.True(MultiPlayer._instance.characterSelectionPage.activeSelf);
		Do("click PageHandler Close_MultiPlayer", "click PageHandler OpenFbPopup");
		Assert.True(pages.fbpopup.activeSelf);
		Assert.False(pages.menuPage.activeSelf);
		Do("click PageHandler CloseFbPopup");
		Assert.True(pages.menuPage.activeSelf);
	}

	[Fact]
	public void ClosingTheStoreReturnsToThePageItCameFrom()
	{
		Engine.LoadScene("MainMenu");
		PageHandler pages = Find<PageHandler>();
		var expected = new (PageHandler.StorePageEnum, GameObject)[] {
			(PageHandler.StorePageEnum.upgrade, pages.upgradePage), (PageHandler.StorePageEnum.levelselection, pages.levelSelectionPage),
			(PageHandler.StorePageEnum.settings, pages.settingsPages), (PageHandler.StorePageEnum.menu, pages.menuPage),
			(PageHandler.StorePageEnum.multiplayer, pages.multiplayerPage) };
		foreach (var (type, page) in expected)
		{
			// Each store origin set in pageType reopens its own page on close. pageType is set
			// between Open_Store and Close_Store, so Close_Store reads the chosen value. An
			// undefined value, 9, matches none and leaves the store open.
			pages.Open_Store();
			pages.pageType = type;
			pages.Close_Store();
			Assert.True(page.activeSelf, type.ToString());
			Assert.False(pages.storePage.activeSelf);
		}
		pages.Open_Store();
		pages.pageType = (PageHandler.StorePageEnum)9;
		pages.Close_Store();
		Assert.True(pages.storePage.activeSelf);
	}

	[Fact]
	public void FirstRunKeysAreSetOnceAndKeptAfter()
	{
		Engine.LoadScene("MainMenu");
		Assert.Equal(0, PlayerPrefs.GetInt(GameEnum.totalCoins));
		// A fresh start saves 0 coins, a twenty-character gun string whose first character alone
		// is 1, level 1 unlocked and fbShare_1 false. A second load leaves values that were
		// changed as they are.
		Assert.Equal("10000000000000000000", PlayerPrefs.GetString(GameEnum.vehiclePurchased));
		Assert.Equal(1, PlayerPrefs.GetInt(GameEnum.levelUnlocked));
		Assert.Equal("false", PlayerPrefs.GetString(GameEnum.fbShare_1));

		PlayerPrefs.SetInt(GameEnum.levelUnlocked, 5);
		PlayerPrefs.SetInt(GameEnum.totalCoins, 70);
		Engine.LoadScene("MainMenu");
		Assert.Equal(5, PlayerPrefs.GetInt(GameEnum.levelUnlocked));
		Assert.Equal(70, PlayerPrefs.GetInt(GameEnum.totalCoins));
	}

	[Fact]
	public void AChosenGunIsSavedAndUsedInTheLevel()
	{
		Engine.LoadScene("MainMenu");
		// The test treats each character as one gun's purchase. With only the first two bought,
		// SelectGun 2 is refused and the index stays 0, while SelectGun 1 is saved as SelectedGun
		// 1 and shows the object Gun2 in the level.
		PlayerPrefs.SetString(GameEnum.vehiclePurchased, "11000000000000000000");
		Do("click PageHandler Open_Upgrade", "click Upgrade SelectGun 2");
		Assert.Equal(0, Upgrade._instance.gunIndex);
		Do("click Upgrade SelectGun 1", "click PageHandler Open_LevelSelection");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedGun"));
		Do("click LevelSelection SelectLevel 1", "click ClearRewards EnableLoading", "wait 5.1");
		Assert.True(Named("Gun2").activeInHierarchy);
		Assert.False(Named("Gun1").activeInHierarchy);
	}

	[Fact]
	public void ALevelIsChosenShownAndPlayed()
	{
		Engine.LoadScene("MainMenu");
		PlayerPrefs.SetInt(GameEnum.points, 30);
		// Level 3 is locked on a first run, so choosing it opens no info panel; choosing level 1
		// clears the saved points, 30 here, to 0.
		Do("click PageHandler Open_LevelSelection", "click LevelSelection SelectLevel 3");
		Assert.False(Find<ClearRewards>().gameObject.activeSelf);

		Do("click LevelSelection SelectLevel 1");
		ClearRewards info = Find<ClearRewards>();
		Assert.Equal("Level : 1", info.titleText.text);
		Assert.Equal(new[] { "12", "15", "20" }, new[] { info.firstStarText.text, info.secondStarText.text, info.thirdStarText.text });
		Assert.Equal(0, PlayerPrefs.GetInt(GameEnum.points));

		// The scene changes between 4.8 and 5.1 s after EnableLoading, which is why PlayLevel
		// waits 5.1.
		Do("click ClearRewards EnableLoading", "wait 4.8");
		Assert.Equal("MainMenu", Engine.sceneName);
		Do("wait 0.3");
		Assert.Equal("InGame", Engine.sceneName);
		Do("wait 1.1");
		Assert.True(Named("Level1").activeInHierarchy);
		Assert.Equal("3", Game.numberOfBulletsText.text);
		Assert.Equal("12", Game.pointsToCollectText.text);
	}

	[Fact]
	public void SettingsChangeTheRotationSpeed()
	{
		Engine.LoadScene("MainMenu");
		Do("click PageHandler Open_Settings", "click Camrotate SetRotationVal 0");
		Camrotate rotate = Find<Camrotate>();
		// From the 11 that argument 0 gives, two calls with 1 give 9, a step of one each; argument
		// 5 leaves the speed at 9.
		Assert.Equal("11", rotate.RotationText.text);
		Do("click Camrotate SetRotationVal 1", "click Camrotate SetRotationVal 1");
		Assert.Equal("9", rotate.RotationText.text);
		Do("click Camrotate SetRotationVal 5");
		Assert.Equal(9f, rotate.rotationSpeed);
	}

	[Fact]
	public void ClampAngleWrapsOnceThenClamps()
	{
		// The angle is wrapped only once: 370 becomes 10 and -370 becomes -10, but 730 becomes 370
		// and is then clamped to 100. -50 needs no wrap and clamps to -45.
		Assert.Equal(10f, Camrotate.ClampAngle(370, -100, 100), 3);
		Assert.Equal(-10f, Camrotate.ClampAngle(-370, -100, 100), 3);
		Assert.Equal(100f, Camrotate.ClampAngle(730, -100, 100));
		Assert.Equal(-45f, Camrotate.ClampAngle(-50, -45, 45));
	}

	[Fact]
	public void InGameLoadedDirectlyPlaysTheTestingLevelAndGun()
	{
		// With no menu before it, InGame sets testing and plays level 1 with Gun1, the jungle
		// theme and a view of 40.
		Program.Run(new System.IO.StringReader("load InGame\nwait 1.5"), output);
		Assert.True(Game.testing);
		Assert.True(Named("Level1").activeInHierarchy);
		Assert.True(Named("Gun1").activeInHierarchy);
		Assert.True(Game.jungleTheme.activeSelf);
		Assert.Equal("/ 20", Game.thirdStarText.text);
		Assert.Equal(40f, GunController._instance.cameraFOV);
	}
}
