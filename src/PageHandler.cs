/*
 * Switches the main-menu screens by turning page GameObjects on and off. Awake first seeds default
 * PlayerPrefs, registers the static instance and picks the opening page. isGameManager takes
 * precedence and opens the upgrade page, then GameManager.isMultiPlayerAI opens multiplayer, and
 * otherwise the menu opens. Each Open_ method shows one panel and hides a set of others, and the
 * sets differ between methods. Close_Store returns to whichever page the public pageType field
 * names.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageHandler : MonoBehaviour
{

	public enum StorePageEnum
	{
        menu = 0,
        settings,
		upgrade,
		levelselection,
		multiplayer
	};

	/// <summary>
	/// Assigned in Awake, so it holds whichever PageHandler woke last.
	/// </summary>
	public static PageHandler _instance = null;

	/// <summary>
	/// Only read by Close_Store, to choose the page to return to after the store closes.
	/// </summary>
	public StorePageEnum pageType; 
	public GameObject menuPage;
	public GameObject upgradePage;
    public GameObject levelSelectionPage;
	public GameObject storePage;
	public GameObject settingsPages;
	public GameObject multiplayerPage;
	public GameObject fbpopup;

	/// <summary>
	/// Being static, this value outlives the scene and is read once in Awake to pick the first
	/// page.
	/// </summary>
	public static bool isGameManager = false;
	public AudioClip levelSelectionSound;
	public AudioClip allPagesSound;

	void Awake()
	{
		// Runs before any page opens, so the stored coin, vehicle, level and share values exist
		// when pages read them.
		SetPlayerPrefs();

		_instance = this;
		Debug.Log ("CameFromIngame__"+isGameManager);
		if(isGameManager)
			Open_Upgrade ();
		else if (GameManager.isMultiPlayerAI)
			Open_MultiPlayer();
		else
		{
			Open_Menu ();
		}

		// Set after the opening page is chosen, whichever branch ran.
		GameManager.cameFromStarting = true;
	}

	void Start()
	{
		AudioClipManager.Instance.Play(0);
		Debug.Log("PageHandlerStart");
		// Open_MultiPlayer treats 0 as "show character selection". Before this key exists, GetInt
		// also returns 0 there, for example when Awake opens multiplayer first.
		if (!PlayerPrefs.HasKey ("entername")) {
			PlayerPrefs.SetInt ("entername", 0);
		}
	}

	public void OpenFbPopup()
	{
		fbpopup.SetActive (true);
		menuPage.SetActive (false);
	}

	public void CloseFbPopup()
	{
		fbpopup.SetActive (false);
		menuPage.SetActive (true);
	}

	public void Open_Menu()
	{
		menuPage.SetActive (true);
		upgradePage.SetActive(false);
		levelSelectionPage.SetActive(false);
		storePage.SetActive (false);
		settingsPages.SetActive (false);
		multiplayerPage.SetActive(false);

    }


    public void Open_Upgrade()
	{
		menuPage.SetActive (false);
		upgradePage.SetActive(true);
		levelSelectionPage.SetActive(false);
		storePage.SetActive (false);
		settingsPages.SetActive (false);

	}

	public void Open_LevelSelection()
	{

		// Needs Upgrade._instance to exist; the chosen gun index is stored under "SelectedGun"
		// before the page changes.
		PlayerPrefs.SetInt ("SelectedGun",Upgrade._instance.gunIndex);
		// Replaces slot 0 of the shared clip list, so later Play(0) calls, including the one in
		// Start, play this clip.
		AudioClipManager.Instance.Sounds[0] = (levelSelectionSound);
		AudioClipManager.Instance.Play(0);
		upgradePage.SetActive(false);
		levelSelectionPage.SetActive(true);
		storePage.SetActive (false);
		settingsPages.SetActive (false);
		menuPage.SetActive (false);
	}

	public void Open_Store()
	{
		storePage.SetActive (true);
		upgradePage.SetActive(false);
		levelSelectionPage.SetActive(false);
		menuPage.SetActive(false);
		settingsPages.SetActive (false);
		multiplayerPage.SetActive(false);
    }

	/// <summary>
	/// Each of the five enum values maps to its own page, and only one branch can match.
	/// </summary>
	public void Close_Store()
    {
		Debug.Log("currentPage___" + pageType);
		if (pageType == StorePageEnum.upgrade)
		{
			Debug.Log("Upgrade");
			Open_Upgrade();
		}
		if (pageType == StorePageEnum.levelselection)
		{
			Debug.Log("levelselection");
			Open_LevelSelection();
		}
		if (pageType == StorePageEnum.settings)
		{
			Debug.Log("settings");
			Open_Settings();
		}
		if (pageType == StorePageEnum.menu)
		{
			Debug.Log("menu");
			Open_Menu();
		}

		if (pageType == StorePageEnum.multiplayer)
		{
			Open_MultiPlayer();
		}
    }

	public void Open_Settings()
	{
		settingsPages.SetActive (true);
		menuPage.SetActive (false);
		upgradePage.SetActive (false);
		levelSelectionPage.SetActive(false);
		storePage.SetActive (false);
	}

	/// <summary>
	/// Hides only settings and store, then shows the menu; other pages keep their current state.
	/// </summary>
	public void Close_Settings()
	{
        menuPage.SetActive(true);
        settingsPages.SetActive(false);
        storePage.SetActive(false);
	}

	public void Open_MultiPlayer()
	{
		// Requires MultiPlayer._instance to be set. 0 opens the character selection sub-page
		// inside multiplayer, and any other value hides it.
		if(PlayerPrefs.GetInt("entername")==0)
		{
		Debug.Log("select char page");
		multiplayerPage.SetActive (true);
		MultiPlayer._instance.characterSelectionPage.SetActive (true);
		menuPage.SetActive(false);
		storePage.SetActive(false);
		}
		else
		{
		Debug.Log(" no select char page");
		multiplayerPage.SetActive (true);
		menuPage.SetActive(false);
		storePage.SetActive(false);
		MultiPlayer._instance.characterSelectionPage.SetActive (false);
		}

	}

	public void Close_MultiPlayer()
	{
		multiplayerPage.SetActive (false);
		menuPage.SetActive(true);
	}

	/// <summary>
	/// Every key is written only when missing, so saved coins, unlocks and share state survive
	/// later launches. Unlocked levels start at 1.
	/// </summary>
	void SetPlayerPrefs()
	{

		if (!PlayerPrefs.HasKey(GameEnum.totalCoins)) {
			PlayerPrefs.SetInt(GameEnum.totalCoins, 0);
		}
		if (!PlayerPrefs.HasKey(GameEnum.vehiclePurchased)) {
			PlayerPrefs.SetString(GameEnum.vehiclePurchased, "10000000000000000000");
		}
		if (!PlayerPrefs.HasKey(GameEnum.levelUnlocked)) {
			PlayerPrefs.SetInt(GameEnum.levelUnlocked, 1);
			Debug.Log ("totalLevelsStartSet::"+PlayerPrefs.GetInt (GameEnum.levelUnlocked));
		}

		if (!PlayerPrefs.HasKey(GameEnum.fbShare_1)) {
			PlayerPrefs.SetString (GameEnum.fbShare_1, "false");
			Debug.Log ("value__"+PlayerPrefs.GetString (GameEnum.fbShare_1));
		}

	}
}
