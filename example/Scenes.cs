/*
 * Registers one builder per scene name with Engine. Each builder creates the scene's objects, adds
 * the game's components and sets their fields by hand. Fill then gives every public object field
 * still null a child placeholder, so a field set before a Fill call is kept, and a placeholder can
 * only be moved after the Fill that makes it. Both builders use SinglePlayerLevels and
 * PointsToCollect, so the menu's reward table and the in-game levels agree on the level count and
 * the points each level asks for.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as the Unity editor would have laid them out: one object
/// per field a script reads. No art: a blank placeholder object stands for each picture.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Sizes both the menu's pointsArray and the in-game level array, so index n - 1 in each means
	/// level n.
	/// </summary>
	public const int SinglePlayerLevels = 40;

	public static void Register()
	{
		Engine.AddScene("MainMenu", BuildMainMenu);
		Engine.AddScene("InGame", BuildInGame);
	}

	/// <summary>
	/// Parenting comes before SetActive. An object made with active false also hides whatever is
	/// parented under it later, which is how each page's contents start hidden.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static GameObject Obj(string name, Vector3 position, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Fills each unassigned public GameObject, Text, Image or Transform field with a blank placeholder
	/// object named after the field, a child of the component's object; those whose names hold one of
	/// the hidden words start inactive.
	/// </summary>
	static T Fill<T>(T c, params string[] hidden) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// A field that is already set is kept, which is why the builders assign fields such as
			// gun.targetPos and data.target before calling Fill.
			if (f.GetValue(c) != null) continue;
			GameObject go;
			// A GameObject field gets an object carrying an Image, so it also shows up as a blank
			// picture.
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, (go = Obj(f.Name, c.gameObject)).AddComponent<Image>().gameObject);
			else if (f.FieldType == typeof(Text)) f.SetValue(c, (go = Obj(f.Name, c.gameObject)).AddComponent<Text>());
			else if (f.FieldType == typeof(Image)) f.SetValue(c, (go = Obj(f.Name, c.gameObject)).AddComponent<Image>());
			else if (f.FieldType == typeof(Transform)) f.SetValue(c, (go = Obj(f.Name, c.gameObject)).transform);
			else continue;
			// Matching is by substring, so "levelFail" alone would also hide a field named
			// prelevelFail.
			if (System.Array.Exists(hidden, h => f.Name.Contains(h))) go.SetActive(false);
		}
		return c;
	}

	/// <summary>
	/// The names are one-based while the array is zero-based: Clips("Sound", 14) puts Sound1 at
	/// index 0 and Sound14 at index 13.
	/// </summary>
	static AudioClip[] Clips(string prefix, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(prefix + (i + 1));
		return clips;
	}

	/// <summary>
	/// Both builders call this, so whichever scene loads first has sound. When a manager survives
	/// from an earlier scene, AudioClipManager removes the new one.
	/// </summary>
	static void Sounds()
	{
		GameObject go = Obj("AudioClipManager");
		go.AddComponent<AudioSource>();
		go.AddComponent<AudioClipManager>().Sounds = Clips("Sound", 14);
	}

	/// <summary>
	/// The Renderer gets a white material named after the target. The returned AS_BulletHiter is
	/// what a level lists in LevelData.target, and GunController.Shot scores shots against that
	/// list.
	/// </summary>
	static AS_BulletHiter Target(string name, Vector3 position, GameObject parent)
	{
		GameObject go = Obj(name, position, parent);
		go.AddComponent<Renderer>().material = new Material(name) { color = new Color(1, 1, 1) };
		return go.AddComponent<AS_BulletHiter>();
	}

	static void BuildMainMenu()
	{
		Sounds();
		Obj("AdManager").AddComponent<AdManager>();
		Fill(Obj("NotificationPop").AddComponent<NotificationPop>());

		// Every page but the menu starts hidden. The scripts read before their page first opens sit on
		// an object that stays active, so they wake at once; their placeholders belong to the page.
		GameObject menu = Obj("MenuPage");
		GameObject pageScripts = Obj("PageScripts");
		pageScripts.AddComponent<Upgrade>();
		GameObject upgrade = Obj("UpgradePage", null, false);
		GameObject levels = Obj("LevelSelectionPage", null, false);
		LevelSelection selection = levels.AddComponent<LevelSelection>();
		GameObject info = Obj("LevelInfoPopup", levels, false);
		ClearRewards rewards = info.AddComponent<ClearRewards>();
		// pointsArray[i] holds level i + 1. Index 0 is PointsToCollect(1) = 12 and index 39 is 90,
		// the same pointsToCollect the in-game levels get.
		rewards.pointsArray = new int[SinglePlayerLevels];
		for (int i = 0; i < SinglePlayerLevels; i++) rewards.pointsArray[i] = PointsToCollect(i + 1);
		Fill(rewards);
		selection.levelInfoPopup = info;

		GameObject store = Obj("StorePage", null, false);
		GameObject settings = Obj("SettingsPage", null, false);
		GameObject cam = Obj("SettingsCamera", settings);
		cam.AddComponent<Camera>();
		Camrotate rotate = cam.AddComponent<Camrotate>();
		rotate.Camweapon = Obj("WeaponCamera", cam);
		rotate.Camweapon.AddComponent<Camera>();
		rotate.RotationText = Obj("RotationText", settings).AddComponent<Text>();

		GameObject multi = Obj("MultiplayerPage", null, false);
		Fill(pageScripts.AddComponent<MultiPlayer>(), "characterSelectionPage");
		// The loop below always takes child 0, because each SetParent removes that child from
		// pageScripts. It stops once every placeholder Fill made there sits under MultiplayerPage.
		Fill(pageScripts.AddComponent<AvatarSelection>());
		while (pageScripts.transform.childCount > 0) pageScripts.transform.GetChild(0).SetParent(multi.transform);

		PageHandler pages = Obj("PageHandler").AddComponent<PageHandler>();
		pages.menuPage = menu;
		pages.upgradePage = upgrade;
		pages.levelSelectionPage = levels;
		pages.storePage = store;
		pages.settingsPages = settings;
		pages.multiplayerPage = multi;
		pages.fbpopup = Obj("FbPopup", null, false);
		pages.levelSelectionSound = new AudioClip("LevelSelectionSound");
		pages.allPagesSound = new AudioClip("AllPagesSound");
	}

	/// <summary>The points level n asks for; level 1 asks 12.</summary>
	public static int PointsToCollect(int level) { return 10 + 2 * level; }

	static void BuildInGame()
	{
		Sounds();
		Obj("PhotonConnect").AddComponent<photonConnectMananger>();
		// View IDs 1 and 2 are the same in both players' scenes, and Pump delivers each RPC to the
		// view with the sent ID. A call sent through masterView on one side therefore reaches
		// masterView on the other.
		PhotonManager[] views = new PhotonManager[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject view = Obj(i == 0 ? "masterView" : "clientView");
			view.AddComponent<PhotonView>().viewID = i + 1;
			views[i] = view.AddComponent<PhotonManager>();
		}

		GameObject player = Obj("Player");
		GameObject cam = Obj("Main Camera", player);
		// Camera.main finds the camera by this tag, and Gun.getAngle and GunController.Shot aim
		// from it.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CamRotateNew>();
		cam.AddComponent<AS_ActionCamera>();
		cam.AddComponent<AS_ActionPreset>();
		GameObject weaponCam = Obj("Weapon Camera", cam);
		weaponCam.AddComponent<Camera>();

		// Multiplayer levels: the lanes at x -3 and 4.2, the shoot-off targets above them.
		GameObject[] multiLevels = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject level = Obj("MultiPlayerLevel" + (i + 1), null, false);
			LevelData data = level.AddComponent<LevelData>();
			AS_BulletHiter lane1 = Target("Lane1Target", new Vector3(-3, 0, 20), level), lane2 = Target("Lane2Target", new Vector3(4.2f, 0, 20), level);
			AS_BulletHiter off1 = Target("ShootOff1Target", new Vector3(-3, 3, 20), level), off2 = Target("ShootOff2Target", new Vector3(4.2f, 3, 20), level);
			// MYTargetPos and AITargetPos split the targets: lane1 and ShootOff1 go to the local
			// player, lane2 and ShootOff2 to the computer. target lists all four, so a shot can
			// land on any of them.
			data.target = new[] { lane1, lane2, off1, off2 };
			data.MYTargetPos = new[] { lane1.transform, off1.transform };
			data.AITargetPos = new[] { lane2.transform, off2.transform };
			// Matches spend no bullets, because GunController.Shot only reduces the count outside
			// multiplayer.
			data.pointsToCollect = 0;
			data.bullets = 0;
			Fill(data);
			multiLevels[i] = level;
		}

		GameObject gunParent = Obj("GunParent");
		Gun gun = gunParent.AddComponent<Gun>();
		// The aim point starts at lane2 of MultiPlayerLevel1, at (4.2, 0, 20), which is the
		// computer's lane.
		gun.targetPos = multiLevels[0].GetComponent<LevelData>().AITargetPos[0];
		Fill(gun);
		GunController controller = gunParent.AddComponent<GunController>();
		controller.weaponCamera = weaponCam;
		GameObject[] guns = new GameObject[5];
		for (int i = 0; i < guns.Length; i++) guns[i] = Obj("Gun" + (i + 1), gunParent, false);

		GameObject scope = Obj("Scope", null, false);
		GameObject filler = Obj("Filler", scope);
		filler.AddComponent<Image>();
		filler.AddComponent<Animator>().enabled = false;
		ScopeFiller scopeFiller = scope.AddComponent<ScopeFiller>();
		scopeFiller.timerAudioSrc = scope.AddComponent<AudioSource>();
		scopeFiller.timerClip = new AudioClip("Timer");
		controller.scope = scope;

		// Single-player levels: a target 20 ahead; some of them move.
		GameObject[] levels = new GameObject[SinglePlayerLevels];
		for (int n = 1; n <= SinglePlayerLevels; n++)
		{
			GameObject level = Obj("Level" + n, null, false);
			LevelData data = level.AddComponent<LevelData>();
			AS_BulletHiter target = Target("Target", new Vector3(0, 0, 20), level);
			// The levels move as follows: n % 4 == 2 spins (2, 6, 10, ...), n % 4 == 3 swings (3,
			// 7, 11, ...) and n % 8 == 4 tweens (4, 12, 20, 28, 36). The rest stand still.
			if (n % 4 == 2)
			{
				RotateObject spin = target.gameObject.AddComponent<RotateObject>();
				spin.axis = RotateObject.rotateAxis.Z;
				spin.speed = 45;
			}
			if (n % 4 == 3)
			{
				RotateObjectP p = target.gameObject.AddComponent<RotateObjectP>();
				p.r_type = Typee.Pendulum;
				p.pendulum_dist = 20;
			}
			if (n % 8 == 4)
			{
				RotateLoopTween loop = target.gameObject.AddComponent<RotateLoopTween>();
				loop.isRotateTween = true;
				loop.rotateVal = 30;
			}
			data.target = new[] { target };
			// Level 12, for example, asks for 34 points, puts its stars at 34, 37 and 42 points,
			// and gets 3 + 11 / 10 = 4 bullets. The integer division gives 3 bullets for levels 1
			// to 10, rising to 6 for levels 31 to 40.
			data.pointsToCollect = data.firstStarPoints = PointsToCollect(n);
			data.secondStarPoints = data.pointsToCollect + 3;
			data.thirdStarPoints = data.pointsToCollect + 8;
			data.bullets = 3 + (n - 1) / 10;
			data.firstStarReward = 100;
			data.secondStarReward = 150;
			data.thirdStarReward = 200;
			levels[n - 1] = level;
		}

		Fill(Obj("StarFiller").AddComponent<StarFiller>(), "firstStar", "secondStar", "thirdStar");

		GameObject shootOffPopUp = Obj("shootOffPopUp", null, false);
		Fill(shootOffPopUp.AddComponent<ShootOffHelp>());
		GameObject watchVideoPopUp = Obj("watchVideoPopUp", null, false);
		watchVideoPopUp.AddComponent<PingPong>();
		GameObject levelCompleteMultiPlayer = Obj("levelCompleteMultiPlayer", null, false);
		Fill(levelCompleteMultiPlayer.AddComponent<MultiPlayerLevelComplete>(), "LossImg");
		GameObject turnStrip = Obj("turnStrip");
		Obj("TurnStripImage", turnStrip).AddComponent<Image>();
		GameObject scoreStrip = Obj("scoreStrip");
		scoreStrip.AddComponent<Image>();
		Obj("ScoreText", scoreStrip).AddComponent<Text>();

		GameManager gm = Obj("GameManager").AddComponent<GameManager>();
		gm.testing = true;
		gm.testingLevel = 1;
		gm.testingGun = 1;
		gm.myGunArray = guns;
		gm.myLevelArray = levels;
		gm.multiPlayerLevels = multiLevels;
		gm.upgradeCamFOV = new float[] { 40, 35, 30, 25, 20 };
		gm.playerObj = player;
		gm.GunParent = gunParent;
		gm.masterView = views[0];
		gm.clientView = views[1];
		gm.shootOffPopUp = shootOffPopUp;
		gm.watchVideoPopUp = watchVideoPopUp;
		gm.levelCompleteMultiPlayer = levelCompleteMultiPlayer;
		gm.turnStrip = turnStrip;
		gm.scoreStrip = scoreStrip;
		gm.scoreSound = gm.gameObject.AddComponent<AudioSource>();
		gm.scoreClip = Clips("Score", 12);
		gm.greenSkyBox = new Material("GreenSky");
		gm.desertSkyBox = new Material("DesertSky");
		gm.snowSkyBox = new Material("SnowSky");
		gm.jungleSkyBox = new Material("JungleSky");
		// The fields set above are kept. The hidden words overlap by substring, so "greenTheme"
		// already covers a greenThemeMultiPlayer field.
		Fill(gm, "levelComplete", "levelFail", "prelevelFail", "pausePage", "multiPlayerLoadingImg", "greenTheme", "desertTheme",
			"snowTheme", "jungleTheme", "greenThemeMultiPlayer", "desertThemeMultiPlayer", "snowThemeMultiPlayer", "shootOffObj1",
			"shootOffObj2", "setDrawImg", "WinImg", "LossImg", "loadingImg");
		// Banners wait off-screen until a tween brings them in.
		gm.headShotText.transform.localPosition = new Vector3(-1000, 0, 0);
		// These banners are placeholders made by Fill, so they can only be moved after it.
		// Program's show command marks any object 1000 or more from the origin on x or y as
		// off-screen.
		gm.missStrip.transform.localPosition = new Vector3(0, 1000, 0);
		gm.setCompletePopUp.transform.localPosition = new Vector3(-1000, 0, 0);
		scoreStrip.transform.localPosition = new Vector3(1000, 0, 0);
		turnStrip.transform.localPosition = new Vector3(-1000, 0, 0);
	}
}
