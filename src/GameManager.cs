/*
 * Runs one shooting scene in three modes chosen by static flags left set by the previous scene:
 * single player, a two-player match against the AI, or a two-player match over Photon. Awake turns
 * on the right gun and level objects and resets the match state, and Start applies the theme, the
 * camera intro and the ads. Every shot ends in OnHitComplete. In single player it adds to a points
 * total kept in PlayerPrefs and checks the star and bullet limits. In a match it hands off to
 * setMultiplayerScoreAfterHit, which counts shots into sets, credits set wins and can lead to a
 * shoot-off round. Update runs a 20-second turn timer, and a timeout is recorded as a zero-point
 * shot through timeOutChangeTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;  //We import a library which will let us easily find elemnts in a array

/// <summary>
/// Banners and popups are chained with Invoke, CancelInvoke and iTween callbacks that name their
/// target method as a string. Renaming any method used that way breaks the chain with no compile
/// error.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Start hides this image and Invoke("EnableTouch", 0) shows it again, so touch input appears
    /// one Invoke tick later rather than in Start itself.
    /// </summary>
    public GameObject touchControllerImage;

    /// <summary>
    /// Assigned in Awake with no check for an existing instance, so the GameManager that wakes last
    /// is the one every caller reaches.
    /// </summary>
    public static GameManager _instance;   //create a singleton of our game manager class, this way we do not have to drag the class into whatever that needs it. 
    public bool testing;                   //this bool is checked when we want to test a leve, make sure to set it false before building and also manually set all the parameters testingLevel and testingGun
    /// <summary>
    /// Uses 1-based numbering: testingLevel 1 picks myLevelArray[0].
    /// </summary>
    public int testingLevel;
    /// <summary>
    /// Uses 1-based numbering: testingGun 1 picks myGunArray[0] and upgradeCamFOV[0].
    /// </summary>
    public int testingGun;
    /// <summary>
    /// Single player picks one entry by Upgrade's 0-based gunIndex. Matches turn every entry off
    /// and then turn on player1GunIndex or player2GunIndex, depending on whose turn it is.
    /// </summary>
    public GameObject[] myGunArray;
    /// <summary>
    /// Indexed with levelNumber - 1, so level 1 is element 0.
    /// </summary>
    public GameObject[] myLevelArray;
    /// <summary>
    /// Runs parallel to myGunArray. One second after Awake, the entry for the active gun is copied
    /// into GunController.cameraFOV, and a rewarded video lowers it by 15.
    /// </summary>
    public float[] upgradeCamFOV;          //FOV or field of view is set with the GunController script on the GunController Object

    /// <summary>
    /// Static, so the value survives scene loads. When it is true, Awake overrides the inspector
    /// testing flag with false.
    /// </summary>
    public static bool cameFromStarting = false;

    public GameObject levelComplete;
    public GameObject levelFail;
    public GameObject prelevelFail;
    public GameObject pausePage;
    public GameObject levelCompleteMultiPlayer;

    /// <summary>
    /// Set from LevelData.bullets in ShowTargetToObtain, lowered by one per ReduceBulletCountByOne
    /// and raised by two in YesContinue. Nothing bounds it at zero.
    /// </summary>
    public int numberOfBullets;
    public Text numberOfBulletsText;
    public Text totalCoins;
    public int levelReward;

    public GameObject scoreStrip;
    public GameObject missStrip;
    public Text headShotText;
    public Text pointsToCollectText;
    public Text pointsCollectedText;
    public Text thirdStarText;
    /// <summary>
    /// Copied from the GameEnum.points PlayerPrefs entry after each single-player hit, so the
    /// running total lives in PlayerPrefs and this field only mirrors it.
    /// </summary>
    public int pointsCollected;
    public GameObject scorePop;
    public GameObject canvasCam;

    /// <summary>
    /// Reset in Start. Set once pointsCollected reaches LevelData.pointsToCollect, and from then on
    /// the out-of-bullets fail path in OnHitComplete is skipped.
    /// </summary>
    public bool isLevelComplete;
    public bool isPreLevelFail;
    public bool isPause;

    /// <summary>
    /// ThemeSetting turns on one of these and turns the other three off, but only for a level
    /// number found in its level lists.
    /// </summary>
    public GameObject greenTheme;           //these are preset theme objects that are instantiated depending on the choice of theme for a level.
    public GameObject desertTheme;
    public GameObject snowTheme;
    public GameObject jungleTheme;

    public Material greenSkyBox;            //these are the preset skybox shaders that are used depending on the environment
    public Material desertSkyBox;
    public Material snowSkyBox;
    public Material jungleSkyBox;

    public GameObject greenThemeMultiPlayer;
    public GameObject desertThemeMultiPlayer;
    public GameObject snowThemeMultiPlayer;

    public GameObject targetFillParticle;   //slider on ui instantiates particles within slider to show how much the player's target is filled.
    public GameObject targetFillParticle2;

    private Camera mainCam;                //camera for entire game
    private GameObject weaponCam;          //camera on weapon small

    /// <summary>
    /// The PlayerPrefs key, not a value. Under it sits a counter that rises by one per scene load
    /// and drives the watch-video popup.
    /// </summary>
    public static string watchVideoIndex = "watchVideoIndex";
    public GameObject watchVideoPopUp;
    public static bool showWatchVideoPopUp;

    public GameObject loadingImg;          //loading image when entering scene.

    /// <summary>
    /// PointsSound plays scoreClip[bPoints - 1], so entry i belongs to a shot worth i + 1 points.
    /// For example, a 10-point hit plays scoreClip[9], so the array needs as many entries as the
    /// largest bonus.
    /// </summary>
    public AudioClip[] scoreClip;         //array of the score sound increment
    public AudioSource scoreSound;        //audiosource that will play the above assigned audioclip array.

    //this is not the radius of targets, its the distance of the radius which is used to show range targets, for exmaple, when it says target range 5 to 7, the option which opens up the target radius, uses these variables
    //radius in this case is the distance between the plane and the target
    public float[] targetRadiusMin;
    public float[] targetRadiusMax;


    //Multiplayer CODE...............................................
    public int PlayerTurnID;                        //player1=0,player2=1
    /// <summary>
    /// Running totals for the current set only. setMultiplayerScoreAfterHit sets both back to 0
    /// whenever a set closes.
    /// </summary>
    public float MyScore, AIScore;                  //score of each player for the set that is being played
    /// <summary>
    /// Raised once per shot, timeouts included. Sets 1 to 3 close when it reaches a multiple of 4,
    /// and the shoot-off closes on a multiple of 2. For example, shots 1 to 4 form set 1 and shots
    /// 5 to 8 form set 2.
    /// </summary>
    public int BulletCount;                         //number of bullets fired in the multiplayer match
    /// <summary>
    /// The current set number, starting at 1. A value of 4 means the shoot-off round, reached only
    /// after a level tally at the end of set 3.
    /// </summary>
    public int setType;
    /// <summary>
    /// Indexed by multiplayerLvlNo, which only takes the values 0, 1 and 2, so this array needs at
    /// least three entries.
    /// </summary>
    public GameObject[] multiPlayerLevels;          //this is the array of levels running in the background 

    public GameObject MyPlayerSet1WinImg, MyPlayerSet1LossImg;
    public GameObject MyPlayerSet2WinImg, MyPlayerSet2LossImg;
    public GameObject MyPlayerSet3WinImg, MyPlayerSet3LossImg;
    public GameObject MyPlayerSet4WinImg, MyPlayerSet4LossImg;

    public Text MyPlayerSet1ScoreTxt, AIPlayerSet1ScoreTxt;
    public Text MyPlayerSet2ScoreTxt, AIPlayerSet2ScoreTxt;
    public Text MyPlayerSet3ScoreTxt, AIPlayerSet3ScoreTxt;
    public Text MyPlayerSet4ScoreTxt, AIPlayerSet4ScoreTxt;

    public GameObject AIPlayerSet1WinImg, AIPlayerSet1LossImg;
    public GameObject AIPlayerSet2WinImg, AIPlayerSet2LossImg;
    public GameObject AIPlayerSet3WinImg, AIPlayerSet3LossImg;
    public GameObject AIPlayerSet4WinImg, AIPlayerSet4LossImg;

    public Text setDetailTxt;                       //txt showing the set(round) no at up
    public Text timerTxt;                           //txt showing the time
    public Text turnDetailsTxt;                     //txt showing whos turn it is
    /// <summary>
    /// Reset to 20 seconds at the start and on every turn change. Update counts it down while
    /// stopTimeCountDown is false.
    /// </summary>
    public float timeCountDown;                     //timetocount down for turn
    /// <summary>
    /// stopTimeCountDown pauses the timer. It is set while the turn banner is shown, on a turn
    /// change and after a timeout, and only TurnStripOut clears it.
    /// </summary>
    public bool stopTimeCountDown, isGameOver;      //time will go on by default,but we can stop it on our need

    AS_ActionCamera actioncam;                      //reference of the slowmo action camera that we using in the single mode
    AS_ActionPreset actionPreset;                   //----see below

    public static bool isMultiPlayerAI = false;     //the boolean using to play the multiplayer
    public static bool isMultiPlayer = false;

    public GameObject playerObj;                    //the aim object that using in the upper scope

    /// <summary>
    /// A tied set adds one to both counts, which is why equal counts after set 3 lead to the
    /// shoot-off.
    /// </summary>
    public int MyPlayerWinsCount, AIPlayerWinsCount;//using to find winner
    public Vector3 lookPos;                         // position to loock for slow motion
    public bool gotPlayerData;                      //boulean checking if the data was updated after network call
    /// <summary>
    /// Counts how often the bullets ran out before the level was complete. The first two times
    /// offer to continue, and the third goes straight to level fail. Nothing in this class resets
    /// it, so it keeps counting until the scene reloads.
    /// </summary>
    int preLfShowCount;

    /// <summary>
    /// Chosen from the "easy" PlayerPrefs counter, cycling 0, 1, 2 from one match to the next.
    /// </summary>
    public int multiplayerLvlNo;                    //number of levels in multiplayer
    /// <summary>
    /// ThemeSettingMultiPlayer maps 0 to snow, 1 to green and 2 to desert. Any other value leaves
    /// the multiplayer themes and skybox as they are.
    /// </summary>
    public int multiPlayerThemeNo;                  //number of themes in multiple player
    public bool isMultiPlayerLvlSelected;           //whether the multiplayer level has been chosen

    [Header("Multiplayer UI")]
    public GameObject singlePlayerBoard;

    public GameObject turnStrip;                    //the strip between multiple player
    public Text turnSetDetail, playerName;          //set count and players name between multiplayer
    public static string playerName_1;                       //name of the player
    public static string playerName_2 = "Player_2";          //name of the opponent

    public GameObject setCompletePopUp;             //set is completed
    public Text setCompletePlayerName_1, setCompletePlayerName_2;   //find set winner
    public Text setCompleteSetText;                 //set no
    public Text setCompletePlayerScore_1, setCompletePlayerScore_2; //set score
    public GameObject setCompleteWinImg_1, setCompleteWinImg_2;     //set image
    public GameObject setDrawImg;                   //situation where set is drawn
    /// <summary>
    /// Each holds 0 when the local player wins that set and 1 when the opponent does. A tied set
    /// leaves the field unchanged.
    /// </summary>
    public int set_1_Winner, set_2_Winner, set_3_Winner, set_4_Winner;  //find sets winner

    public int finalWinner;                         //find final winner

    public GameObject shootOffPopUp, shootOffObj1, shootOffObj2;    //condition if the winner set is drawn
    bool isMiss;                                    //checkinf not hit target
    /// <summary>
    /// isSetComplete is true while the set-complete popup is shown. isShootOff is true from the tie
    /// after set 3 until the shoot-off help appears. Either one makes TurnStripIn do nothing, and
    /// the popup chain calls it again later.
    /// </summary>
    public bool isShootOff, isSetComplete, isDrawComplete, isInLevelComplete;     //drawn , point
    public Text roomNameTxt;                        //multiplayer room name
    public static string privateRoomName = "";
    public Text multiplayerLoadingTxt;              //Promt showing connecting to server

    public bool canStartMultiplayerGame;            //boolean to track activity of the player
    public GameObject multiPlayerLoadingImg;        //loading image to show fetching data of the player
    /// <summary>
    /// Only the view matching this client's PhotonNetwork.isMasterClient role gets playerTimeOut.
    /// </summary>
    public PhotonManager masterView, clientView;    //network call by photon to check is player is connected or not.
    public int myPlayerID;

    /// <summary>
    /// True from TurnStripIn until 0.4 s after TurnStripOut starts sliding the banner away.
    /// </summary>
    public bool isShowingInfo;                      //boulean green signal to do next process of the battle.

    public GameObject multiPlayerBoard;             //screen displaying about the game to each player

    public static multiPlayerType selectedMultiPlayer;  //options to play the game with human or ai

    public int player1GunIndex;                        //define player 1 gun id in multiplayer
    public int player2GunIndex;                        //define player 2 gun id in multiplayer
    public Image profileImg1, profileImg2;             //the two player - 1 (as observed) and 2
    public Text player1Name, player2Name;              //each player name

    public bool isOpponentPlayerLeft;                  //flag if opponent player left

    public GameObject GunParent;                       // gun holder object to make it on or off before single or multiple game respectively

    private float currentFOV;                           //fiend of view of the weapon
    /// <summary>
    /// target is the object blinking right now. oldTarget is kept so its colour can be put back
    /// when a new blink starts or the current one stops.
    /// </summary>
    AS_BulletHiter target, oldTarget;
    Color newCol;
    /// <summary>
    /// The colour of the target's material, captured before the blink tints it red.
    /// </summary>
    public Color oldCol;

    /// <summary>
    /// The bonus of the last shot. PointsSound reads it 0.2 s later to pick a clip.
    /// </summary>
    public int bPoints;
    /// <summary>
    /// Awake runs before any Start, so it turns on the gun and level objects and seeds the match
    /// state that Start and the turn logic then read.
    /// </summary>
    void Awake()     //all the data from networking and local
    {

        // Assigned first so any later code in this scene that goes through GameManager._instance
        // finds this object.
        _instance = this;


        isOpponentPlayerLeft = false;
        Debug.Log("ismultiplayer=" + isMultiPlayer + ":::ai=" + isMultiPlayerAI);
        PlayerTurnID = 0;

        PageHandler.isGameManager = true;


        if (cameFromStarting)
        {
            testing = false;
        }

        // Single player keeps the multiplayer board active but moves it to y 1000 in local space
        // instead of turning it off.
        if (!isMultiPlayerAI && !isMultiPlayer)
        {
            multiPlayerBoard.transform.localPosition = new Vector3(0f, 1000f, 0f);
            if (testing)
            {
                GunParent.SetActive(true);
                // Testing mode uses the 1-based inspector indices. It turns on the jungle theme
                // directly because Start skips ThemeSetting while testing.
                myGunArray[testingGun - 1].SetActive(true);
                myLevelArray[testingLevel - 1].SetActive(true);
                Debug.LogError("TESTING");
                jungleTheme.SetActive(true);
            }
            else
            {
                GunParent.SetActive(true);
                // gunIndex is used as a 0-based index, but levelNumber is 1-based and needs the -
                // 1.
                myGunArray[Upgrade._instance.gunIndex].SetActive(true);
                myLevelArray[LevelSelection._instance.levelNumber - 1].SetActive(true);
            }

            // One second later, CheckUpgradeGunScope copies this gun's FOV value into
            // GunController.
            Invoke("CheckUpgradeGunScope", 1f);
        }
        else
        {
            Debug.Log("___");
            // Forcing testing on in both match modes makes Start skip ThemeSetting. It also makes
            // every FOV lookup use testingGun instead of Upgrade's gunIndex.
            testing = true;
            // Turn 0 stands at x -3.0, and changePlayerTurn moves the aim object to x 4.2 for turn
            // 1.
            playerObj.transform.position = new Vector3(-3.0f, 0, 0);
            // Runs before the banner flags are ever set. They still hold their default of false,
            // so the first banner always shows.
            TurnStripIn();
            singlePlayerBoard.transform.localPosition = new Vector3(0, 1000f, 0);
            isGameOver = false;
            isMultiPlayerLvlSelected = false;
            if (isMultiPlayerAI)
            {
                // The "easy" counter defaults to 1 and picks the level in a cycle. A multiple of 3
                // gives 2, one below a multiple of 3 gives 1, and anything else gives 0. Traced: 1
                // gives 0, 2 gives 1, 3 gives 2, 4 gives 0.
                int levelNumber = PlayerPrefs.GetInt("easy", 1);



                if ((levelNumber) % 3 == 0)
                {
                    multiplayerLvlNo = 2;
                }
                else if ((levelNumber + 1) % 3 == 0)
                {
                    multiplayerLvlNo = 1;
                }
                else
                {
                    multiplayerLvlNo = 0;
                }
                isMultiPlayerLvlSelected = true;
                multiPlayerLevels[multiplayerLvlNo].SetActive(true);
                player1GunIndex = PlayerPrefs.GetInt("SelectedGun", 0);
                // The int overload of Random.Range excludes its upper bound, so the result is
                // always a valid index into myGunArray.
                player2GunIndex = Random.Range(0, myGunArray.Length);
                for (int i = 0; i < myGunArray.Length; i++)
                {
                    myGunArray[i].SetActive(false);
                }

                Debug.Log("--- player1GunIndex=" + player1GunIndex);
                myGunArray[player1GunIndex].SetActive(true);
                // The counter advances after it is read, so the next AI match moves to the next
                // level in the cycle.
                PlayerPrefs.SetInt("easy", levelNumber + 1);

                turnDetailsTxt.text = "YOUR TURN";
                // Both player names are static, so they stay set for later code such as the set
                // popup.
                playerName_1 = AvatarSelection.instance.playerName.text;
                profileImg1.sprite = AvatarSelection.instance.myImage.sprite;
                profileImg2.sprite = MultiPlayer._instance.profileImg2.sprite;
                player1Name.text = playerName_1;
                player2Name.text = playerName_2;
            }
            else if (isMultiPlayer)
            {
                multiPlayerLoadingImg.SetActive(true);
                multiplayerLoadingTxt.text = "Connecting to server...";
                // The human match starts by joining a room. isMultiPlayerLvlSelected stays false
                // in this branch, so Update's timer does not run until something sets it.
                photonConnectMananger.mee.joinRoom();
            }

            MyScore = 0;
            AIScore = 0;
            // Every match starts at set 1 with no shots counted.
            setType = 1;
            BulletCount = 0;

            // Clears all sixteen set markers so none carry over from the scene setup.
            MyPlayerSet1WinImg.SetActive(false);
            MyPlayerSet1LossImg.SetActive(false);
            MyPlayerSet2WinImg.SetActive(false);
            MyPlayerSet2LossImg.SetActive(false);
            MyPlayerSet3WinImg.SetActive(false);
            MyPlayerSet3LossImg.SetActive(false);
            MyPlayerSet4WinImg.SetActive(false);
            MyPlayerSet4LossImg.SetActive(false);

            AIPlayerSet1WinImg.SetActive(false);
            AIPlayerSet1LossImg.SetActive(false);
            AIPlayerSet2WinImg.SetActive(false);
            AIPlayerSet2LossImg.SetActive(false);
            AIPlayerSet3WinImg.SetActive(false);
            AIPlayerSet3LossImg.SetActive(false);
            AIPlayerSet4WinImg.SetActive(false);
            AIPlayerSet4LossImg.SetActive(false);
            setDetailTxt.text = "SET 1";
            turnSetDetail.text = "SET 1 (1/2)";

            playerName.text = playerName_1;


            // Each turn lasts 20 seconds, and the value is shown as text right away.
            timeCountDown = 20;
            timerTxt.text = timeCountDown + "";

            MyPlayerWinsCount = 0;
            AIPlayerWinsCount = 0;
            gotPlayerData = false;
        }

        // Seeds the popup counter at 0 on first run so the check below starts from a known value.
        if (!PlayerPrefs.HasKey(watchVideoIndex))
        {
            PlayerPrefs.SetInt(watchVideoIndex, 0);
        }

        // The popup check waits one second after Awake.
        Invoke("CheckVideoPopUpIndex",1.0f);
    }

    /// <summary>
    /// Raises the counter once per scene load and shows the popup when it reaches 3, then sets it
    /// back to 0. Traced over loads: 1, 2, 3 with the popup shown, then 0, then 1 on the next load.
    /// </summary>
    void CheckVideoPopUpIndex()
    {
        Debug.Log("showing popup _____index:" + PlayerPrefs.GetInt(watchVideoIndex));
        PlayerPrefs.SetInt(watchVideoIndex, PlayerPrefs.GetInt(watchVideoIndex) + 1);
        Debug.Log("showing popup _____index:" + PlayerPrefs.GetInt(watchVideoIndex));

        if (PlayerPrefs.GetInt(watchVideoIndex) == 3)
        {
            Debug.Log("index : ");
            showWatchVideoPopUp = true;
            ShowWatchVideoPopUp();
            PlayerPrefs.SetInt(watchVideoIndex, 0);
        }
        else
        {
            //don't show

        }
    }
    void ShowWatchVideoPopUp()
    {
        Debug.Log("popup shown");
        watchVideoPopUp.SetActive(true);
    }
    /// <summary>
    /// The reward narrows the view. It sets GunController.cameraFOV to 15 below this gun's table
    /// value, so a value of 40 becomes 25. Testing mode looks up testingGun - 1 instead of
    /// Upgrade's gunIndex.
    /// </summary>
    void WatchVideoSuccessEvent()
    {
        if (watchVideoPopUp.activeInHierarchy)
        {
            watchVideoPopUp.SetActive(false);
        }

        showWatchVideoPopUp = true;

        if (testing)
        {
            currentFOV = upgradeCamFOV[testingGun - 1];
        }
        else
        {
            currentFOV = upgradeCamFOV[Upgrade._instance.gunIndex];
        }


        Debug.Log("Current fov :" + currentFOV);
        GunController._instance.cameraFOV = (currentFOV - 15);
        watchVideoPopUp.SetActive(false);
    }
    /// <summary>
    /// Only a true result applies the reward. On false the popup stays open so the player can try
    /// again or choose no.
    /// </summary>
    public void WatchVideoButtonClick()
    {
        AdManager.instance.ShowRewardVideoWithCallback((result) =>
        {
            if (result)
            {
                watchVideoPopUp.SetActive(false);
                WatchVideoSuccessEvent();
            }
            else
            {
                
            }
        });
    }
    public void WatchVideoNoButtonClick()
    {
        watchVideoPopUp.SetActive(false); 
    }

    /// <summary>
    /// Copies the active gun's scope FOV from upgradeCamFOV into GunController, with the same
    /// testing and gunIndex choice used elsewhere in this class.
    /// </summary>
    private void CheckUpgradeGunScope()
    {
        if (testing)
        {
            GunController._instance.cameraFOV = upgradeCamFOV[testingGun - 1];
        }
        else
        {
            GunController._instance.cameraFOV = upgradeCamFOV[Upgrade._instance.gunIndex];
        }
    }
    /// <summary>
    /// Resets the flags that OnHitComplete checks and sets up the scene's presentation for the mode
    /// that Awake chose.
    /// </summary>
    void Start()
    {
        Debug.Log("GameManager start 111111 ismasterClient=" + isMultiPlayer + ":::AI=" + isMultiPlayerAI);
        isLevelComplete = false;
        isPreLevelFail = false;
        isPause = false;

        touchControllerImage.SetActive(false);
        // A zero-delay Invoke still runs after this Start returns.
        Invoke("EnableTouch", 0);
        UpdateCoinText();
        // The human match skips this because ThemeSettingMultiPlayer calls ShowTargetToObtain
        // itself.
        if (!isMultiPlayer)
        {
            Invoke("ShowTargetToObtain", 1f);
        }

        //this section is for checking which game mode is active to open the correct canvas and scene setting.

        if (!isMultiPlayerAI && !isMultiPlayer)
        {
            
            if (!testing)
            {
                // Outside testing, the third-star target comes from ClearRewards' label text.
                // Testing reads the number from LevelData instead.
                thirdStarText.text = "/ " + ClearRewards._instance.thirdStarText.text;
            }
            else
            {
                thirdStarText.text = "/ " + LevelData._instance.thirdStarPoints;
            }


            mainCam = Camera.main;
            // Expects the weapon camera to be the main camera's first child. Without that child,
            // GetChild throws.
            weaponCam = mainCam.transform.GetChild(0).gameObject;
            // The camera intro only plays when the level has at least one target.
            if (LevelData._instance.target.Length != 0)
            {
                CamAnimation();
            }
        }


        //if the game is neither in testing mode nor in multiplayer, from etheir AI or from photon,
        //then change the theme of the level
        if (testing == false && isMultiPlayerAI == false && isMultiPlayer == false)
        {
            // Only real single-player runs use the level-number theme tables. The AI match uses
            // the multiplayer themes, and the human match gets its themes through openLevel.
            ThemeSetting();
        }
        else if (isMultiPlayerAI)
        {
            ThemeSettingMultiPlayer();
        }

        AudioClipManager.Instance.Play(0);

        // Remains null in scenes without an action camera, which the log lines below report.
        actioncam = (AS_ActionCamera)FindObjectOfType(typeof(AS_ActionCamera));
        if (actioncam != null)
        {
            Debug.Log("Action camera is not null");
            actionPreset = actioncam.GetPresets();
        }
        else
        {
            Debug.Log("Action camera is null");
        }
        if (isMultiPlayer == false && !isMultiPlayerAI)
        {
            if (AdManager.instance != null)
            {
                // Single player passes its level number to the ad actions, and both match modes
                // pass 100.
                AdManager.instance.RunActions(AdManager.PageType.InGame, LevelSelection._instance.levelNumber, 0);
            }
        }
        else
        {
            if (AdManager.instance != null)
            {
                AdManager.instance.RunActions(AdManager.PageType.InGame, 100, 0);
            }
        }

    }

    // after achieve the total amount of targets in one round
    void TurnStripIn()       //this is the sliding banner to show which player is up for the turn
    {
        if (!isSetComplete && !isShootOff)
        {
            Debug.Log("------ Turn Strip IN");
            stopTimeCountDown = true;
            isShowingInfo = true;

            Debug.LogError("-------------bulletcount==" + BulletCount + ":::settype=" + setType);
            if (PlayerTurnID == 0)
            {
                if (isShootOff)
                {
                    turnSetDetail.text = "SHOOT OFF";
                }
                else
                {
                    // Turn 0 is shown as (1/2) and turn 1 as (2/2) within the same set.
                    turnSetDetail.text = "SET " + setType + " (1/2)";
                }

                playerName.text = playerName_1;
            }
            else
            {
                if (isShootOff)
                {
                    turnSetDetail.text = "SHOOT OFF";
                }
                else
                {
                    turnSetDetail.text = "SET " + setType + " (2/2)";
                }

                playerName.text = playerName_2;
            }

            // Placed at local x 1000, then slid to 0 over 0.5 s while the child image fades in.
            turnStrip.transform.localPosition = new Vector2(1000, turnStrip.transform.localPosition.y);
            iTween.MoveTo(turnStrip.gameObject, iTween.Hash("x", 0, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
            turnStrip.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(1f, 0.5f, true);

            Invoke("TurnStripOut", 2f);
        }

    }

    /// <summary>
    /// Slides the banner to x -1000 and fades it out. The turn timer restarts right away, while the
    /// banner is still moving.
    /// </summary>
    void TurnStripOut()
    {
        Debug.Log("------ Turn Strip Out");
        iTween.MoveTo(turnStrip.gameObject, iTween.Hash("x", -1000, "time", 0.5f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        turnStrip.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0f, 0.5f, true);

        stopTimeCountDown = false;
        // isShowingInfo clears 0.4 s later, a little before the 0.5 s slide ends.
        Invoke("TurnStripOutDone", 0.4f);

    }

    void TurnStripOutDone()    //this function makes false flag to show the next strip.
    {
        isShowingInfo = false;
    }

    /// <summary>
    /// Called before the win tallies and before setType advances, so it shows the number and raw
    /// scores of the set that just ended. Hides itself 2 s later.
    /// </summary>
    void ShowSetCompletePopUp()
    {
        Debug.Log("-------- ShowSetCompletePopup");
        isSetComplete = true;
        setCompletePopUp.transform.localPosition = new Vector2(1000, setCompletePopUp.transform.localPosition.y);
        iTween.MoveTo(setCompletePopUp, iTween.Hash("x", 0, "time", 0.5, "easetype", iTween.EaseType.easeInOutBack));
        setCompleteSetText.text = "SET " + setType;
        setCompletePlayerName_1.text = playerName_1;
        setCompletePlayerName_2.text = playerName_2;
        setCompletePlayerScore_1.text = MyScore + "";
        setCompletePlayerScore_2.text = AIScore + "";

        // In the shoot-off the lower score wins, the same rule setMultiplayerScoreAfterHit uses
        // for set 4. Equal scores show the second player's win image.
        if (setType == 4)
        {
            if (MyScore < AIScore)
            {
                setCompleteWinImg_1.SetActive(true);
                setCompleteWinImg_2.SetActive(false);
            }
            else
            {
                setCompleteWinImg_1.SetActive(false);
                setCompleteWinImg_2.SetActive(true);
            }
            // isDrawComplete is only set here, at the end of the shoot-off.
            isDrawComplete = true;
        }
        else
        {
            if (MyScore > AIScore)
            {
                setCompleteWinImg_1.SetActive(true);
                setCompleteWinImg_2.SetActive(false);
                setDrawImg.SetActive(false);
            }
            else if (MyScore < AIScore)
            {
                setCompleteWinImg_2.SetActive(true);
                setCompleteWinImg_1.SetActive(false);
                setDrawImg.SetActive(false);
            }
            else
            {
                setCompleteWinImg_1.SetActive(false);
                setCompleteWinImg_2.SetActive(false);
                setDrawImg.SetActive(true);
            }
        }



        Invoke("HideSetCompletePopUp", 2f);

    }

    /// <summary>
    /// Slides the popup out and clears isSetComplete. If a shoot-off was flagged while the popup
    /// was up, the help popup follows at once.
    /// </summary>
    void HideSetCompletePopUp()
    {
        Debug.Log("-------- HideSetCompletePopUp");
        iTween.MoveTo(setCompletePopUp, iTween.Hash("x", -1000, "time", 0.5, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        isSetComplete = false;
        if (isShootOff)
        {
            Invoke("ShowShootOffHelp", 0);
        }
    }

    /// <summary>
    /// Scales the help popup up from zero. Clearing isShootOff here lets the next TurnStripIn
    /// through.
    /// </summary>
    void ShowShootOffHelp()
    {
        shootOffPopUp.SetActive(true);
        iTween.ScaleFrom(shootOffPopUp, iTween.Hash("x", 0, "y", 0, "time", 0.5, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        // The scale-out is delayed 4 s, but HideShootOffHelp turns the object off after 3 s.
        iTween.ScaleTo(shootOffPopUp, iTween.Hash("x", 0, "y", 0, "time", 0.5, "delay", 4f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        Debug.LogError("ShootOffPopupOn");
        Invoke("HideShootOffHelp", 3);
        isShootOff = false;
    }

    /// <summary>
    /// Turns the help off and starts the next turn banner one second later.
    /// </summary>
    void HideShootOffHelp()
    {
        shootOffPopUp.SetActive(false);
        Debug.LogError("ShootOffPopupOn");
        Invoke("TurnStripIn", 1);
    }

    /// <summary>
    /// Runs the turn timer for both match modes. A dummy player skips everything.
    /// </summary>
    void Update()
    {
        if (ConnectAndJoinRandom.isDummyPlayer)
        {
            return;
        }

        if (isMultiPlayerAI == true && isGameOver == false)  //multiplayer with ai
        {
            if (isMultiPlayerAI == true && isGameOver == false && !stopTimeCountDown && timeCountDown > 0)
            {
                timeCountDown -= Time.deltaTime;
                timerTxt.text = (int)timeCountDown + "";
            }

            // The timer is cast to int, so a timeout fires as soon as less than one second is
            // left. For example, 0.7 truncates to 0. stopTimeCountDown is set first so the timeout
            // runs once.
            if (isMultiPlayerAI == true && isGameOver == false && (int)timeCountDown == 0 && !stopTimeCountDown)
            {
                stopTimeCountDown = true;
                timeOutChangeTurn();
            }
        }
        else if (isMultiPlayer == true && isMultiPlayerLvlSelected == true)   //multiplayer with human
        {
            // The human-match timer only runs once a level is selected for this client.
            if (isGameOver == false && !stopTimeCountDown && timeCountDown > 0)
            {
                timeCountDown -= Time.deltaTime;
                timerTxt.text = (int)timeCountDown + "";
            }

            if (!isGameOver && (int)timeCountDown == 0 && !stopTimeCountDown)
            {
                stopTimeCountDown = true;
                // The master client plays turn 0 and the other client plays turn 1. The client
                // whose turn it is reports its own timeout.
                if ((PhotonNetwork.isMasterClient == true && PlayerTurnID == 0) || (PhotonNetwork.isMasterClient == false && PlayerTurnID == 1))
                {
                    if (PhotonNetwork.isMasterClient == true)
                    {
                        masterView.playerTimeOut();
                    }
                    else
                    {
                        clientView.playerTimeOut();
                    }

                    timeOutChangeTurn();
                }
                else //if is not current player
                {
                    // The waiting client gives the active player 3 s to report, then forces the
                    // timeout itself. timeOutChangeTurn cancels this pending call, so a timeout
                    // handled locally within that time stops it from firing.
                    Invoke("forceTimeOut", 3f);
                }

            }

        }
    }

    /// <summary>
    /// Reports a timeout through whichever view matches this client's role, then closes the turn.
    /// </summary>
    public void forceTimeOut()
    {
        Debug.Log("----- ForceTimeOut");
        if (PhotonNetwork.isMasterClient == true)
        {
            masterView.playerTimeOut();
        }
        else
        {
            clientView.playerTimeOut();
        }

        timeOutChangeTurn();
    }
    /// <summary>
    /// Closes a turn with no hit. The turn is recorded as a zero-point shot, so BulletCount still
    /// advances and can end a set. Then the gun and the action camera are reset.
    /// </summary>
    public void timeOutChangeTurn()    //time control function
    {
        CancelInvoke("forceTimeOut");
        setMultiplayerScoreAfterHit(0);

        GunController._instance.reset();
        actioncam.StopAnim();
        actioncam.ActionBullet(3);
        actioncam.cameraTemp = true;
        actionPreset.OnBulletDestroy();
    }

    /// <summary>
    /// MoveFrom and RotateFrom start the camera at the given pose and ease it back to where it was
    /// placed over 3 s. The weapon camera rises from 0.2 in local y at the same time.
    /// </summary>
    void CamAnimation()   //the weapon lowering animation when starting the level
    {
        iTween.MoveFrom(mainCam.gameObject, iTween.Hash("x", 0.5, "y", 4.5, "z", 8, "time", 3, "delay", 0, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.RotateFrom(mainCam.gameObject, iTween.Hash("x", 23, "y", 0, "z", 0, "time", 3, "delay", 0, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveFrom(weaponCam.gameObject, iTween.Hash("y", 0.2, "time", 3, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
    }

    /// <summary>
    /// These lists decide the single-player theme by level number. Level 4 is in both the green and
    /// snow lists, and the snow loop runs later, so level 4 ends with snow. A number in no list,
    /// such as 38, keeps whatever themes and skybox the scene already had.
    /// </summary>
    private int[] greenThemeLevels = { 1, 4, 8, 16, 23, 28, 29, 33, 34, 35, 37, 40 };   //theme selection based on the level designer to provide preset number of levels in the level setting
    private int[] desertThemeLevels = { 2, 7, 10, 11, 13, 14, 17, 19, 22, 30 };
    private int[] snowThemeLevels = { 4, 5, 39, 20, 25, 26, 27, 31, 32, 36 };
    private int[] jungleThemeLevels = { 3, 6, 9, 12, 15, 18, 21, 24 };


    /// <summary>
    /// Scans the four lists in order. Each break only leaves its own loop, so a later list can
    /// override an earlier match.
    /// </summary>
    void ThemeSetting() //this class is detecting the level number and swtching the menu sction int the tree out of four. 
    {
        Debug.Log("------- Theme setting");
        for (int i = 0; i < greenThemeLevels.Length; i++)
        {
            if (LevelSelection._instance.levelNumber == greenThemeLevels[i])
            {
                Debug.Log("i__" + i + "__CurrentLevel___" + greenThemeLevels[i]);
                greenTheme.SetActive(true);
                desertTheme.SetActive(false);
                snowTheme.SetActive(false);
                jungleTheme.SetActive(false);
                RenderSettings.skybox = greenSkyBox;
                break;
            }

        }
        for (int i = 0; i < desertThemeLevels.Length; i++)
        {
            if (LevelSelection._instance.levelNumber == desertThemeLevels[i])
            {
                Debug.LogError("i__" + i + "__CurrentLevel___" + desertThemeLevels[i]);
                greenTheme.SetActive(false);
                desertTheme.SetActive(true);
                snowTheme.SetActive(false);
                jungleTheme.SetActive(false);
                RenderSettings.skybox = desertSkyBox;
                break;
            }

        }

        for (int i = 0; i < snowThemeLevels.Length; i++)
        {
            if (LevelSelection._instance.levelNumber == snowThemeLevels[i])
            {
                snowTheme.SetActive(true);
                desertTheme.SetActive(false);
                greenTheme.SetActive(false);
                jungleTheme.SetActive(false);
                RenderSettings.skybox = snowSkyBox;
                break;
            }
        }
        for (int i = 0; i < jungleThemeLevels.Length; i++)
        {
            if (LevelSelection._instance.levelNumber == jungleThemeLevels[i])
            {
                jungleTheme.SetActive(true);
                snowTheme.SetActive(false);
                desertTheme.SetActive(false);
                greenTheme.SetActive(false);
                RenderSettings.skybox = jungleSkyBox;
                break;
            }

        }
    }

    /// <summary>
    /// Uses the same "easy" cycle as the AI branch of Awake. Only the master client turns the level
    /// on, but each client advances its own counter and applies the theme.
    /// </summary>
    public void openLevel()
    {
        Debug.Log("------ openLevel");
        int randomEffect = Random.Range(0, 3);

        int levelNumber = PlayerPrefs.GetInt("easy", 1);

        if ((levelNumber) % 3 == 0)
        {
            multiplayerLvlNo = 2;
        }
        else if ((levelNumber + 1) % 3 == 0)
        {
            multiplayerLvlNo = 1;
        }
        else
        {
            multiplayerLvlNo = 0;
        }

        if (PhotonNetwork.isMasterClient == true)
        {
            Debug.Log("------ open level 22222222");
            multiPlayerLevels[multiplayerLvlNo].SetActive(true);
        }

        PlayerPrefs.SetInt("easy", levelNumber + 1);

        ThemeSettingMultiPlayer();

    }

    /// <summary>
    /// Turns on the gun for whoever's turn it is and sets the blockers for turn 0. It refreshes the
    /// bullet and point targets, then applies the theme chosen by multiPlayerThemeNo.
    /// </summary>
    public void ThemeSettingMultiPlayer()  //what theme does this multiplayer level use
    {
        Debug.Log(" ----------------------- themem settig multipalyer testing=" + testing + "--playerturnID=" + PlayerTurnID + "::player1gunID=" + player1GunIndex + "::player2gun=" + player2GunIndex);

        playerName.text = playerName_1;

        GunParent.SetActive(true);

        for (int i = 0; i < myGunArray.Length; i++)
        {
            myGunArray[i].SetActive(false);
        }

        // The turn decides which stored gun index is shown.
        if (PlayerTurnID == 0)
        {
            myGunArray[player1GunIndex].SetActive(true);
        }
        else
        {
            myGunArray[player2GunIndex].SetActive(true);
        }

        // Turn 0 starts with player 2's blocker active and player 1's off. changePlayerTurn swaps
        // them on each turn change.
        LevelData._instance.player1Blocker.SetActive(false);
        LevelData._instance.player2Blocker.SetActive(true);

        if (isMultiPlayerAI)
        {
            player1Name.text = playerName_1;
            player2Name.text = playerName_2;
        }
        else if (isMultiPlayer)
        {
            player1Name.text = playerName_1;
            player2Name.text = playerName_2;
        }
        ShowTargetToObtain();

        switch (multiPlayerThemeNo)
        {
            case 0:
                snowThemeMultiPlayer.SetActive(true);
                desertThemeMultiPlayer.SetActive(false);
                greenThemeMultiPlayer.SetActive(false);
                RenderSettings.skybox = snowSkyBox;
                break;
            case 1:
                snowThemeMultiPlayer.SetActive(false);
                greenThemeMultiPlayer.SetActive(true);
                desertThemeMultiPlayer.SetActive(false);
                RenderSettings.skybox = greenSkyBox;
                break;
            case 2:
                snowThemeMultiPlayer.SetActive(false);
                greenThemeMultiPlayer.SetActive(false);
                desertThemeMultiPlayer.SetActive(true);
                RenderSettings.skybox = desertSkyBox;
                break;
        }

        if (isMultiPlayer)
        {
            // The same master-or-client turn rule as Update decides which label this client shows.
            if ((PhotonNetwork.isMasterClient == true && PlayerTurnID == 0) || (PhotonNetwork.isMasterClient == false && PlayerTurnID == 1))
            {
                turnDetailsTxt.text = "YOUR TURN";
            }
            else
            {
                turnDetailsTxt.text = "Opponent TURN";
            }

        }
    }

    /// <summary>
    /// Shows the points target and resets the bullet count from LevelData. Calling it again
    /// mid-level would refill the bullets.
    /// </summary>
    void ShowTargetToObtain() //to get the target for single player
    {
        pointsToCollectText.text = LevelData._instance.pointsToCollect + "";
        numberOfBullets = LevelData._instance.bullets;
        UpdateBulletText();
    }

    void EnableTouch()  //Touch control handler
    {
        touchControllerImage.SetActive(true);
    }

    /// <summary>
    /// Lowers the count and updates the label directly. It does not stop at zero.
    /// </summary>
    public void ReduceBulletCountByOne()
    {
        numberOfBullets -= 1;
        numberOfBulletsText.text = numberOfBullets + "";
    }

    /// <summary>
    /// Gives two more bullets and turns the fill particles back on, undoing what the out-of-bullets
    /// path in OnHitComplete turned off.
    /// </summary>
    public void YesContinue()
    {
        _instance.targetFillParticle.SetActive(true);
        _instance.targetFillParticle2.SetActive(true);
        prelevelFail.SetActive(false);
        isPreLevelFail = false;
        numberOfBullets += 2;
        numberOfBulletsText.text = numberOfBullets + "";
    }

    /// <summary>
    /// Only a true result gives the extra bullets. A failed video leaves the pre-fail popup up.
    /// </summary>
    public void WatchVideoToContinue()
    {
        AdManager.instance.ShowRewardVideoWithCallback((result) =>
        {
            if (result)
            {
                YesContinue();
            }
            else
            {

            }
        });
    }

    /// <summary>
    /// Turning down the continue offer swaps the pre-fail popup for the final fail page.
    /// </summary>
    public void ClosePreLeveFail()
    {
        prelevelFail.SetActive(false);
        levelFail.SetActive(true);

    }

    public void UpdateBulletText()
    {
        numberOfBulletsText.text = numberOfBullets + "";
    }

    /// <summary>
    /// The coin total is read straight from PlayerPrefs, which gives 0 when the key is unset.
    /// </summary>
    public void UpdateCoinText()
    {
        totalCoins.text = PlayerPrefs.GetInt(GameEnum.totalCoins) + "";
    }
    //bonus from ai and human enemy
    public void setMultiplayerScoreAfterHit(int bonusPoints)
    {
        Debug.Log("setMultiPlayerScore AfterHit");

        bPoints = bonusPoints;
        // The shot is counted before the checks below, so the fourth shot of a set is the one that
        // closes it.
        BulletCount++;
        switch (setType) //set 1
        {
            case 1:
                if (PlayerTurnID == 0)
                {
                    MyScore += bonusPoints;
                    MyPlayerSet1ScoreTxt.text = MyScore + "";
                }
                else
                {
                    AIScore += bonusPoints;
                    AIPlayerSet1ScoreTxt.text = AIScore + "";
                }

                if ((BulletCount % 4) == 0)
                {
                    Debug.LogError("__________" + setType);
                    // The popup runs before the scores are reset, so it can still read this set's
                    // totals.
                    ShowSetCompletePopUp();

                    if (MyScore > AIScore)
                    {
                        MyPlayerSet1WinImg.SetActive(true);
                        AIPlayerSet1LossImg.SetActive(true);
                        MyPlayerWinsCount++;
                        set_1_Winner = 0;
                    }
                    else if (MyScore < AIScore)
                    {
                        MyPlayerSet1LossImg.SetActive(true);
                        AIPlayerSet1WinImg.SetActive(true);
                        AIPlayerWinsCount++;
                        set_1_Winner = 1;
                    }
                    else
                    {
                        // A tie marks both sides as winners and credits both. set_1_Winner keeps
                        // its old value.
                        MyPlayerSet1WinImg.SetActive(true);
                        AIPlayerSet1WinImg.SetActive(true);
                        MyPlayerWinsCount++;
                        AIPlayerWinsCount++;
                    }
                    Debug.LogError("__________" + setType + "____Winner_____" + set_1_Winner);
                    MyScore = 0;
                    AIScore = 0;
                    // Advancing setType here means the popup's hide chain and the next banner
                    // already see the new set.
                    setType++;
                    setDetailTxt.text = "SET " + setType;
                    turnSetDetail.text = "SET " + setType;
                    Debug.LogError("Text__" + setType);
                }
                break;

            case 2:    //set 2
                if (PlayerTurnID == 0)
                {
                    MyScore += bonusPoints;
                    MyPlayerSet2ScoreTxt.text = MyScore + "";
                }
                else
                {
                    AIScore += bonusPoints;
                    AIPlayerSet2ScoreTxt.text = AIScore + "";
                }

                if ((BulletCount % 4) == 0)
                {
                    Debug.LogError("__________" + setType);
                    ShowSetCompletePopUp();

                    if (MyScore > AIScore)
                    {
                        MyPlayerSet2WinImg.SetActive(true);
                        AIPlayerSet2LossImg.SetActive(true);
                        MyPlayerWinsCount++;
                        set_2_Winner = 0;
                    }
                    else if (MyScore < AIScore)
                    {
                        MyPlayerSet2LossImg.SetActive(true);
                        AIPlayerSet2WinImg.SetActive(true);
                        AIPlayerWinsCount++;
                        set_2_Winner = 1;
                    }
                    else
                    {
                        MyPlayerSet2WinImg.SetActive(true);
                        AIPlayerSet2WinImg.SetActive(true);
                        MyPlayerWinsCount++;
                        AIPlayerWinsCount++;
                    }
                    MyScore = 0;
                    AIScore = 0;
                    Debug.LogError("__________" + setType + "____Winner_____" + set_2_Winner);
                    setType++;
                    setDetailTxt.text = "SET " + setType;
                    turnSetDetail.text = "SET " + setType;



                }
                break;

            case 3:     //set 3
                if (PlayerTurnID == 0)
                {
                    MyScore += bonusPoints;
                    MyPlayerSet3ScoreTxt.text = MyScore + "";
                }
                else
                {
                    AIScore += bonusPoints;
                    AIPlayerSet3ScoreTxt.text = AIScore + "";
                }

                if ((BulletCount % 4) == 0)
                {
                    Debug.LogError("__________" + setType);
                    ShowSetCompletePopUp();
                    if (MyScore > AIScore)
                    {
                        MyPlayerSet3WinImg.SetActive(true);
                        AIPlayerSet3LossImg.SetActive(true);
                        MyPlayerWinsCount++;
                        set_3_Winner = 0;
                        Debug.LogError("Iam Win__");
                    }
                    else if (MyScore < AIScore)
                    {
                        MyPlayerSet3LossImg.SetActive(true);
                        AIPlayerSet3WinImg.SetActive(true);
                        AIPlayerWinsCount++;
                        set_3_Winner = 1;
                        Debug.LogError("I Win__");
                    }
                    else
                    {
                        MyPlayerSet3WinImg.SetActive(true);
                        AIPlayerSet3WinImg.SetActive(true);
                        MyPlayerWinsCount++;
                        AIPlayerWinsCount++;
                    }

                    // After set 3, any difference in set wins ends the match. Win, win, loss gives
                    // 2 to 1 and game over. Win, tie, loss gives 2 to 2 and the shoot-off, because
                    // the tie credited both sides.
                    if (MyPlayerWinsCount != AIPlayerWinsCount)
                    {
                        isGameOver = true;

                        if (MyPlayerWinsCount > AIPlayerWinsCount)
                        {
                            finalWinner = 0;
                        }
                        else
                        {
                            finalWinner = 1;
                        }
                        Debug.LogError("----------------- show multiplayer level complete -------------------");
                        // isGameOver stops Update's timer right away, and the result page follows
                        // 2 s later.
                        Invoke("ShowLevelCompleteMultiPlayer", 2.0f);
                    }
                    else
                    {
                        Debug.LogError("ExtraRound___");
                        MyScore = 0;
                        AIScore = 0;
                        Debug.LogError("__________" + setType + "____Winner_____" + set_3_Winner);
                        setType++;
                        setDetailTxt.text = "Extra Round";
                        turnSetDetail.text = "Extra Round";

                        Debug.LogError("Show ShootOffHelp Here with delay");
                        Debug.LogError("isShootOff__" + isShootOff);
                        // The flag is set after ShowSetCompletePopUp ran. HideSetCompletePopUp
                        // reads it 2 s later and shows the shoot-off help then.
                        isShootOff = true;
                    }
                }

                break;

            // The shoot-off shows each player's marker, closes after two shots and credits the
            // lower score as the win. With equal scores neither branch runs, so finalWinner keeps
            // the value it already had.
            case 4:   //set 4
                if (PlayerTurnID == 0)
                {
                    shootOffObj1.SetActive(true);
                    MyPlayerSet4ScoreTxt.text = MyScore + "";
                }
                else
                {
                    shootOffObj2.SetActive(true);
                    AIPlayerSet4ScoreTxt.text = AIScore + "";
                }
                if ((BulletCount % 2) == 0)
                {
                    ShowSetCompletePopUp();
                    if (MyScore < AIScore)
                    {
                        MyPlayerSet4WinImg.SetActive(true);
                        AIPlayerSet4LossImg.SetActive(true);
                        MyPlayerWinsCount++;
                        set_4_Winner = 0;
                        finalWinner = 0;
                    }
                    else if (MyScore > AIScore)
                    {
                        MyPlayerSet4LossImg.SetActive(true);
                        AIPlayerSet4WinImg.SetActive(true);
                        AIPlayerWinsCount++;
                        set_4_Winner = 1;
                        finalWinner = 1;
                    }

                    isGameOver = true;
                    Debug.LogError("__________" + setType + "____Winner_____" + set_4_Winner);
                    Debug.LogError("----------------- show multiplayer level complete -------------------");



                    Invoke("ShowLevelCompleteMultiPlayer", 2.0f);
                }
                break;
        }
        // The points sound plays 0.2 s later, using the bPoints saved at the top of this method.
        Invoke("PointsSound", 0.2f);
    }

    /// <summary>
    /// Called for every finished shot, whatever the mode. A bonus of 0 or less counts as a miss and
    /// shows the miss banner. A bonus of 12 or more also shows the headshot banner. In single
    /// player it then checks the level-complete and out-of-bullets limits.
    /// </summary>
    public void OnHitComplete(int bonusPoints)
    {

        if (!isMultiPlayerAI && !isMultiPlayer)
        {

            // The total is kept in PlayerPrefs and read back into pointsCollected, so the field
            // always matches the stored value.
            PlayerPrefs.SetInt(GameEnum.points, PlayerPrefs.GetInt(GameEnum.points) + bonusPoints);

            pointsCollected = PlayerPrefs.GetInt(GameEnum.points);
            pointsCollectedText.text = pointsCollected + "";
        }
        else
        {
            setMultiplayerScoreAfterHit(bonusPoints);
        }



        Text temp_txt = scoreStrip.gameObject.transform.GetChild(0).GetComponent<Text>();
        Debug.Log("bonusPoints____" + bonusPoints);

        if (bonusPoints <= 0)
        {
            MissTweenIn();
            AS_Bullet.perfectShot = false;
            Debug.Log("perfectShot__" + AS_Bullet.perfectShot);
        }
        else
        {
            ScorePunchEffect();
            if (bonusPoints >= 12)
            {
                HeadShotTweenIn();
            }
            ScoreStripTweenIn();
            temp_txt.text = bonusPoints + "";
            
        }

        if (!isMultiPlayerAI && !isMultiPlayer)
        {
            StarFiller._instance.StarFillerSlider();   //to update the star points in the target slider
            // Reaching pointsToCollect marks the level complete, but the result page only appears
            // once the third-star points are reached or the bullets run out. For example, with a
            // target of 20, a third star of 30 and 22 points with 3 bullets left, the player keeps
            // shooting.
            if (pointsCollected >= LevelData._instance.pointsToCollect)
            {
                isLevelComplete = true;
                if (pointsCollected >= LevelData._instance.thirdStarPoints || numberOfBullets <= 0)
                {
                    Invoke("ShowLevelComplete", 2f);
                }
            }
            // Running out of bullets before the target offers a continue twice, each time after 1
            // s. The third time goes straight to the fail page.
            if (numberOfBullets <= 0 && !isLevelComplete)
            {
                _instance.targetFillParticle.SetActive(false);
                _instance.targetFillParticle2.SetActive(false);
                isPreLevelFail = true;
                preLfShowCount++;
                Debug.LogError("islevelcomplete____" + isLevelComplete + " prelfcount__ " + preLfShowCount);
                if (preLfShowCount >= 3)
                {
                    ShowLevelFail();
                }

                else
                {
                    Invoke("ShowPreLevelFail", 1f);
                }

            }
            // Saved for PointsSound, which runs 0.2 s later in single player.
            bPoints = bonusPoints;
            Invoke("PointsSound", 0.2f);
        }
    }

    /// <summary>
    /// Plays the clip that matches the last bonus. A bonus of 0 plays nothing.
    /// </summary>
    void PointsSound()
    {
        if (bPoints != 0)
        {
            scoreSound.clip = scoreClip[bPoints - 1];
            scoreSound.Play();
        }
    }


    /// <summary>
    /// Punches the points label to five times its scale for 0.2 s.
    /// </summary>
    void ScorePunchEffect()
    {
        iTween.PunchScale(pointsCollectedText.gameObject, iTween.Hash("x", 5, "y", 5, "time", 0.2, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Slides the score strip to x 0 and fades it in, then sends it out 1.5 s later.
    /// </summary>
    void ScoreStripTweenIn()
    {

        iTween.MoveTo(scoreStrip.gameObject, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        scoreStrip.GetComponent<Image>().CrossFadeAlpha(1f, 1f, true);
        Invoke("ScoreStripTweenOut", 1.5f);
    }

    public void ScoreStripTweenOut()
    {
        // When the slide out ends, iTween calls ScoreStripInitPos on this object to move the strip
        // back to x 1000 for the next hit.
        iTween.MoveTo(scoreStrip.gameObject, iTween.Hash("x", -1000, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "ScoreStripInitPos", "onCompleteTarget", gameObject));
        scoreStrip.GetComponent<Image>().CrossFadeAlpha(0f, 1f, true);
    }

    /// <summary>
    /// Drops the miss strip to local y 365, and one second later MissTweenOut moves it back up to
    /// 1000.
    /// </summary>
    public void MissTweenIn()
    {
        iTween.MoveTo(missStrip.gameObject, iTween.Hash("y", 365, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        Invoke("MissTweenOut", 1f);
    }
    void MissTweenOut()
    {
        iTween.MoveTo(missStrip.gameObject, iTween.Hash("y", 1000, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));

    }
    /// <summary>
    /// Slides the headshot text to x 0 and sends it out 1.5 s later. It leaves toward x 1000, and
    /// HeadShotInitPos then puts it back at -1000, so the next one enters from the left.
    /// </summary>
    void HeadShotTweenIn()
    {
        iTween.MoveTo(headShotText.gameObject, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
        Invoke("HeadShotTweenOut", 1.5f);
    }

    void HeadShotTweenOut()
    {
        iTween.MoveTo(headShotText.gameObject, iTween.Hash("x", 1000, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "HeadShotInitPos", "onCompleteTarget", gameObject));

    }
    void HeadShotInitPos()
    {
        headShotText.transform.localPosition = new Vector3(-1000, headShotText.transform.localPosition.y, headShotText.transform.localPosition.z);
    }

    void ScoreStripInitPos()
    {
        scoreStrip.transform.localPosition = new Vector3(1000, scoreStrip.transform.localPosition.y, scoreStrip.transform.localPosition.z);
        scoreStrip.GetComponent<Image>().CrossFadeAlpha(0f, 1f, true);
    }

    /// <summary>
    /// Opens the result page, unlocks the next level when the one just played is the highest
    /// unlocked, and sets levelReward to the reward of the highest star reached.
    /// </summary>
    public void ShowLevelComplete()
    {
        Debug.Log("LevelComplete__" + isLevelComplete);
        levelComplete.SetActive(true);
        isInLevelComplete = true;

        if (!testing)
        {
            // Unlocks only when the saved value is at or below this level. Finishing level 5 with
            // 5 saved makes it 6, while replaying level 3 changes nothing.
            if (PlayerPrefs.GetInt(GameEnum.levelUnlocked) <= LevelSelection._instance.levelNumber)
            {
                PlayerPrefs.SetInt(GameEnum.levelUnlocked, PlayerPrefs.GetInt(GameEnum.levelUnlocked) + 1);
                Debug.Log("____PlayerPrefValue__" + PlayerPrefs.GetInt(GameEnum.levelUnlocked) + "___levelnumber___" + LevelSelection._instance.levelNumber);

            }
        }

        // The three checks run in order and each overwrites levelReward. With 25 points and star
        // targets of 10, 20 and 30, the second-star reward remains.
        if (pointsCollected >= LevelData._instance.firstStarPoints)
        {
            Debug.Log("LevelRewards___" + levelReward);
            levelReward = LevelData._instance.firstStarReward;
        }
        if (pointsCollected >= LevelData._instance.secondStarPoints)
        {
            Debug.Log("LevelRewards___" + levelReward);
            levelReward = LevelData._instance.secondStarReward;
        }
        if (pointsCollected >= LevelData._instance.thirdStarPoints)
        {
            Debug.Log("LevelRewards___" + levelReward);
            levelReward = LevelData._instance.thirdStarReward;
        }
        Debug.Log("LevelRewards___" + levelReward);
    }

    /// <summary>
    /// Used when the other player leaves. The match result page opens 2 s later.
    /// </summary>
    public void onePlayerLeftShowLevelComplete()
    {
        Invoke("ShowLevelCompleteMultiPlayer", 2.0f);
    }
    /// <summary>
    /// Only shows the page and flags isInLevelComplete. finalWinner must already be set by the set
    /// tally.
    /// </summary>
    public void ShowLevelCompleteMultiPlayer()
    {
        Debug.Log("LevelComplete__" + isLevelComplete);
        levelCompleteMultiPlayer.SetActive(true);
        isInLevelComplete = true;
        Debug.Log("LevelRewards___" + levelReward + "Winner is __" + finalWinner);
    }

    public void ShowLevelFail()
    {
        Debug.Log("levelfail");
        levelFail.SetActive(true);
    }

    /// <summary>
    /// The continue offer, with its sound and the pre-fail ad actions.
    /// </summary>
    public void ShowPreLevelFail()
    {

        prelevelFail.SetActive(true);
        AudioClipManager.Instance.Play(12);
        if (AdManager.instance != null)
        {
            AdManager.instance.RunActions(AdManager.PageType.PreLF, 1, 0);

            
        }
    }

    /// <summary>
    /// A time scale of 0 also freezes Time.deltaTime and scaled Invoke delays, so the turn timer
    /// and pending banners wait while paused.
    /// </summary>
    public void GamePause()
    {
        GunController._instance.weaponCamera.SetActive(false);
        pausePage.SetActive(true);
        Time.timeScale = 0;
    }

    public void GameResume()
    {
        Time.timeScale = 1;
        GunController._instance.weaponCamera.SetActive(true);
        pausePage.SetActive(false);
    }

    /// <summary>
    /// The time scale is reset because it stays in force across scene loads. Clearing
    /// PageHandler.isGameManager tells later code that the game scene is gone.
    /// </summary>
    public void Home()
    {
        Time.timeScale = 1;
        PageHandler.isGameManager = false;
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Loads the main menu like Home, but leaves PageHandler.isGameManager set.
    /// </summary>
    public void GameRestart()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Puts back the colour of any previous target, saves this one's colour, and starts a red blink
    /// that stopAnim ends 1.5 s later. Cancelling the pending anim calls first keeps two blink
    /// loops from running at once.
    /// </summary>
    public void startTargetBlickAnim(AS_BulletHiter TargetObj)   //check enemy target action
    {
        if (oldTarget != null)
        {
            oldTarget.gameObject.GetComponent<Renderer>().material.color = oldCol;
        }
        target = TargetObj;
        oldTarget = TargetObj;
        oldCol = TargetObj.gameObject.GetComponent<Renderer>().material.color;
        CancelInvoke("anim1");
        CancelInvoke("anim2");
        anim1();
        Invoke("stopAnim", 1.5f);

    }


    /// <summary>
    /// Fades the value from 255 to 50 over 0.2 s, then hands off to anim2. The two call each other
    /// until cancelled.
    /// </summary>
    void anim1()
    {
        iTween.ValueTo(target.gameObject, iTween.Hash("from", 255, "to", 50, "time", 0.2f, "delay", 0, "onupdate", "callback", "onupdatetarget", gameObject));
        Invoke("anim2", 0.2f);

    }

    void anim2()
    {
        iTween.ValueTo(target.gameObject, iTween.Hash("from", 50, "to", 255, "time", 0.2f, "delay", 0, "onupdate", "callback", "onupdatetarget", gameObject));
        Invoke("anim1", 0.2f);

    }

    /// <summary>
    /// Gets a value on a 0 to 255 scale and sets only the red channel, with green and blue at zero.
    /// For example, 50 gives a red of about 0.196.
    /// </summary>
    void callback(float val)
    {
        newCol.r = val;

        target.gameObject.GetComponent<Renderer>().material.color = new Color(val / 255f, 0, 0);
    }

    /// <summary>
    /// Stops the tween and the loop and restores the saved RGB. The Color constructor used here
    /// always sets alpha to 1.
    /// </summary>
    void stopAnim()
    {
        iTween.Stop(target.gameObject);
        CancelInvoke("anim1");
        CancelInvoke("anim2");
        if (oldTarget != null)
        {
            oldTarget.gameObject.GetComponent<Renderer>().material.color = new Color(oldCol.r, oldCol.g, oldCol.b);
        }
    }

    /// <summary>
    /// Swaps the turn. It moves the aim object, shows the incoming player's gun, aims at the right
    /// shoot-off target in set 4 and swaps the blockers. It then resets the timer to 20 s but
    /// leaves it stopped, because the TurnStripIn to TurnStripOut chain restarts it.
    /// </summary>
    public void changePlayerTurn()  //echange the turn from human to ai in multiplayer level
    {
        Debug.LogWarning("------------------ change playerTurn");
        if (PlayerTurnID == 0)
        {
            Debug.Log("PlayerID__" + PlayerTurnID);
            PlayerTurnID = 1;
            playerObj.transform.position = new Vector3(4.2f, 0, 0);
            for (int i = 0; i < myGunArray.Length; i++)
            {
                myGunArray[i].SetActive(false);
            }
            myGunArray[player2GunIndex].SetActive(true);

            if (setType == 4)
            {
                // A single-entry target list uses element 0 with type 0. Any longer list uses
                // element 1 with type 1.
                if (LevelData._instance.AITargetPos.Length == 1)
                {
                    Gun._instance.targetPos = LevelData._instance.AITargetPos[0];
                    Gun._instance.targetType = 0;
                    Gun._instance.centerSpr.transform.position = Gun._instance.targetPos.position;
                }
                else
                {
                    Gun._instance.targetPos = LevelData._instance.AITargetPos[1];
                    Gun._instance.targetType = 1;
                    Gun._instance.centerSpr.transform.position = Gun._instance.targetPos.position;
                }
            }

            LevelData._instance.player1Blocker.SetActive(true);
            LevelData._instance.player2Blocker.SetActive(false);
        }
        else
        {
            Debug.Log("PlayerID__" + PlayerTurnID);
            PlayerTurnID = 0;
            playerObj.transform.position = new Vector3(-3.0f, 0, 0);
            for (int i = 0; i < myGunArray.Length; i++)
            {
                myGunArray[i].SetActive(false);
            }
            myGunArray[player1GunIndex].SetActive(true);

            if (setType == 4)
            {
                if (LevelData._instance.MYTargetPos.Length == 1)
                {
                    Gun._instance.targetPos = LevelData._instance.MYTargetPos[0];
                    Gun._instance.targetType = 0;
                    Gun._instance.centerSpr.transform.position = Gun._instance.targetPos.position;
                }
                else
                {
                    Gun._instance.targetPos = LevelData._instance.MYTargetPos[1];
                    Gun._instance.targetType = 1;
                    Gun._instance.centerSpr.transform.position = Gun._instance.targetPos.position;
                }
            }

            LevelData._instance.player1Blocker.SetActive(false);
            LevelData._instance.player2Blocker.SetActive(true);
        }

        if (isMultiPlayerAI)
        {
            if (PlayerTurnID == 1)
            {
                turnDetailsTxt.text = "Opponent TURN";
            }
            else
            {
                turnDetailsTxt.text = "YOUR TURN";
            }

            if (PlayerTurnID == 1) // if ai
            {
                // On the AI's turn, the scope animation and the angle calculation start here.
                GunController._instance.startAIScopeAnim();
                Gun._instance.getAngle();
            }

            timeCountDown = 20;
            timerTxt.text = (int)timeCountDown + "";
            stopTimeCountDown = true;
            Debug.LogWarning("------------------ change playerTurn stopTimeCountDown=" + stopTimeCountDown);

        }
        else if (isMultiPlayer)
        {
            if ((PhotonNetwork.isMasterClient == true && PlayerTurnID == 0) || (PhotonNetwork.isMasterClient == false && PlayerTurnID == 1))
            {
                turnDetailsTxt.text = "YOUR TURN";
            }
            else
            {
                turnDetailsTxt.text = "Opponent TURN";
            }

            timeCountDown = 20;
            timerTxt.text = (int)timeCountDown + "";
            stopTimeCountDown = true;
        }

        // The banner waits for pending popups: 2 s after a set popup, 1 s during a shoot-off. A
        // shoot-off call still returns early while isShootOff is set, and HideShootOffHelp calls
        // TurnStripIn again later.
        if (isSetComplete)
        {
            Invoke("TurnStripIn", 2f);
        }
        else if (isShootOff)
        {
            Debug.LogError("isShootOff__" + isShootOff);
            Invoke("TurnStripIn", 1f);
        }
        else
        {
            TurnStripIn();
        }
    }

    //multiplayer types array
    public enum multiPlayerType
    {
        Easy,
        Medium,
        Hard,
        Expert
    }
}
