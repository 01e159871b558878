/*
 * Runs one race session from setup to result. Awake reads the saved character, car and theme from
 * PlayerPrefs and sets up the scene. Start, a coroutine that is also re-run on revive and restart,
 * caches the player car and UI and launches a traffic-light countdown that calls
 * StartFuelCalculation, which begins draining fuel. LateUpdate turns the car's x position into the
 * distance readout, milestone checks and low-fuel warnings. Crashing (StartDead, then Dead) or
 * running dry (FuelDecrease, then DeadFuel) opens the revive menus, whose coin and video handlers
 * put the car back, while LevelComplete advances saved level and theme progress and ShowWinUI
 * awards stars. State is shared through the static instance and PlayerPrefs keys, and analytics
 * events are built and uploaded at each stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// GameManager
/// </summary>

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake. The static UA_* methods and SelectedCharacterID read
    /// everything through it, so they only work after this object has woken.
    /// </summary>
    public static GameManager instance = null;
    public int freeRaceLimit = 2;
    /// <summary>
    /// GameOverInfo indexes this by the saved SelectedCar value, so it needs an entry for every car
    /// index that can be selected; a null entry leaves the result image unchanged.
    /// </summary>
    public Sprite[] carList = new Sprite[4];


    /// <summary>
    /// Upper bound of the loop in PushGPGData that checks the per-level "Car" keys for the
    /// all-levels achievement.
    /// </summary>
    int totalLevelNo = 6;
    /// <summary>
    /// Default theme, car and character labels used only in analytics; GetCurrentTheme,
    /// GetCurrentCar and GetCurrentCharacter overwrite them before each race-end report.
    /// </summary>
    string currTheme = "NEIGHBOURHOOD THEME";
    string currCar = "OggyCarOne";
    string currCharacter = "Oggy";
    /// <summary>
    /// DeathReviveReady sets this to false, so a car brought back from a crash runs without the
    /// trick bonus.
    /// </summary>
    public bool trickBonus = true;

    [Header("Informations")]
    public TextMeshProUGUI DistanceTXT;
    public TextMeshProUGUI CoinTXT;
    public TextMeshProUGUI LastRecord;

    [Header("GameOverInformations")]
    public TextMeshProUGUI currentCollectionTXTPRO;
    public TextMeshProUGUI trickBonusTXTPRO;
    public TextMeshProUGUI totalCollectionTXTPRO;
    public TextMeshProUGUI currentDistanceTXTPRO;
    public TextMeshProUGUI bestDistanceTXTPRO;
    public TextMeshProUGUI themeNameSetTXTPRO;
    public Image currentCar;

    [Header("Sliders")]
    public GameObject blockWall;

    [Header("Fuel")]
    public float TotalFuel = 100f;
    /// <summary>
    /// Seconds between drain steps in FuelDecrease; UpgradeFuelTime replaces it with an entry from
    /// the car's fuel upgrade table.
    /// </summary>
    public float FuelTime = .27f;
    /// <summary>
    /// Fuel removed per drain step. At the defaults a full tank takes 100 / 0.1 = 1000 steps of
    /// 0.27 s, which is 270 seconds of driving.
    /// </summary>
    float FuelVal = .1f;

    public Animator tutorial;
    public Animator fireTVTutorial;


    /// <summary>
    /// Element 0 is the fuel upgrade offer and element 1 the panel shown after buying; DeadFuel
    /// shows 0, UpgradeFuelTime swaps to 1 and both revives hide both.
    /// </summary>
    public GameObject[] fuelUpgradeUI = new GameObject[2];
    public Animator messageAnim;
    public Animator LevelIDAnim;
    [System.NonSerialized]
    public bool undergroundActive;
    /// <summary>
    /// Average frame rate refreshed every half second by FPSUpdate and compared against thresholds
    /// by the two isLowFPS overloads.
    /// </summary>
    public float deviceFPS = 60;

    /// <summary>
    /// Seconds spent driving; LateUpdate only adds to it while the player-controlled car is alive
    /// and the level is not complete, and the analytics events report it.
    /// </summary>
    float sessionTime;
    SocialControl gamePlaySnapshot;


    public Transform player;
    public bool Started;
    public bool PlayerDeadSound;
    /// <summary>
    /// Static flag set true by DeathReviveReady and FastRestart whenever the car is put back at a
    /// start point.
    /// </summary>
    public static bool carReset;

    public bool friendsCarActive;

    [System.NonSerialized]
    public int targetV;

    public UnityEngine.UI.Image fuelNeedle;
    public GameObject lowFuel;
    /// <summary>
    /// True while the low-fuel alarm is on; it stops FuelCheckUp from running again every frame,
    /// and TurnOffLowFuelWarning clears it.
    /// </summary>
    bool fuelFinishing;
    public AudioSource fuelAlarm;

    [System.NonSerialized]
    public int nextLevelNum;

    /// <summary>
    /// Coin balance held in memory. Start and RecallStart load it from the "Coins" key, AddCoin and
    /// the revive and upgrade methods change it, and only SaveCoinsToDisk writes it back.
    /// </summary>
    int Coins;

    /// <summary>
    /// Set by StartDead and cleared by DeathRevive and FastRestart; it ends the FuelDecrease loop
    /// and blocks distance tracking, awards and pausing.
    /// </summary>
    public bool isDead;
    [HideInInspector]
    public bool fuelFinished;


    #region Win_LooseCoin

    [Header("Coins And Awards")]

    public AudioSource coinSound;
    public AudioSource fuelSound;
    public AudioSource motuSound;
    public AudioClip[] motuvoice;
    public AudioClip[] oliviaVoice;
    public AudioClip[] jackVoice;

    public GameObject carUpgradeGRP;

    AudioClip playNext;
    /// <summary>
    /// Counter that SetMotuVoice moves through 0 to the voice array length and back to 0; AddCoin
    /// starts a voice clip only on the 0 step.
    /// </summary>
    int voiceCycleIndex;

    public GameObject coinAwardedBox;
    public TextMeshProUGUI awardedText;
    public Lean.Localization.LeanLocalizedText awardedMsg;
    public Animator awardAnimator;
    public int friendsCarSpawned;
    #endregion

    #region Game_Menu
    [Header("Complete Level")]
    public GameObject youWinMenu;
    public Animator winStarAnim;
    public GameObject winButtonGRP;
    public GameObject winHome;
    public ScreenItem winCanvas;

    public GameObject youLostMenu;
    public GameObject gamePlay;
    public GameObject gameForceAd;
    public GameObject gameOverWin;
    public Lean.Localization.LeanLocalizedTextArgs carResetvalue;
    public Lean.Localization.LeanLocalizedText gameOver;
    public Lean.Localization.LeanLocalizedText reviveMessage;
    public GameObject coinReviveButton;
    public GameObject watchingAddButton;

    /// <summary>
    /// Revive prices indexed by priceID. Each paid or video revive raises priceID by one, so entry
    /// n is the price of the (n+1)th revive in a session until FastRestart sets priceID back to 0.
    /// </summary>
    public int[] carResetPrice;

    int priceID;
    /// <summary>
    /// Counts fuel revives in this session; DeadFuel only offers the fuel upgrade once it is at
    /// least 1, meaning the tank has already been refilled once.
    /// </summary>
    int fuelPriceID;
    public Color buttonOn;
    public Color buttonOff;

    //=======
    public delegate void GameStateHandler();
    /// <summary>
    /// Static events raised on crash (OnGameOut), on race start and revive (OnGamePlaying) and on
    /// restart (OnGameRetry); each raise is skipped when nothing is subscribed.
    /// </summary>
    public static event GameStateHandler OnGameOut;
    public static event GameStateHandler OnGamePlaying;
    public static event GameStateHandler OnGameRetry;
    #endregion

    #region Store_Details
    public Text nextThemeText;
    public GameObject shop;
    #endregion


    [System.NonSerialized]
    public bool gameStarted;
    /// <summary>
    /// coinsCollection counts every coin added through AddCoin, and tricksCollection the part of it
    /// awarded through AwardIfNotOut, so GameOverInfo shows plain pickups as the difference.
    /// </summary>
    public int tricksCollection, coinsCollection;
    int currentPoint;
    int total;
    bool videoError;

    CarController playercontroller;
    UpgradeLoader carUpgradeLoader;
    /// <summary>
    /// The upgrade levels are loaded per selected car; samosaSpend adds up the coins paid for
    /// revives in this session and is reported as CoinsSpent.
    /// </summary>
    int engineUpgradeID, speedUpgradeID, samosaSpend;
    /// <summary>
    /// Distance of the next milestone; CoinDistance raises it by 200 each time the car passes it,
    /// and FastRestart puts it back to 200.
    /// </summary>
    float miles = 200;

    [System.NonSerialized]
    public int nextMilestoneValue = 200;

    float milesTargets = 1000;
    /// <summary>
    /// Target distance. Start and RecallStart replace it with the x position of the ThemeComplete
    /// object, and CoinDistance raises it when a milestone beats it.
    /// </summary>
    float milesBest = 200;
    int reviveNumber;
    public bool levelCompleted;

    int retryCount;
    /// <summary>
    /// Furthest distance reached in this run. LateUpdate only moves it forward, DeathReviveReady
    /// sets it to the revive point, and Dead uses it to choose between the revive menu and game
    /// over.
    /// </summary>
    public float DistanceTemp;
    bool isPaused;

    public int winnerAwardedCoins = 30000;


    /// <summary>
    /// Milestone level at which CoinDistance asks LoadNSDKAD to check for an upgrade offer; each
    /// accepted upgrade pushes it 4 milestones further on.
    /// </summary>
    int upgradePoint = 4;
    /// <summary>
    /// Set by LoadNSDKAD when an upgrade can be offered; while it is true CoinDistance does not
    /// check again, and every upgrade or revive clears it.
    /// </summary>
    bool NSDKLoaded;

    //Engine upgrade add
    //==========
    public void CarEngineUpgrade()
    {
        // Resumes play from the upgrade prompt, moves the next offer 4 milestones on, then raises
        // the engine level by one and applies it to the running car.
        GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Resume();
        upgradePoint += 4;
        NSDKLoaded = false;
        ++engineUpgradeID;
        carUpgradeLoader.LiveCarEngineUpgrade(engineUpgradeID);
    }
    public void CarSpeedUpgrade()
    {
        // Same steps as CarEngineUpgrade, applied to the speed level.
        GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Resume();
        upgradePoint += 4;
        NSDKLoaded = false;
        ++speedUpgradeID;
        carUpgradeLoader.LiveCarSpeedUpgrade(speedUpgradeID);
    }
    public void CarComboUpgrade()
    {
        // Each of the two calls below also resumes and adds 4 to upgradePoint, so a combo moves it
        // 12 in all: from 4 it goes to 8 here, 12 after the engine step and 16 after the speed
        // step.
        GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Resume();
        upgradePoint += 4;
        NSDKLoaded = false;
        CarEngineUpgrade();
        CarSpeedUpgrade();
    }

    void LoadNSDKAD()
    {
        // Reads the stored upgrade levels of the selected car, so a level bought since the race
        // began is taken into account.
        engineUpgradeID = PlayerPrefs.GetInt("Engine" + PlayerPrefs.GetInt("SelectedCar"));
        speedUpgradeID = PlayerPrefs.GetInt("Speed" + PlayerPrefs.GetInt("SelectedCar"));
        // An offer is possible only while at least one of the two tables has a level above the
        // current one; a car maxed in both leaves NSDKLoaded false.
        if (engineUpgradeID < carUpgradeLoader.engineUpgrade.Length - 1 || speedUpgradeID <
        carUpgradeLoader.speedUpgrade.Length - 1)
        {
            if (NAD.instance.IsVideoAvailable())
            {
                NSDKLoaded = true;
            }
        }
    }

    //If video needed
    public void UpgardeTime()
    {
        // Freezes game time while a rewarded video can be shown, so the car stands still during
        // the prompt; otherwise time runs normally.
        if (NAD.instance.IsVideoAvailable())
        {
            Time.timeScale = 0.0f;
        }
        else { Time.timeScale = 1.0f; }
    }
    //=============
    void GetCurrentTheme()
    {
        // Ids 0–2 pick their own label and any other saved value, including ones above 3, falls
        // into the last branch.
        int themeID = PlayerPrefs.GetInt("SelectedTheme");
        if (themeID == 0)
        {
            this.currTheme = "NEIGHBOURHOOD THEME";
        }
        else if (themeID == 1)
        {
            this.currTheme = "CITY THEME";
        }
        else if (themeID == 2)
        {
            this.currTheme = "JUNGLE THEME";
        }
        else
        {
            this.currTheme = "MOUNTAIN THEME";
        }
    }
    //=============
    int selectedCharacterIndex;

    public static int SelectedCharacterID
    {
        get { return instance.selectedCharacterIndex; }
    }

    void GetCurrentCharacter()
    {
        // Indices 0–2 have their own labels and any higher index uses the last one.
        if (selectedCharacterIndex == 0)
        {
            currCharacter = "Oggy";
        }
        else if (selectedCharacterIndex == 1)
        {
            currCharacter = "Olivia";
        }
        else if (selectedCharacterIndex == 2)
        {
            currCharacter = "Jack";
        }
        else
        {
            currCharacter = "Cockroaches";
        }
    }

    //=============
    void GetCurrentCar()
    {
        // Characters 0–2 share one car list stored under "SelectedCar", while higher character
        // indices read the separate "SelectedCocroachCar" key. An id that matches no branch leaves
        // currCar as it was.
        int carID = PlayerPrefs.GetInt("SelectedCar");
        int cockroachesCarID = PlayerPrefs.GetInt("SelectedCocroachCar");
        if (selectedCharacterIndex <= 2)
        {
            if (carID == 0)
            {
                currCar = "OggyCarOne";
            }
            else if (carID == 1)
            {
                currCar = "OggyCarTwo";
            }
            else if (carID == 2)
            {
                currCar = "OggyCarThree";
            }
            else if (carID == 3)
            {
                currCar = "OggyCarFour";
            }
            else if (carID == 4)
            {
                currCar = "OggyCarFive";
            }
            else if (carID == 5)
            {
                currCar = "OggyCarSix";
            }
            else if (carID == 6)
            {
                currCar = "OggyCarSeven";
            }
        }
        else
        {
            if (cockroachesCarID == 0)
            {
                currCar = "CockroachesCarOne";
            }
            else if (cockroachesCarID == 1)
            {
                currCar = "CockroachesCarTwo";
            }
            else if (cockroachesCarID == 2)
            {
                currCar = "CockroachesCarThree";
            }
            else if (cockroachesCarID == 3)
            {
                currCar = "CockroachesCarFour";
            }
        }
    }

    public void UpgradeFuelTime()
    {
        // Works on the upgrade level stored under "Fuel" plus the selected car index.
        int carID = PlayerPrefs.GetInt("SelectedCar");
        int fuelLevel = PlayerPrefs.GetInt("Fuel" + carID);
        // Every level costs 400 coins, the sum DeadFuel offers the upgrade at; the table holds
        // fuel times.
        if (fuelLevel + 1 < carUpgradeLoader.fuelUpgrade.Length && Coins >= 400)
        {
            Coins = Coins - 400;
            SaveCoinsToDisk();
            // The level is read again from PlayerPrefs after the increment, so the entry read next
            // is the one for the new level.
            PlayerPrefs.SetInt("Fuel" + carID, PlayerPrefs.GetInt("Fuel" + carID) + 1);
            // FuelTime becomes the next table entry after the level bump. The bounds check keeps
            // that entry inside the table, so the last entry is the top level.
            FuelTime = carUpgradeLoader.fuelUpgrade[PlayerPrefs.GetInt("Fuel" + carID)];
            // Marks the upgrade tutorial as seen, so DeadFuel no longer offers it, and swaps the
            // offer panel for the bought panel.
            PlayerPrefs.SetInt("FuelUpgradeTutorial", 1);
            fuelUpgradeUI[0].GetComponentInParent<Animator>().enabled = false;
            fuelUpgradeUI[0].SetActive(false);
            fuelUpgradeUI[1].SetActive(true);
        }
    }

    void Awake()
    {
        // The static instance must be set before any other object's Start or event handler calls
        // the static members.
        instance = this;

        selectedCharacterIndex = PlayerPrefs.GetInt("CharacterID");
        // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is set, so
        // this is what lets the 60 fps cap apply.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        // These three read selectedCharacterIndex and PlayerPrefs, so they run after the character
        // index above has been loaded.
        GetCurrentTheme();
        GetCurrentCar();
        GetCurrentCharacter();
        upgradePoint = 4;

        // Per-session counters start at zero: FuelRevive counts refills for analytics and
        // reviveNumber counts revives.
        PlayerPrefs.SetInt("FuelRevive", 0);
        PlayerPrefs.SetInt("reviveNumber", 0);
        PlayerPrefs.SetInt("Firstlaunch_Splash_Screen_Open", 1);
        PlayerPrefs.SetInt("Firstlaunch_User", 1);
        #region Store

        // Replaces the prefab reference with a scene copy under the same parent; from here on
        // `shop` means that copy, which ShowStore and Update open and close.
        shop = Instantiate(shop, this.transform.parent);
        shop.SetActive(false);
        // Session-start analytics is sent half a second later through Invoke.
        Invoke("GameStartTDLog", 0.5f);

        #endregion
        // Any nonzero saved value turns on the alternative voice clips used by AddCoin.
        if (PlayerPrefs.GetInt("HindiAudioOn") == 0)
        {
            ActiveHindiDialouge = false;
        }
        else
        {
            ActiveHindiDialouge = true;
        }
        // Resets the milestone level stored for this session; DeathRevive and CoinDistance read
        // and write it.
        PlayerPrefs.SetInt("CurrentLevel", 0);
        engineUpgradeID = PlayerPrefs.GetInt("Engine" + PlayerPrefs.GetInt("SelectedCar"));
        speedUpgradeID = PlayerPrefs.GetInt("Speed" + PlayerPrefs.GetInt("SelectedCar"));

        // Moves the start point to x 15. LateUpdate subtracts the same 15 for positions below 200,
        // so the car's starting x reads as 0 metres.
        GameObject StartPoint = GameObject.FindGameObjectWithTag("StartPoint");
        //add initial point

        StartPoint.transform.position = new Vector3(15, StartPoint.transform.position.y, StartPoint.transform.position.z);
    }

    void GameStartTDLog()
    {
        TDLog_Game_Session("Start");
        TDLog_uploadEventsTD();
    }

    /// <summary>
    /// Runs once as Unity's Start and again from DeathReviveReady and FastRestart. Each run reloads
    /// coins, re-finds the tagged player and UI objects, reapplies the engine volume and restarts
    /// the traffic-light countdown.
    /// </summary>
    IEnumerator Start()
    {
        // The saved level number counts from 0, so the on-screen label adds 1.
        levelIDtext.SetArg(PlayerPrefs.GetInt("LevelNumber") + 1, 0);
        fuelFinished = false;
        fuelFinishing = false;
        Coins = PlayerPrefs.GetInt("Coins");
        CoinTXT.text = string.Format("{0}", Coins);
        DistanceTXT.text = "0";
        TDLog_Game_Session("Start");
        // The tagged player and UI lookups below wait until the end of the first frame.
        yield return new WaitForEndOfFrame();
        TDLog_uploadEventsTD();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        gamePlaySnapshot = GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<SocialControl>();
        carUpgradeLoader = player.GetComponentInParent<UpgradeLoader>();
        playercontroller = player.GetComponent<CarController>();
        GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("EngineVolume");
        GameObject.FindGameObjectWithTag("Player").GetComponentInParent<AudioSource>().volume = PlayerPrefs.GetFloat("EngineVolume");

        if (GameObject.Find("LevelMusic(Clone)") != null)
        {
            GameObject.Find("LevelMusic(Clone)").GetComponent<AudioSource>().mute = false;
        }

        // The distance target becomes the x position of the ThemeComplete object, which
        // CoinDistance then uses for the metres-left readout.
        milesBest = GameObject.Find("ThemeComplete").transform.position.x;
        LastRecord.text = string.Format("{0} {1}", milesBest, "m");
        // After a revive, showTrafficLight is false, so no countdown runs. Otherwise any earlier
        // countdown is stopped before a new one starts, so only one can call StartFuelCalculation.
        if (showTrafficLight)
        {
            if (trafficLightSetup != null)
            {
                StopCoroutine(trafficLightSetup);
            }
            trafficLightSetup = StartTrafficLight();
            if (showTrafficLight)
            {
                StartCoroutine(trafficLightSetup);
            }
        }


        #region Tutorial_Setup

        // On level 0, before the tutorial has been finished, the tutorial appears after 3 real
        // seconds and game time is frozen until TutorialComplete sets it back to 1. The wait uses
        // real time so it still ends if time is scaled down.
        if (PlayerPrefs.GetInt("SelectedLevel") == 0)
        {
            if (PlayerPrefs.GetInt("FirstTutorialOn") == 0)
            {
                yield return new WaitForSecondsRealtime(3f);
                tutorial.gameObject.SetActive(true);

                tutorial.SetBool("COME", true);
                Time.timeScale = 0f;
            }
            else
            {
                // After the tutorial has been seen, the tutorial object is hidden if it still
                // exists; StopAnim destroys it, which leaves the reference null.
                if (tutorial != null)
                {
                    tutorial.enabled = false;
                    tutorial.gameObject.SetActive(false);
                }
            }
        }
        #endregion

        // Started lets LateUpdate begin tracking distance and fuel.
        Started = true;
        if (OnGamePlaying != null)
        {
            OnGamePlaying();
        }

        Invoke("StartLog", 0.5f);

    }

    void StartLog()
    {
        // The first race ever logs a First_Race event and sets the flag; later races log
        // Race_Start. A theme value outside 0–3 logs nothing, but the events are still uploaded.
        if (PlayerPrefs.GetInt("First_Race") == 0)
        {
            if (PlayerPrefs.GetInt("SelectedTheme") == 0)
            {
                TDLog_FirstRace("Playing_Neighbourhood Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 1)
            {
                TDLog_FirstRace("Playing_City Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 2)
            {
                TDLog_FirstRace("Playing_Jungle Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 3)
            {
                TDLog_FirstRace("Playing_Mountain Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            PlayerPrefs.SetInt("First_Race", 1);
            Debug.Log("FIRST RACE CALLED");
        }
        else
        {
            if (PlayerPrefs.GetInt("SelectedTheme") == 0)
            {
                TDLog_Run("Playing_Neighbourhood Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 1)
            {
                TDLog_Run("Playing_City Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 2)
            {
                TDLog_Run("Playing_Jungle Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 3)
            {
                TDLog_Run("Playing_Mountain Tap_LevelNumber " + PlayerPrefs.GetInt("LevelNumber"));
            }
        }
        TDLog_uploadEventsTD();
    }

    public float playerPosition;
    float accum = 0;
    int frames = 0;
    float timeleft;

    /// <summary>
    /// Runs after every Update so it reads the car's position for this frame. It only works while
    /// the race has started, the car is alive, the car is player-controlled and the level is not
    /// complete.
    /// </summary>
    void LateUpdate()
    {
        if (Started == true && isDead == false)
        {
            if (player != null)
            {
                if (playercontroller.controlType == CarController.ControlType.PLAYER && !levelCompleted)
                {
                    // Below x 200 the 15-unit start offset is removed; from x 200 on the raw
                    // position is used. For example x 199.9 reads 184 and x 200 reads 200.
                    if (player.position.x < 200)
                    {
                        playerPosition = Mathf.Floor(player.position.x - 15);
                    }
                    else
                        playerPosition = Mathf.Floor(player.position.x);

                    sessionTime += Time.deltaTime;

                    // Only a new furthest distance updates the readout and milestones, so driving
                    // backwards never lowers the shown distance.
                    if (playerPosition >= DistanceTemp)
                    {
                        if (playerPosition < 200)
                        {
                            playerPosition = Mathf.Floor(playerPosition + .075f);
                        }
                        currentmiles = playerPosition;
                        DistanceTXT.text = string.Format("{0}", playerPosition);
                        DistanceTemp = playerPosition;
                        CoinDistance(playerPosition);
                    }
                    else if (DistanceTemp - playerPosition >= 60)
                    {
                        if (blockWall.GetComponent<BoxCollider2D>().enabled == false)
                        {
                            blockWall.GetComponent<BoxCollider2D>().enabled = true;
                            blockWall.transform.position = new Vector2(playerPosition - 20, this.transform.position.y);
                        }
                    }
                    else
                    {
                        blockWall.GetComponent<BoxCollider2D>().enabled = false;
                        blockWall.transform.position = new Vector2(0, this.transform.position.y);
                    }
                }
            }

            //=============Check fuel
            if (TotalFuel <= 20)
            {
                if (!fuelFinishing && TotalFuel >= 0.2f)
                {
                    FuelCheckUp();
                }
                if (fuelFinishing && TotalFuel <= 0)
                {
                    FuelReset();
                }
            }
        }
    }

    public float currentmiles;
    public int currentlevel;
    public bool deactivateAIs;
    public float playerMotorPower;
    public float playerMaxSpeed;
    public Lean.Localization.LeanLocalizedTextArgs levelIDtext;
    public GameObject trafficLight;

    /// <summary>
    /// Each frame adds timeScale / deltaTime. After 0.5 s the sum is divided by the frame count: at
    /// 60 frames a second each term is about 60, so deviceFPS is 60. Frames with timeScale 0 add 0
    /// and pull the average down. Since timeleft starts at 0, the first frame sets deviceFPS from a
    /// single sample.
    /// </summary>
    void FPSUpdate()
    {
        timeleft -= Time.deltaTime;
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        if (timeleft <= 0.0)
        {
            deviceFPS = accum / frames;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
    float updateInterval = 0.5F;

    //Video check on Death
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {

            if (isDead && !gameOverWin.activeSelf)
            {
                gameForceAd.SetActive(false);
                youLostMenu.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the revive menu once per crash; videoError blocks later calls until DeathRevive clears
    /// it.
    /// </summary>
    public void ShowRevive()
    {
        if (!videoError && gameStarted && isDead)
        {
            gameForceAd.SetActive(false);
            gameOverWin.SetActive(false);
            youLostMenu.SetActive(true);
            videoError = true;
        }
    }

    /// <summary>
    /// Hides all three end-of-run panels, but only while the car is crashed or out of fuel.
    /// </summary>
    public void GotRevived()
    {
        if (isDead || fuelFinished)
        {
            gameForceAd.SetActive(false);
            gameOverWin.SetActive(false);
            youLostMenu.SetActive(false);
        }
    }

    /// <summary>
    /// Saves the run's distance, x minus 15 floored, under the current theme's best-score key when
    /// it beats the stored value. A theme outside 0–3, a completed level or a missing player saves
    /// nothing.
    /// </summary>
    public void LevelBaseBestScore()
    {
        if (!levelCompleted && player)
        {
            float currentValue = Mathf.Floor(player.position.x - 15);
            if (PlayerPrefs.GetInt("SelectedTheme") == 0)
            {
                if (currentValue > PlayerPrefs.GetFloat("VillageTheme_BestScore"))
                {
                    PlayerPrefs.SetFloat("VillageTheme_BestScore", currentValue);
                }
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 1)
            {
                if (currentValue > PlayerPrefs.GetFloat("TownTheme_BestScore"))
                {
                    PlayerPrefs.SetFloat("TownTheme_BestScore", currentValue);
                }
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 2)
            {
                if (currentValue > PlayerPrefs.GetFloat("JungleTheme_BestScore"))
                {
                    PlayerPrefs.SetFloat("JungleTheme_BestScore", currentValue);
                }
            }
            else if (PlayerPrefs.GetInt("SelectedTheme") == 3)
            {
                if (currentValue > PlayerPrefs.GetFloat("HillsTheme_BestScore"))
                {
                    PlayerPrefs.SetFloat("HillsTheme_BestScore", currentValue);
                }
            }
        }
    }

    /// <summary>
    /// Writes a fixed best score for the given theme index; indices outside 0–3 change nothing.
    /// </summary>
    public void LevelCompleteScore(int levelID)
    {
        if (levelID == 0)
        {
            PlayerPrefs.SetFloat("VillageTheme_BestScore", 2000f);
        }
        else if (levelID == 1)
        {
            PlayerPrefs.SetFloat("TownTheme_BestScore", 1200f);
        }
        else if (levelID == 2)
        {
            PlayerPrefs.SetFloat("JungleTheme_BestScore", 6000f);
        }
        else if (levelID == 3)
        {
            PlayerPrefs.SetFloat("HillsTheme_BestScore", 10000f);
        }
    }

    public void Paused()
    {
        isPaused = true;
    }

    public void ShowStore()
    {
        shop.SetActive(true);
        shop.GetComponent<InAppPriceSet>().ShowPrice();
    }

    /// <summary>
    /// Enables and colours the coin revive button only when the balance covers the price of the
    /// next revive, carResetPrice[priceID].
    /// </summary>
    public void CheckCoinsforRevive()
    {
        if (Coins >= carResetPrice[priceID])
        {
            coinReviveButton.GetComponent<Button>().interactable = true;
            coinReviveButton.GetComponent<Image>().color = buttonOn;
        }
        else
        {
            coinReviveButton.GetComponent<Button>().interactable = false;
            coinReviveButton.GetComponent<Image>().color = buttonOff;
        }
    }


    /// <summary>
    /// Handles the back key. During play it closes the shop or toggles pause; after a crash it
    /// steps from the forced ad to the revive menu and from the revive menu to game over; in every
    /// other case it goes to the home menu.
    /// </summary>
    void Update()
    {
        FPSUpdate();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isDead && !fuelFinished && !levelCompleted)
            {
                // An open shop takes priority, so one press closes it without also toggling pause.
                if (shop.activeSelf)
                {
                    shop.SetActive(false);
                }
                else if (!isPaused)
                {
                    isPaused = true;
                    GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Paused();
                }
                else
                {
                    // A second press while paused resumes through the UI controller and clears the
                    // local flag, keeping the two in step.
                    GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Resume();
                    isPaused = false;
                }
            }
            else if (gameForceAd.activeSelf && !levelCompleted)
            {
                gameForceAd.SetActive(false);
                youLostMenu.SetActive(true);
            }
            else if (isDead && youLostMenu.activeSelf && !levelCompleted)
            {
                youLostMenu.SetActive(false);
                gameOverWin.SetActive(true);
            }
            else if (levelCompleted)
            {
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LoadingScenes>().HomeMenu();
                GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Resume();
            }
            else
            {
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LoadingScenes>().HomeMenu();
                GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Resume();
            }
        }
    }


    /// <summary>
    /// When the app is sent to the background, coins and the last date are saved first. Play is
    /// paused only in a live race; leaving because of an interstitial ad only clears that flag, so
    /// the next real background pause counts again.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveCoinsToDisk();
            DateTimeManager.SetLastDate();

            if (!isDead && !fuelFinished && !NAD.instance.isBackFromInterstitial && gameStarted && !LevelCompleteScript.instance.CompleteLevel)
            {
                isPaused = true;
                GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<UIController>().Paused();
                TDLog_uploadEventsTD();
            }
            else
            {
                isPaused = false;
                NAD.instance.isBackFromInterstitial = false;
            }
        }
    }

    /// <summary>
    /// True when the measured average is below 30; the overload below takes its own threshold.
    /// </summary>
    public bool isLowFPS()
    {
        bool result = false;

        if (deviceFPS < 30)
        {
            result = true;
        }
        return result;
    }

    public bool isLowFPS(int fpsThreshold)//For any FPScheck
    {
        bool result = false;

        if (deviceFPS < fpsThreshold)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Begins the race; the gameStarted guard makes repeat calls do nothing. fuelReviveDone is set
    /// even when the guard returns early.
    /// </summary>
    public void StartFuelCalculation()
    {
        fuelReviveDone = true;
        if (!gameStarted)
        {
            gameStarted = true;
            // Sends a gas or brake input that is already held down again, so a pedal pressed
            // during the countdown takes effect.
            if (CarInput.instance.accelerateOn)
            {
                CarInput.instance.Gas();
            }
            else if (CarInput.instance.brakeOn)
            {
                CarInput.instance.Brake();
            }
            // In recording mode the fuel drain does not start and the time scale is left as it is.
            if (!SN_Persistent.isRecordingMode)
            {
                Time.timeScale = 1.0f;
                if (fuelDec != null)
                {
                    StopCoroutine(fuelDec);
                }
                fuelDec = FuelDecrease();
                StartCoroutine(fuelDec);
            }
            // Shows the start banners for ten seconds; this runs in both modes.
            StartCoroutine(DriveStart());
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Coroutine handles kept so each one can be stopped on its own: fuelEmpty is DeadFuel, fuelDec
    /// is FuelDecrease, deadCar is Dead and trafficLightSetup is StartTrafficLight.
    /// </summary>
    System.Collections.IEnumerator fuelEmpty;
    System.Collections.IEnumerator fuelDec;
    System.Collections.IEnumerator deadCar;
    System.Collections.IEnumerator trafficLightSetup;

    /// <summary>
    /// Drains FuelVal every FuelTime seconds until the car crashes. For example TotalFuel 50 turns
    /// the needle to 180 - 90 = 90 degrees; below 0 the needle is left where it was.
    /// </summary>
    IEnumerator FuelDecrease()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(FuelTime);
            TotalFuel -= FuelVal;
            if (TotalFuel >= 0)
            {
                Quaternion tmpFuelangle = fuelNeedle.transform.rotation;
                tmpFuelangle = Quaternion.Euler(tmpFuelangle.x, tmpFuelangle.y, 180f - (180 * TotalFuel) / 100f);
                fuelNeedle.transform.rotation = tmpFuelangle;
            }

            // The fuelFinished check makes the empty-tank steps run only once, even though the
            // loop keeps draining after that.
            if (TotalFuel <= 0 && !fuelFinished)
            {
                fuelFinished = true;

                fuelReviveDone = false;
                fuelAlarm.loop = false;
                fuelAlarm.Stop();
                lowFuel.SetActive(false);
                lowFuel.GetComponent<Animator>().enabled = false;
                StartFuelFinish();
                // The held inputs are released, so the car coasts to a stop while DeadFuel opens
                // the refill menu.
                CarInput.instance.ReleaseAccelerate();
                CarInput.instance.ReleaseGasBrake();
                // Each fuel-out, like each crash in Dead, costs one star in ShowWinUI.
                negativeStar++;
            }
        }
    }

    #region Revive_Methods

    /// <summary>
    /// NSDK Revive
    /// </summary>
    void FuelRevive()
    {
        fuelFinished = false;
        if (fuelEmpty != null)
        {
            StopCoroutine(fuelEmpty);
        }
        TotalFuel = 100f;
        FuelReset();
        youLostMenu.SetActive(false);
        gamePlay.SetActive(true);
        Time.timeScale = 1f;
        FuelReviveCarReset();
        fuelUpgradeUI[0].SetActive(false);
        fuelUpgradeUI[1].SetActive(false);
    }

    void FuelReviveCarReset()
    {
        // GetComponentInParent checks the player object itself first, so this is the player car's
        // own transform; it is lifted 7 units and set upright.
        Transform playerFuel = player.GetComponentInParent<Transform>();
        playerFuel.position = new Vector3(playerFuel.position.x,
        playerFuel.position.y + 7f, playerFuel.position.z);
        playerFuel.rotation = Quaternion.identity;
        // Characters 0–2 have a rider object that is removed and spawned again.
        if (selectedCharacterIndex <= 2)
        {
            playerFuel.GetComponent<CharacterSpawner>().RemoveCharacter();
            playerFuel.GetComponent<CharacterSpawner>().ResetCharacter();
        }
    }

    /// <summary>
    /// Clears the crash state and sets gameStarted to false, so the StartFuelCalculation call below
    /// passes its guard and starts a new fuel drain. The road is then rebuilt from the milestone
    /// level saved as CurrentLevel.
    /// </summary>
    public void DeathRevive()
    {
        isDead = false;
        StopCoroutine(deadCar);
        gameStarted = false;
        videoError = false;
        gamePlay.SetActive(true);
        youLostMenu.SetActive(false);
        StartFuelCalculation();
        int levelNumber = PlayerPrefs.GetInt("CurrentLevel");
        Transform playerDead = player.GetComponentInParent<Transform>();
        GameObject.FindGameObjectWithTag("RoadSpawner").GetComponent<ZippySequencial>().GenRoad(levelNumber);
    }

    [System.NonSerialized]
    public float YPosition = 20;

    public bool fuelReviveDone = true;
    bool showTrafficLight = true;
    GameObject car;
    bool c500;

    /// <summary>
    /// Rebuilds the car at a checkpoint after a crash revive. The crashed car clone is found by its
    /// name and destroyed, and a new one is placed at a multiple of 200 metres.
    /// </summary>
    public void DeathReviveReady()
    {
        GotRevived();

        if (selectedCharacterIndex <= 2)
        {
            // The car clone names follow the saved car index; the cockroach cars come after the
            // first seven, so cockroach car 0 is Car7.
            car = GameObject.Find("/Players/Car" + PlayerPrefs.GetInt("SelectedCar") + "(Clone)");
        }
        else
        {
            int carNumber = PlayerPrefs.GetInt("SelectedCocroachCar") + 7;
            car = GameObject.Find("/Players/Car" + carNumber + "(Clone)");
        }


        Destroy(car);

        //Get the start point player
        GameObject StartPoint = GameObject.FindGameObjectWithTag("StartPoint");
        // The checkpoint index sets the restart x: for example 3 gives x 600 and makes the best
        // distance 600, while 0 uses the normal x 15 start.
        int levelNumber = PlayerPrefs.GetInt("NextRoadCar", 0);

        DistanceTemp = levelNumber * 200;
        if (levelNumber == 0)
        {
            int playtoFresh = GameObject.FindGameObjectWithTag("RoadSpawner").GetComponent<ZippySequencial>().triggerID;
            if (!undergroundActive)
            {
                StartPoint.transform.position = new Vector3(15, YPosition, StartPoint.transform.position.z);
            }
            else
            {
                StartPoint.transform.position = new Vector3(15, -10, StartPoint.transform.position.z);
            }
        }
        else
        {
            if (!undergroundActive)
            {
                StartPoint.transform.position = new Vector3(levelNumber * 200, YPosition, StartPoint.transform.position.z);
            }
            else
            {
                StartPoint.transform.position = new Vector3(levelNumber * 200, -10, StartPoint.transform.position.z);
            }
        }
        deactivateAIs = false;


        // Has the start point respawn the car at the position set above.
        StartPoint.GetComponent<StartPoint>().ResetCar();
        Time.timeScale = 1.0f;

        StopCoroutine(Start());
        // Runs Start again, which re-finds the new car and UI and, since revives set
        // showTrafficLight to false, skips the countdown.
        StartCoroutine(Start());
        player = StartPoint.transform;

        DistanceTXT.text = DistanceTemp.ToString();
        TotalFuel = 100;
        Quaternion tmpFuelangle = fuelNeedle.transform.rotation;
        // A zero rotation points the needle at a full tank, to match TotalFuel 100.
        tmpFuelangle.eulerAngles = new Vector3(0f, 0f, 0f);
        fuelNeedle.transform.rotation = tmpFuelangle;
        carReset = true;
        trickBonus = false;

        // The camera is reset to follow the respawned car, and the low-fuel alarm and overlay are
        // switched off.
        Camera.main.GetComponent<SmoothFollow2D>().ResetCam();
        fuelFinishing = false;
        fuelAlarm.loop = false;
        fuelAlarm.Stop();
        lowFuel.SetActive(false);
        lowFuel.GetComponent<Animator>().enabled = false;

        ResetSound();
    }

    #endregion

    #region Replay

    //=================
    public void FastRestart()
    {
        if (OnGameRetry != null)
        {
            OnGameRetry();
        }
        SaveCoinsToDisk();

        // Marks every first-time analytics flag as done, so a restarted race reports as a normal
        // race.
        PlayerPrefs.SetInt("First_Homescreen", 1);
        PlayerPrefs.SetInt("First_Run", 1);
        PlayerPrefs.SetInt("First_run_end_and_revive", 1);
        PlayerPrefs.SetInt("First_Race_End", 1);
        PlayerPrefs.SetInt("First_Race", 1);
        YPosition = 20;
        undergroundActive = false;
        gameStarted = false;
        miles = 200;
        milesTargets = 1000;
        milesBest = 200;
        upgradePoint = 4;
        friendsCarSpawned = 0;
        fuelReviveDone = true;
        trafficLight.SetActive(false);
        showTrafficLight = true;
        NSDKLoaded = false;
        priceID = 0;
        fuelPriceID = 0;

        // Stops every coroutine on this object, including the fuel drain, a pending crash sequence
        // and any award timers.
        StopAllCoroutines();
        StopCoroutine(trafficLightSetup);

        fuelUpgradeUI[0].SetActive(false);
        fuelUpgradeUI[1].SetActive(false);
        isDead = false;
        videoError = false;
        GameObject.Find("LevelMusic(Clone)").GetComponent<AudioSource>().mute = false;

        Quaternion tmpFuelangle = fuelNeedle.transform.rotation;
        tmpFuelangle.eulerAngles = new Vector3(0f, 0f, 0f);
        fuelNeedle.transform.rotation = tmpFuelangle;

        gamePlay.SetActive(true);
        gameOverWin.SetActive(false);
        youLostMenu.SetActive(false);
        ResetSound();
        GameObject StartPoint = GameObject.FindGameObjectWithTag("StartPoint");
        // The AI racer name list is rebuilt before SpawnAllCars runs.
        StartPoint.GetComponent<StartPoint>().playersName.Clear();
        StartPoint.GetComponent<StartPoint>().playersName.AddRange(new string[] { "Black Beard", "White Beard", "Storm", "Acee", "Flame", "Lucy", "The Bee",
                "Master D", "Opsozon", "MDL" });
        PlayerPrefs.SetInt("CurrentLevel", 0);
        PlayerPrefs.SetInt("NextRoad", 0);
        PlayerPrefs.SetInt("NextRoadCar", 0);
        // Resets the road spawner; the saved road counters above are zeroed first.
        GameObject.FindGameObjectWithTag("RoadSpawner").GetComponent<ZippySequencial>().GenRoad(-1);


        // Selected level 8 starts at y -10, every other level at y 20.
        if (PlayerPrefs.GetInt("SelectedLevel") != 8)
        {
            StartPoint.transform.position = new Vector3(15, 20, StartPoint.transform.position.z);
        }
        else
        {
            StartPoint.transform.position = new Vector3(15, -10, StartPoint.transform.position.z);
        }


        StartPoint.GetComponent<StartPoint>().SpawnAllCars();
        Camera.main.GetComponent<SmoothFollow2D>().ResetCam();
        Time.timeScale = 1.0f;
        // Runs Start again; showTrafficLight was set true above, so the countdown and a new
        // StartFuelCalculation follow.
        StartCoroutine(Start());
        player = StartPoint.transform;
        DistanceTemp = 0;
        DistanceTXT.text = DistanceTemp.ToString();

        TotalFuel = 100;
        carReset = true;
        FuelReset();
        fuelFinishing = false;
        fuelAlarm.loop = false;
        fuelAlarm.Stop();
        lowFuel.SetActive(false);
        lowFuel.GetComponent<Animator>().enabled = false;
        // Resets the award banner flag after a second, since StopAllCoroutines may have cut off a
        // running Awardfalse.
        StartCoroutine(Awardfalse());
        StartLog();
        TDLog_uploadEventsTD();
    }
    #endregion

    /// <summary>
    /// Records that the video button was pressed, for the race-end analytics.
    /// </summary>
    public void ClickedOnVideo()
    {
        videoButtonClicked = "True";
    }
    /// <summary>
    /// Revive granted after a rewarded video. Running out of fuel is checked before a crash. A fuel
    /// revive advances both price indices, but a crash revive leaves priceID where it is.
    /// </summary>
    public void ReviveWatchingAds()
    {
        if (OnGamePlaying != null)
        {
            OnGamePlaying();
        }
        gameForceAd.SetActive(false);
        gameOverWin.SetActive(false);
        youLostMenu.SetActive(false);
        // No countdown on the next Start run, so the race resumes at once.
        showTrafficLight = false;
        GameStartTDLog();
        UA_PlayerRevive("OnAd");
       
        NSDKLoaded = false;

        if (fuelFinished)
        {
            FuelRevive();
            ++priceID;
            ++fuelPriceID;
        }
        else if (isDead)
        {
            DeathRevive();
        }
        reviveBy = "Video";
        // The revive count is kept in PlayerPrefs for this session and the lifetime
        // TotalReviveCount, which PushGPGData checks for its 50-revive achievement.
        reviveNumber = PlayerPrefs.GetInt("reviveNumber");
        ++reviveNumber;
        PlayerPrefs.SetInt("reviveNumber", reviveNumber);
        int totalReviveCount = PlayerPrefs.GetInt("TotalReviveCount", 0);
        totalReviveCount = totalReviveCount + 1;
        PlayerPrefs.SetInt("TotalReviveCount", totalReviveCount);
        // SoundLess lowered the volume to 0.25 at the end of the run; it is restored only when the
        // saved main volume is exactly 1.
        if (PlayerPrefs.GetFloat("MainVol") == 1)
        { AudioListener.volume = 1; }
        TDLog_uploadEventsTD();
    }

    /// <summary>
    /// Paid revive. It charges carResetPrice[priceID], for example a balance of 500 and a price of
    /// 300 leaves 200, adds 300 to the session and lifetime spend and moves priceID to 1. If the
    /// balance is short, nothing is revived, but the counters and events below still update.
    /// </summary>
    public void ReviveOnCoin()
    {
        if (OnGamePlaying != null)
        {
            OnGamePlaying();
        }
        GameStartTDLog();
        UA_PlayerRevive("OnCoin");
        showTrafficLight = false;
        reviveNumber = PlayerPrefs.GetInt("reviveNumber");
        ++reviveNumber;
        PlayerPrefs.SetInt("reviveNumber", reviveNumber);

        if (isDead)
        {
            // A crash is checked first; only a fuel revive raises fuelPriceID.
            if (Coins >= carResetPrice[priceID])
            {
                Coins = Coins - carResetPrice[priceID];
                SaveCoinsToDisk();
                samosaSpend = samosaSpend + carResetPrice[priceID];
                int totalCoinSpent = PlayerPrefs.GetInt("TotalCoinSpent", 0);
                totalCoinSpent = totalCoinSpent + carResetPrice[priceID];
                PlayerPrefs.SetInt("TotalCoinSpent", totalCoinSpent);
                ++priceID;
                DeathRevive();
            }
        }
        else if (fuelFinished)
        {
            if (Coins >= carResetPrice[priceID])
            {
                Coins = Coins - carResetPrice[priceID];
                SaveCoinsToDisk();
                samosaSpend = samosaSpend + carResetPrice[priceID];
                int totalCoinSpent = PlayerPrefs.GetInt("TotalCoinSpent", 0);
                totalCoinSpent = totalCoinSpent + carResetPrice[priceID];
                PlayerPrefs.SetInt("TotalCoinSpent", totalCoinSpent);
                ++priceID;
                ++fuelPriceID;
                FuelRevive();
            }
        }

        // The coin label is refreshed in either case, since the balance may have changed.
        CoinTXT.text = string.Format("{0}", Coins);
        reviveBy = "Coin";
        if (PlayerPrefs.GetFloat("MainVol") == 1)
        { AudioListener.volume = 1; }
        int totalReviveCount = PlayerPrefs.GetInt("TotalReviveCount", 0);
        totalReviveCount = totalReviveCount + 1;
        PlayerPrefs.SetInt("TotalReviveCount", totalReviveCount);
        TDLog_uploadEventsTD();
    }

    /// <summary>
    /// Refreshes the car, theme and character labels before the two race-end events. Both are sent
    /// in this order because the second one clears the first-race flag.
    /// </summary>
    public void GoRaceEnd()
    {
        GetCurrentCar();
        GetCurrentTheme();
        GetCurrentCharacter();

        attemptType = "Pressed Retry Button";
        TDLog_Run_End_Revive("RaceEnd");
        TDLog_Run_End_Revive_Extend("RaceEnd");

    }

    /// <summary>
    /// Same reporting as GoRaceEnd, followed by an upload and by setting every first-time flag as
    /// done.
    /// </summary>
    public void GoHome()
    {
        attemptType = "Pressed Home Button";
        GetCurrentCar();
        GetCurrentTheme();
        GetCurrentCharacter();
        TDLog_Run_End_Revive("RaceEnd");
        TDLog_Run_End_Revive_Extend("RaceEnd");
        TDLog_uploadEventsTD();


        PlayerPrefs.SetInt("First_Homescreen", 1);
        PlayerPrefs.SetInt("First_Run", 1);
        PlayerPrefs.SetInt("First_run_end_and_revive", 1);
        PlayerPrefs.SetInt("First_Race_End", 1);
        PlayerPrefs.SetInt("First_Race", 1);

    }
    /// <summary>
    /// A retry clears the star penalties and counts one more retry and race for the analytics.
    /// </summary>
    public void GoRetry()
    {
        negativeStar = 0;
        retryCount++;
        SN_Persistent.raceCount = SN_Persistent.raceCount + 1;
        raceStartPage = "Retry";
        TDLog_Retry("RetryLevel");
        TDLog_Game_Session("Start");
        TDLog_uploadEventsTD();
    }
    public void GoResume()
    {
        raceStartPage = "Resume";
    }
    public void GoPaused()
    {
        TDLog_Game_Pause("Game_Pause");
    }
    public void GoBack()
    {
        GetCurrentCar();
        GetCurrentTheme();
        GetCurrentCharacter();
        raceStartPage = "Back";
        TDLog_Run_End_Revive("RaceEnd");
        TDLog_Run_End_Revive_Extend("RaceEnd");
        TDLog_uploadEventsTD();
    }

    /// <summary>
    /// Reloads coins and re-finds the player, UI and distance target without the analytics,
    /// countdown and tutorial steps of Start.
    /// </summary>
    void RecallStart()
    {
        Coins = PlayerPrefs.GetInt("Coins");
        CoinTXT.text = string.Format("{0}", Coins);
        player = GameObject.FindGameObjectWithTag("Player").transform;
        gamePlaySnapshot = GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<SocialControl>();
        Started = true;

        milesBest = GameObject.Find("ThemeComplete").transform.position.x;
        LastRecord.text = string.Format("{0} {1}", milesBest, "m");
    }



    /// <summary>
    /// Steps voiceCycleIndex from 0 up to the voice array length and then back to 0. With 3 clips
    /// it goes 0, 1, 2, 3, 0, so AddCoin plays a voice at most once in every four steps. Character
    /// indices above 2 leave it unchanged.
    /// </summary>
    public void SetMotuVoice()
    {
        if(selectedCharacterIndex == 0)
        {
            // voiceCycleIndex counts up to the voice array length and then back to 0. AddCoin only
            // plays a voice when voiceCycleIndex is 0, so voices play once per cycle.
            if (voiceCycleIndex < motuvoice.Length)
            {
                ++voiceCycleIndex;
            }
            else
            {
                voiceCycleIndex = 0;
            }
        }
        else if (selectedCharacterIndex == 1)
        {
            if (voiceCycleIndex < oliviaVoice.Length)
            {
                ++voiceCycleIndex;
            }
            else
            {
                voiceCycleIndex = 0;
            }
        }

        else if (selectedCharacterIndex == 2)
        {
            if (voiceCycleIndex < jackVoice.Length)
            {
                ++voiceCycleIndex;
            }
            else
            {
                voiceCycleIndex = 0;
            }
        }
    }


    /// <summary>
    /// Shrinks the coin label's vertical scale by 0.7 after a 0.03-second wait.
    /// </summary>
    IEnumerator TakeCoins()
    {
        yield return new WaitForSeconds(.03f);
        CoinTXT.transform.localScale = new Vector3(CoinTXT.transform.localScale.x, CoinTXT.transform.localScale.y - 0.7f, CoinTXT.transform.localScale.z);
    }

    /// <summary>
    /// Adds coins to the run total and the balance and plays feedback. The balance only reaches
    /// disk through SaveCoinsToDisk.
    /// </summary>
    public void AddCoin(int value)
    {
        coinsCollection = coinsCollection + value;
        if (selectedCharacterIndex == 0)
        {

            // Without the alternative voice clips, the character's first clip is used; with them,
            // character 0 uses clip 1.
            if (!ActiveHindiDialouge)
            {
                if (motuvoice.Length > 0)
                {
                    motuSound.clip = motuvoice[0];
                }
            }
            else
            {
                motuSound.clip = motuvoice[1];
            }
            if (motuSound && !motuSound.isPlaying && voiceCycleIndex == 0)
            {
                motuSound.Play();
            }
        }
       
         else if (selectedCharacterIndex == 1)
         {
             if (!ActiveHindiDialouge)
             {
                 if (oliviaVoice.Length > 0)
                 {
                     motuSound.clip = oliviaVoice[0];
                 }
             }
             else
             {
                 // The int overload of Random.Range excludes its upper bound, so this picks a clip
                 // from index 1 up to the last one.
                 motuSound.clip = oliviaVoice[UnityEngine.Random.Range(1, oliviaVoice.Length)];
             }
             if (motuSound && !motuSound.isPlaying && voiceCycleIndex == 0)
             {
                 motuSound.Play();
             }
         }
         else if(selectedCharacterIndex == 2)
         {
             if (!ActiveHindiDialouge)
             {
                 if(jackVoice.Length > 0)
                 {
                     motuSound.clip = jackVoice[0];
                 }
                 
             }
             else
             {
                 motuSound.clip = jackVoice[UnityEngine.Random.Range(1,jackVoice.Length)];
             }
             if (motuSound && !motuSound.isPlaying && voiceCycleIndex == 0)
             {
                 motuSound.Play();
             }
         }

        if (coinSound)
        {
            coinSound.Play();
        }
          Coins = Coins + value;
        CoinTXT.text = string.Format("{0}", Coins);
    }

    /// <summary>
    /// Changes only the in-memory balance; the coin label is not refreshed here.
    /// </summary>
    public void AddToTotalCoins(int _amount)
    {
        Coins = Coins + _amount;
    }

    public void SaveCoinsToDisk()
    {
        PlayerPrefs.SetInt("Coins", Coins);
    }

    #region FUEL
    /// <summary>
    /// Sets the tank to the given level rather than adding to it; a pickup of 100 fills it whatever
    /// was left.
    /// </summary>
    public void AddFuel(int value)
    {
        if (fuelSound)
        {
            fuelSound.Play();
        }
        TotalFuel = value;
    }
    #endregion

    /// <summary>
    /// Called by LateUpdate with each new furthest distance. Passing the milestone stores its level
    /// and sets the next one 200 further; for example value 200 with miles 200 saves CurrentLevel 1
    /// and moves miles to 400.
    /// </summary>
    private void CoinDistance(float value)
    {
        if (!isDead)
        {
            if (value >= miles)
            {

                float checkRecord = miles;
                currentlevel = Mathf.FloorToInt(miles / 200);
                PlayerPrefs.SetInt("CurrentLevel", currentlevel);
                miles = miles + 200;
                milesTargets = milesTargets + 200;

                // Past the upgrade point, an upgrade offer is checked once, until an upgrade or
                // revive clears NSDKLoaded.
                if (currentlevel >= upgradePoint && !NSDKLoaded)
                {
                    LoadNSDKAD();
                }

                // On the first play of a level the record is stored only when the milestone equals
                // the target exactly; afterwards any milestone beyond the stored best replaces it.
                if (PlayerPrefs.GetInt("FirstTimePlayed" + PlayerPrefs.GetInt("SelectedLevel").ToString()) == 0)
                {
                    if (checkRecord == milesBest)
                    {
                        PlayerPrefs.SetInt("milesBest" + PlayerPrefs.GetInt("SelectedLevel").ToString(), Convert.ToInt32(checkRecord));
                        milesBest = checkRecord;
                        PlayerPrefs.SetInt("FirstTimePlayed" + PlayerPrefs.GetInt("SelectedLevel").ToString(), 1);
                    }
                }
                else
                {
                    if (checkRecord > milesBest)
                    {
                        PlayerPrefs.SetInt("milesBest" + PlayerPrefs.GetInt("SelectedLevel").ToString(), Convert.ToInt32(checkRecord));
                        milesBest = checkRecord;
                    }
                }

                // Increments after the save, so the in-memory level stays one ahead of the saved
                // CurrentLevel.
                currentlevel++;
            }
            else
            {
                // Between milestones the readout shows metres to the next milestone, or to the
                // target when that lies ahead: value 150 with miles 200 and target 2000 shows
                // 1850.
                float distanceLeft = miles - value;
                if (milesBest > value)
                {
                    distanceLeft = milesBest - value;
                }
                targetV = Convert.ToInt32(distanceLeft);
                LastRecord.text = string.Format("{0} {1}", targetV, "m");
            }
        }
    }

    //=========

    public void AwardDebug(string txt)
    {
    }

    /// <summary>
    /// Schedules a trick award through AwardIfNotOutCall.
    /// </summary>
    public void AwardIfNotOut(int coins, string txt, float delay)
    {
        StartCoroutine(AwardIfNotOutCall(coins, txt, delay));
    }

    IEnumerator AwardIfNotOutCall(int coins, string txt, float delay)
    {
        // The award waits 0.5 s plus the given delay in game time and is dropped if the car has
        // crashed or run dry in the meantime.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(delay);

        if (!isDead && !fuelFinished)
        {
            // Trick awards are counted separately so GameOverInfo can split the totals.
            tricksCollection = tricksCollection + coins;
            AwardAdd(coins, txt);
        }
    }

    /// <summary>
    /// Zero or negative awards are ignored. Others add coins and show the award banner with the
    /// given localized phrase, and Awardfalse clears the banner flag a second later.
    /// </summary>
    public void AwardAdd(int coins, string txt)
    {
        if (coins > 0)
        {
            AddCoin(coins);

            awardAnimator.SetBool("Award", true);
            awardedText.text = "+" + coins.ToString();
            awardedMsg.PhraseName = txt;
            StartCoroutine(Awardfalse());
        }
    }
    IEnumerator Awardfalse()
    {
        yield return new WaitForSeconds(1f);
        awardAnimator.SetBool("Award", false);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Marks the crash at once, which stops distance tracking and awards, and starts the one-second
    /// Dead sequence, whose handle StopDeathCoroutine and DeathRevive use to cancel it.
    /// </summary>
    public void StartDead()
    {
        isDead = true;
        deadCar = Dead();
        StartCoroutine(deadCar);
        if (OnGameOut != null)
        {
            OnGameOut();
        }
    }

    int negativeStar;
    /// <summary>
    /// After a one-second grace, a crash that has not been undone ends the run. Fuel drain stops,
    /// coins are saved, the session end is logged and a revive menu or the game-over panel opens.
    /// </summary>
    IEnumerator Dead()
    {
        yield return new WaitForSeconds(1f);
        if (isDead)
        {
            negativeStar++;
            // Lerp from 0.9 towards 0 by deltaTime * 30; at 60 fps that is about 0.5, giving a
            // time scale near 0.45 that slows the scene behind the menu.
            Time.timeScale = Mathf.Lerp(0.9f, 0.0f, Time.deltaTime * 30f);
            CarInput.instance.ReleaseAccelerate();
            CarInput.instance.ReleaseGasBrake();
            deathReason = "Flipping";
            if (fuelDec != null)
            {
                StopCoroutine(fuelDec);
            }
            if (fuelEmpty != null)
            {
                StopCoroutine(fuelEmpty);
            }
            gamePlay.SetActive(false);
            SaveCoinsToDisk();
            TDLog_Game_Session("End");
            TDLog_uploadEventsTD();
            UA_PlayerOut();


            // Runs of 500 metres or more get the revive menu with the current price; shorter runs
            // go straight to the game-over panel.
            if (DistanceTemp >= 500)
            {
                gameForceAd.SetActive(false);
                gameOverWin.SetActive(false);
                youLostMenu.SetActive(true);

                carResetvalue.SetArg(carResetPrice[priceID], 0);

                CheckCoinsforRevive();
                // The video button starts disabled and is enabled below only when a rewarded video
                // is available; videoShown records which state was shown for the analytics.
                videoShown = "WatchVideoOff";
                watchingAddButton.GetComponent<Button>().interactable = false;
                watchingAddButton.GetComponent<Image>().color = buttonOff;
                reviveMessage.PhraseName = "Revive";

                // The revive title follows the character index; every index above 2 shares one
                // phrase.
                if (selectedCharacterIndex == 0)
                {
                    gameOver.PhraseName = "SaveOggy";
                }
                else if (selectedCharacterIndex == 1)
                {
                    gameOver.PhraseName = "SaveOlivia";
                }
                else if(selectedCharacterIndex == 2)
                {
                    gameOver.PhraseName = "SaveJack";
                }
                else if (selectedCharacterIndex > 2)
                {
                    gameOver.PhraseName = "SaveCockroaches";
                }
                

                if (NAD.instance.IsVideoAvailable())
                {
                    videoShown = "WatchVideoOn";
                    watchingAddButton.GetComponent<Button>().interactable = true;
                    watchingAddButton.GetComponent<Image>().color = buttonOn;
                }
                else
                {
                    watchingAddButton.GetComponent<Button>().interactable = false;
                    watchingAddButton.GetComponent<Image>().color = buttonOff;
                }
            }
            else
            {
                gameOverWin.SetActive(true);
                youLostMenu.SetActive(false);
                gameForceAd.SetActive(false);
            }
            
          
            // The result panel is filled, sound is lowered and best scores and achievements are
            // saved, whichever panel was opened.
            GameOverInfo();
            SoundLess();
            LevelBaseBestScore();
            PushGPGData();

        }
    }

    void ResetDeadCondition()
    {
        if (NAD.instance.IsVideoAvailable())
        {
            watchingAddButton.GetComponent<Button>().interactable = false;
            watchingAddButton.GetComponent<Image>().color = buttonOff;
        }
        else
        {
            watchingAddButton.GetComponent<Button>().interactable = false;
            watchingAddButton.GetComponent<Image>().color = buttonOff;
        }
    }

    /// <summary>
    /// Cancels the pending Dead sequence started by StartDead.
    /// </summary>
    public void StopDeathCoroutine()
    {
        // Stops the coroutine that StartDead started.
        StopCoroutine(deadCar);
    }

    /// <summary>
    /// Reports the highest of the four theme best scores, rounded up, to the leaderboard and
    /// unlocks the achievements whose saved counters have reached their thresholds.
    /// </summary>
    void PushGPGData()
    {
        float highScore1 = PlayerPrefs.GetFloat("VillageTheme_BestScore");
        float highScore2 = PlayerPrefs.GetFloat("TownTheme_BestScore");
        float highScore3 = PlayerPrefs.GetFloat("JungleTheme_BestScore");
        float highScore4 = PlayerPrefs.GetFloat("HillsTheme_BestScore");
        float finalHighScore = Mathf.Max(highScore1, Mathf.Max(highScore2, Mathf.Max(highScore3, highScore4)));
        GPAndroid.ReportScore("YOUR_LEADERBOARD_ID", Mathf.CeilToInt(finalHighScore));
        if ((highScore1 >= 2000) && (highScore2 >= 2000) && (highScore3 >= 2000) && (highScore4 >= 2000))
        {
        }
        if (Coins >= 100000)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_1");
        }
        if (CarController.sn_backFlips >= 500)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_2");
        }
        if (CarController.sn_totalAirTime >= 3600)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3");
        }
        if (PlayerPrefs.GetFloat("WheelieDistance", 0) >= 20.0f)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_4");
        }

        if ((PlayerPrefs.GetInt("UnlockCar1") >= 1) && (PlayerPrefs.GetInt("UnlockCar2") >= 1) && (PlayerPrefs.GetInt("UnlockCar3") >= 1) && (PlayerPrefs.GetInt("UnlockCar4") >= 1) && (PlayerPrefs.GetInt("UnlockCar5") >= 1) && (PlayerPrefs.GetInt("UnlockCar6") >= 1))
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_5");
        }
        if ((PlayerPrefs.GetInt("UnlockOlivia") >= 1) && (PlayerPrefs.GetInt("UnlockJack") >= 1))
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_6");
        }
        if (PlayerPrefs.GetInt("TotalReviveCount", 0) >= 50)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_7");
        }
        if (PlayerPrefs.GetInt("LevelComplete0", 0) >= 1)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_8");
        }
        if (PlayerPrefs.GetFloat("VillageTheme_BestScore") >= 6000)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_9");
        }
        int countCar = PlayerPrefs.GetInt("TotalCarCount", 0);
        bool allCarUpgradeMaxed = true;
        // An achievement needs all four full-upgrade flags on every car up to TotalCarCount; with
        // a count of 0 the flag stays true.
        for (int i = 0; i < countCar; i++)
        {
            if (PlayerPrefs.GetInt("EngineFullUpgrade" + i) < 1 || PlayerPrefs.GetInt("SuspensionFullUpgrade" + i) < 1 || PlayerPrefs.GetInt("FuelFullUpgrade" + i) < 1
            || PlayerPrefs.GetInt("SpeedFullUpgrade" + i) < 1)
            {
                allCarUpgradeMaxed = false;
                break;
            }
        }
        if (allCarUpgradeMaxed)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_10");
        }
        if (PlayerPrefs.GetInt("TotalCoinSpent", 0) >= 100000)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_11");
        }
        bool allLevelComplete = true;
        // Every level index below totalLevelNo must have the value 5 stored under its "Car" key.
        for (int i = 0; i < totalLevelNo; i++)
        {
            if (PlayerPrefs.GetInt("Car" + i) != 5)
            {
                allLevelComplete = false;
                break;
            }
        }
        if (allLevelComplete)
        {
            GPAndroid.UnlockAchievement("YOUR_ACHIEVEMENT_ID_12");
        }
    }
    /// <summary>
    /// The volume is lowered to a quarter only when the saved main volume is exactly 1; ResetSound
    /// restores it on the same condition.
    /// </summary>
    void SoundLess()
    {
        if (PlayerPrefs.GetFloat("MainVol") == 1)
        { AudioListener.volume = 0.25f; }

    }

    void ResetSound()
    {
        if (PlayerPrefs.GetFloat("MainVol") == 1)
        { AudioListener.volume = 1f; }

    }

    #region Movement
    /// <summary>
    /// Keeps the handle so FuelRevive and Dead can stop the pending refill menu.
    /// </summary>
    public void StartFuelFinish()
    {
        fuelEmpty = DeadFuel();
        StartCoroutine(fuelEmpty);
    }

    /// <summary>
    /// Waits until the end of the frame, then opens the out-of-fuel menu only if the tank is still
    /// empty, since a revive may have come first. It ends by freezing time.
    /// </summary>
    IEnumerator DeadFuel()
    {
        yield return new WaitForEndOfFrame();

        SaveCoinsToDisk();
        if (fuelFinished)
        {
            deathReason = "OutofFuel";
            gamePlay.SetActive(false);
            youLostMenu.SetActive(true);
            carResetvalue.SetArg(carResetPrice[priceID], 0);
            // The fuel upgrade offer appears only before its tutorial has been seen, with at least
            // 400 coins and after one earlier fuel revive in this session.
            if (PlayerPrefs.GetInt("FuelUpgradeTutorial") == 0 && Coins >= 400 && fuelPriceID >= 1)
            {
                fuelUpgradeUI[0].SetActive(true);
                fuelUpgradeUI[1].SetActive(false);
                fuelUpgradeUI[0].GetComponentInParent<Animator>().enabled = true;
            }

            CheckCoinsforRevive();
            videoShown = "WatchVideoOff";
            if (NAD.instance.IsVideoAvailable())
            {
                videoShown = "WatchVideoOn";
                watchingAddButton.GetComponent<Button>().interactable = true;
                watchingAddButton.GetComponent<Image>().color = buttonOn;
            }
            else
            {
                watchingAddButton.GetComponent<Button>().interactable = false;
                watchingAddButton.GetComponent<Image>().color = buttonOff;
            }
            reviveMessage.PhraseName = "FuelRefill";
            gameOver.PhraseName = "OutOfFuel";
            SoundLess();
            LevelBaseBestScore();
            PushGPGData();
            GameOverInfo();
            Time.timeScale = 0f;
        }
    }
    /// <summary>
    /// Shows the start message and level label for ten seconds of game time, then hides them.
    /// </summary>
    IEnumerator DriveStart()
    {
        messageAnim.gameObject.SetActive(true);
        LevelIDAnim.gameObject.SetActive(true);
        yield return new WaitForSeconds(10f);
        messageAnim.enabled = false;
        messageAnim.gameObject.SetActive(false);
        LevelIDAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the warning as on and, if the alarm is not already sounding, loops it and shows the
    /// animated low-fuel overlay.
    /// </summary>
    void FuelCheckUp()
    {
        fuelFinishing = true;
        if (fuelAlarm.isPlaying)
        {
            return;
        }
        fuelAlarm.loop = true;
        fuelAlarm.Play();
        lowFuel.SetActive(true);
        lowFuel.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Each call adds one to the FuelRevive counter, which the analytics report as FuelsCollected;
    /// it also turns the warning off.
    /// </summary>
    public void FuelReset()
    {
        fuelReviveDone = true;
        int fuelRevive = PlayerPrefs.GetInt("FuelRevive");
        ++fuelRevive;
        PlayerPrefs.SetInt("FuelRevive", fuelRevive);
        TurnOffLowFuelWarning();

    }
    public void TurnOffLowFuelWarning()
    {
        fuelFinishing = false;
        fuelAlarm.loop = false;
        fuelAlarm.Stop();
        lowFuel.SetActive(false);
        lowFuel.GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// Ends the tutorial: the animator state is cleared, time is unfrozen, the tutorial is saved as
    /// done, the object is destroyed half a second later and the race begins.
    /// </summary>
    public void TutorialComplete()
    {
        tutorial.SetBool("COME", false);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("FirstTutorialOn", 1);
        Invoke("StopAnim", .5f);
        StartFuelCalculation();
    }

    /// <summary>
    /// Shows the traffic light after half a second and holds it for 3 s before the tutorial is done
    /// or 2 s after. It then starts the race, except on level 0 before the tutorial, where
    /// TutorialComplete does that. The light stays up for one more real second.
    /// </summary>
    private IEnumerator StartTrafficLight()
    {
        yield return new WaitForSeconds(.5f);
        trafficLight.SetActive(true);
        if (PlayerPrefs.GetInt("FirstTutorialOn") == 0)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }
        if (PlayerPrefs.GetInt("SelectedLevel") == 0)
        {
            if (PlayerPrefs.GetInt("FirstTutorialOn") == 1)
            {
                StartFuelCalculation();
            }
        }
        else
        {
            StartFuelCalculation();
        }
        yield return new WaitForSecondsRealtime(1f);
        trafficLight.SetActive(false);
    }
    void StopAnim()
    {
        DestroyObject(tutorial.gameObject);
    }
    public void TutorialCome()
    {
        tutorial.enabled = true;
        tutorial.SetBool("COME", true);
    }
    #endregion


    [System.NonSerialized]
    public bool ActiveHindiDialouge;

    /// <summary>
    /// Fills the result panel. The theme name follows SelectedLevel in blocks of six (0–5, 6–11,
    /// 12–17, then all higher values), and the distance is the furthest reached, also saved as the
    /// overall best when it beats it.
    /// </summary>
    public void GameOverInfo()
    {
        if (PlayerPrefs.GetInt("SelectedLevel") <= 5)
        {
            themeNameSetTXTPRO.text = string.Format("{0}", "VILLAGE");
        }
        else if (PlayerPrefs.GetInt("SelectedLevel") <= 11)
        {
            themeNameSetTXTPRO.text = string.Format("{0}", "TOWN");
        }
        else if (PlayerPrefs.GetInt("SelectedLevel") <= 17)
        {
            themeNameSetTXTPRO.text = string.Format("{0}", "JUNGLE");
        }
        else
        {
            themeNameSetTXTPRO.text = string.Format("{0}", "HILL");
        }
        if (carList[PlayerPrefs.GetInt("SelectedCar")] != null)
        {
            currentCar.sprite = carList[PlayerPrefs.GetInt("SelectedCar")];
        }


        float currentValue = Mathf.Floor(DistanceTemp);
        currentDistanceTXTPRO.text = string.Format("{0}", currentValue);
        if (PlayerPrefs.GetFloat("BestScore") < currentValue)
        {
            PlayerPrefs.SetFloat("BestScore", currentValue);
            bestDistanceTXTPRO.text = string.Format("{0}", PlayerPrefs.GetFloat("BestScore"));
        }
        else
        {
            bestDistanceTXTPRO.text = string.Format("{0}", PlayerPrefs.GetFloat("BestScore"));
        }

        // Plain pickups are all collected coins minus trick awards; the total is all collected
        // coins.
        currentCollectionTXTPRO.text = string.Format("{0}", coinsCollection - tricksCollection);
        trickBonusTXTPRO.text = string.Format("{0}", tricksCollection);

        total = coinsCollection;
        totalCollectionTXTPRO.text = string.Format("{0}", total);
    }

    public void TDLog_LogEvent(string action, Dictionary<string, string> param)
    {
        SydaTec.NAZARASDK.Analytics.TDLogEvent(action, param);
    }

    /// <summary>
    /// Builds the session event from SDK utilities and current game state. "Start" sends it as a
    /// session start; any other action adds session time, air time and unlock data and sends it as
    /// a session end.
    /// </summary>
    public void TDLog_Game_Session(string action)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("Time", SydaTec.NAZARASDK.Util.getCurrentTime());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Lifetime_Session_Number", SydaTec.NAZARASDK.Util.getLifeTimeSessionNumber().ToString());
        param.Add("Lifetime_Day", SydaTec.NAZARASDK.Util.getLifeTimeDay().ToString());
        param.Add("CurrentCoins", Coins.ToString());
        param.Add("CurrentLevel", currentlevel.ToString());
        param.Add("CurrentTheme", currTheme);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            param.Add("UserStatus", "Offline");
        }
        else
        {
            param.Add("UserStatus", "Online");
        }


        if (action == "Start")
        {
            TDLog_LogEvent("Game_Start_Session", param);
        }
        else
        {
            param.Add("Session_Time", sessionTime.ToString());
            param.Add("User_air_time", CarController.sn_totalAirTime.ToString());
            param.Add("Theme_unlocked", PlayerPrefs.GetString("ThemeUnlocked", "False"));
            param.Add("Ad_impact", "False");
            TDLog_LogEvent("Game_End_Session", param);
        }
    }

    public string state = "False";

    /// <summary>
    /// Race-end event; the event name depends on whether First_Race_End is still 0. This method
    /// only reads the flag, so it must run before TDLog_Run_End_Revive_Extend, which sets it.
    /// </summary>
    public void TDLog_Run_End_Revive(string action)
    {
        int firstrace = PlayerPrefs.GetInt("First_Race_End");
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("Time", SydaTec.NAZARASDK.Util.getCurrentTime());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Lifetime_Session_Number", SydaTec.NAZARASDK.Util.getLifeTimeSessionNumber().ToString());
        param.Add("Lifetime_Day", SydaTec.NAZARASDK.Util.getLifeTimeDay().ToString());
        param.Add("Action", action);
        param.Add("Race_Number", PlayerPrefs.GetInt("SelectedLevel").ToString());
        param.Add("Coins_earned", Coins.ToString());
        param.Add("DeathviaObstacle", deathReason);
        param.Add("FuelsCollected", PlayerPrefs.GetInt("FuelRevive").ToString());
        // FuelsLeft is the fuel left in the tank.
        param.Add("FuelsLeft", TotalFuel.ToString());
        if (firstrace == 0)
        {
            TDLog_LogEvent("First_Race_End", param);
        }
        else
        {
            TDLog_LogEvent("Race_End", param);
        }
    }

    string attemptType = "False";
    string raceStartPage = "False";
    string deathReason = "No Death";
    string videoShown = "False";
    string reviveBy = "Cancel";
    string videoButtonClicked = "False";

    /// <summary>
    /// Extended race-end event. On the first race it logs the first-race variant and then sets
    /// First_Race_End, so later calls of either method log the normal variant.
    /// </summary>
    public void TDLog_Run_End_Revive_Extend(string action)
    {
        int firstrace = PlayerPrefs.GetInt("First_Race_End");
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("CurrentWorldSelected", currTheme);
        param.Add("LevelSelected", PlayerPrefs.GetInt("LevelNumber").ToString());
        param.Add("CurrentCharacter", currCharacter);
        param.Add("CurrentVehicle", currCar);
        param.Add("DyingByOutofFuel", deathReason);
        param.Add("TotalTimeTaken", sessionTime.ToString());
        param.Add("TotalDistanceCovered", playerPosition.ToString());
        param.Add("Watch_Video_Icon_Shown", videoShown);
        param.Add("Watch_Video_Icon_Click", videoButtonClicked);
        param.Add("ReviveBy", reviveBy);
        param.Add("CoinsSpent", samosaSpend.ToString());
        param.Add("AttemptType", attemptType);
        if (firstrace == 0)
        {
            TDLog_LogEvent("First_Race_End_Extend", param);
            PlayerPrefs.SetInt("First_Race_End", 1);
        }
        else
        {
            TDLog_LogEvent("Race_End_Extend", param);
        }
    }

    /// <summary>
    /// Race-start event carrying the four upgrade levels of the selected car.
    /// </summary>
    public void TDLog_Run(string action)
    {
        int firstrace = PlayerPrefs.GetInt("First_Race");

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Lifetime_Session_Number", SydaTec.NAZARASDK.Util.getLifeTimeSessionNumber().ToString());
        param.Add("Lifetime_Day", SydaTec.NAZARASDK.Util.getLifeTimeDay().ToString());
        param.Add("Coins_earned", Coins.ToString());
        param.Add("DeathReason", deathReason);
        param.Add("ReviveBy", reviveBy);
        param.Add("CoinsSpent", samosaSpend.ToString());
        param.Add("FuelsCollected", PlayerPrefs.GetInt("FuelRevive").ToString());
        param.Add("DeathObstacle", deathReason);
        param.Add("FuelsLeft", TotalFuel.ToString());
        // The race counter is raised before it is read, so its first event reports 1.
        PlayerPrefs.SetInt("RaceNumber", (PlayerPrefs.GetInt("RaceNumber") + 1));
        param.Add("RaceNumber", PlayerPrefs.GetInt("RaceNumber", 1).ToString());
        param.Add("CurrentTheme", currTheme);
        param.Add("CurrentCharacter", currCharacter);
        param.Add("CurrentVehicle", currCar);
        param.Add("RaceStartPage", raceStartPage);
        param.Add("Vehicle Upgrade Type 1 Level", PlayerPrefs.GetInt("Engine" + PlayerPrefs.GetInt("SelectedCar")).ToString());
        param.Add("Vehicle Upgrade Type 2 Level", PlayerPrefs.GetInt("Suspension" + PlayerPrefs.GetInt("SelectedCar")).ToString());
        param.Add("Vehicle Upgrade Type 3 Level", PlayerPrefs.GetInt("Fuel" + PlayerPrefs.GetInt("SelectedCar")).ToString());
        param.Add("Vehicle Upgrade Type 4 Level", PlayerPrefs.GetInt("Speed" + PlayerPrefs.GetInt("SelectedCar")).ToString());

        TDLog_LogEvent("Race_Start", param);
    }


    /// <summary>
    /// Event for the first race ever, sent once from StartLog.
    /// </summary>
    public void TDLog_FirstRace(string action)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Action", action);
        param.Add("Coins_earned", Coins.ToString());
        param.Add("DeathReason", deathReason);
        param.Add("FuelsCollected", PlayerPrefs.GetInt("FuelRevive").ToString());
        param.Add("CoinsSpent", samosaSpend.ToString());
        param.Add("TotalTimeTaken", sessionTime.ToString());
        param.Add("TotalDistanceCovered", playerPosition.ToString());
        param.Add("Watch_Video_Icon_Shown", videoShown);
        param.Add("Watch_Video_Icon_Click", videoButtonClicked);

        TDLog_LogEvent("First_Race", param);
    }

    /// <summary>
    /// Reports the retries made in this session.
    /// </summary>
    public void TDLog_Retry(string action)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Action", action);
        param.Add("CurrentTheme", currTheme);
        param.Add("LevelSelected", PlayerPrefs.GetInt("LevelNumber").ToString());
        param.Add("CurrentVehicle", currCar);
        param.Add("Retry_Amount", retryCount.ToString());

        Debug.Log("RETRY_EVENT_CALLED");

        TDLog_LogEvent("Retry", param);
    }

    /// <summary>
    /// Pause event with the current coin balance.
    /// </summary>
    public void TDLog_Game_Pause(string action)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("Time", SydaTec.NAZARASDK.Util.getCurrentTime());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Lifetime_Session_Number", SydaTec.NAZARASDK.Util.getLifeTimeSessionNumber().ToString());
        param.Add("Lifetime_Day", SydaTec.NAZARASDK.Util.getLifeTimeDay().ToString());
        param.Add("CurrentCoins", Coins.ToString());
        TDLog_LogEvent("Game_Pause", param);
    }

    /// <summary>
    /// Ads event; the ad-specific fields are sent empty.
    /// </summary>
    public void TDLog_Ads(string action)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
        param.Add("Time", SydaTec.NAZARASDK.Util.getCurrentTime());
        param.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion().ToString());
        param.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
        param.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
        param.Add("Lifetime_Session_Number", SydaTec.NAZARASDK.Util.getLifeTimeSessionNumber().ToString());
        param.Add("Lifetime_Day", SydaTec.NAZARASDK.Util.getLifeTimeDay().ToString());
        param.Add("Distance", playerPosition.ToString());
        param.Add("Coins_earned", Coins.ToString());
        param.Add("CurrentLevel", currentlevel.ToString());
        param.Add("CurrentTheme", currTheme);
        param.Add("CurrentCar", currCar);
        param.Add("IAP_done_Previous", string.Empty);
        param.Add("Ad type", string.Empty);
        param.Add("Video type", string.Empty);
        param.Add("Action", string.Empty);
        param.Add("Ad crash", string.Empty);
        param.Add("Ad Network", string.Empty);
        param.Add("Ad location", string.Empty);

        TDLog_LogEvent("Ads", param);
    }

    /// <summary>
    /// Sends the queued analytics events.
    /// </summary>
    public void TDLog_uploadEventsTD()
    {
        SydaTec.NAZARASDK.Analytics.TreasureData.uploadEventsTD();
    }

    /// <summary>
    /// On quit the labels are refreshed, the run is reported as abandoned, the session end is
    /// logged and uploaded, and PlayerPrefs is saved so these writes reach disk.
    /// </summary>
    void OnApplicationQuit()
    {
        GetCurrentCar();
        GetCurrentTheme();
        GetCurrentCharacter();
        DateTimeManager.SetLastDate();
        TDLog_Run_End_Revive("App_abandon");
        TDLog_Run_End_Revive_Extend("App_abandon");
        PlayerPrefs.SetInt("First_Homescreen", 1);
        PlayerPrefs.SetInt("First_Run", 1);
        PlayerPrefs.SetInt("First_run_end_and_revive", 1);
        PlayerPrefs.SetInt("First_Race_End", 1);
        PlayerPrefs.SetInt("First_Race", 1);
   
        TDLog_Game_Session("End");
        TDLog_uploadEventsTD();
        PlayerPrefs.Save();
    }
    public void SetPlayerExitState(string exitState)
    {
        state = exitState;
    }


    /// <summary>
    /// Unity Analytics event named after the active scene, with session time, coins, car and
    /// character.
    /// </summary>
    public static void UA_LevelEnd()
    {

        var levelEnd = "BeatLevel_" + SceneManager.GetActiveScene().name;

        Dictionary<string, object> sampleDictionary = new Dictionary<string, object>();
        sampleDictionary.Add("sessionTime", instance.sessionTime);
        sampleDictionary.Add("collectedCoins", instance.coinsCollection);
        sampleDictionary.Add("car", instance.currCar);
        sampleDictionary.Add("character", instance.currCharacter);

        UnityEngine.Analytics.Analytics.CustomEvent(levelEnd, sampleDictionary);

    }

    /// <summary>
    /// Unity Analytics event sent from Dead, with distance and crash reason.
    /// </summary>
    public static void UA_PlayerOut()
    {

        var playerOut = "PlayerOut";

        Dictionary<string, object> sampleDictionary = new Dictionary<string, object>();
        sampleDictionary.Add("level", SceneManager.GetActiveScene().name);
        sampleDictionary.Add("sessionTime", instance.sessionTime);
        sampleDictionary.Add("collectedCoins", instance.coinsCollection);
        sampleDictionary.Add("car", instance.currCar);
        sampleDictionary.Add("character", instance.currCharacter);
        sampleDictionary.Add("distance", instance.playerPosition);
        sampleDictionary.Add("reason", instance.deathReason);

        UnityEngine.Analytics.Analytics.CustomEvent(playerOut, sampleDictionary);

    }
    /// <summary>
    /// Unity Analytics event sent from both revive handlers with the method used.
    /// </summary>
    public static void UA_PlayerRevive(string reviveMethod)
    {

        var playerRevive = "PlayerRevive";

        Dictionary<string, object> sampleDictionary = new Dictionary<string, object>();
        sampleDictionary.Add("level", SceneManager.GetActiveScene().name);
        sampleDictionary.Add("sessionTime", instance.sessionTime);
        sampleDictionary.Add("collectedCoins", instance.coinsCollection);
        sampleDictionary.Add("totalCoins", instance.Coins);
        sampleDictionary.Add("car", instance.currCar);
        sampleDictionary.Add("character", instance.currCharacter);
        sampleDictionary.Add("distance", instance.playerPosition);
        sampleDictionary.Add("reviveMethod", reviveMethod);

        UnityEngine.Analytics.Analytics.CustomEvent(playerRevive, sampleDictionary);

    }

    /// <summary>
    /// Builds the same event name as UA_PlayerRevive, adding whether a video was available and the
    /// crash reason.
    /// </summary>
    public void UA_PlayerDead()
    {

        var playerRevive = "PlayerRevive";

        Dictionary<string, object> sampleDictionary = new Dictionary<string, object>();
        sampleDictionary.Add("level", SceneManager.GetActiveScene().name);
        sampleDictionary.Add("sessionTime", instance.sessionTime);
        sampleDictionary.Add("collectedCoins", instance.coinsCollection);
        sampleDictionary.Add("totalCoins", instance.Coins);
        sampleDictionary.Add("adAvailable", NAD.instance.IsVideoAvailable());
        sampleDictionary.Add("car", instance.currCar);
        sampleDictionary.Add("character", instance.currCharacter);
        sampleDictionary.Add("distance", instance.playerPosition);
        sampleDictionary.Add("reason", instance.deathReason);

        UnityEngine.Analytics.Analytics.CustomEvent(playerRevive, sampleDictionary);

    }

    public Image acceleratePaddle, brakePaddle;

    /// <summary>
    /// Finishes the level. The alarm, engine and music are stopped, coins are saved, the race end
    /// is reported, fuel drain stops and the road and background spawners drop their follow
    /// targets. Saved level and theme progress then advance and ShowWinUI runs three seconds later.
    /// </summary>
    public void LevelComplete()
    {
        if (fuelAlarm.isPlaying)
        {
            TurnOffLowFuelWarning();
        }
        TurnOffLowFuelWarning();
        GameObject[] BG = GameObject.FindGameObjectsWithTag("BGSpawner");
        GameObject RoadSpawner = GameObject.FindGameObjectWithTag("RoadSpawner");
        player.GetComponent<CarController>().EngineSoundS.mute = true;
        GameObject.Find("LevelMusic(Clone)").GetComponent<AudioSource>().mute = true;
        SaveCoinsToDisk();
        GoRaceEnd();
        levelCompleted = true;
        gamePlay.SetActive(false);
        if (fuelDec != null)
        {
            StopCoroutine(fuelDec);
        }
        if (RoadSpawner.GetComponent<ZippySequencial>().follow != null)
        {
            RoadSpawner.GetComponent<ZippySequencial>().follow = null;
        }
        for (int i = 0; i < BG.Length; i++)
        {
            if (BG[i].GetComponent<ZippyTerrain2DEndlessBG>().follow != null)
            {
                BG[i].GetComponent<ZippyTerrain2DEndlessBG>().follow = null;
            }
        }

        #region Theme or Scene Check
        //========== Theme Check

        #region First_Theme
        if (PlayerPrefs.GetInt("SelectedTheme") == 0)
            if (PlayerPrefs.GetInt("LevelNumber") < 5)
            {
                int lvlnum = PlayerPrefs.GetInt("LevelNumber", 0);
                ++lvlnum;
                PlayerPrefs.SetInt("LevelNumber", lvlnum);
                // Marks the new level as unlocked under a key made of the level number and theme,
                // for example level 2 of theme 0 is "SelectedLevel" + "2" + "0".
                PlayerPrefs.SetInt("SelectedLevel" + lvlnum + PlayerPrefs.GetInt("SelectedTheme"), 1);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected + 1);
            }
            else
            {
                PlayerPrefs.SetInt("SelectedTheme", 1);
                PlayerPrefs.SetInt("LevelNumber", 0);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                ++lvlSelected;
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected);
                PlayerPrefs.SetInt("SelectedLevel" + lvlSelected + PlayerPrefs.GetInt("SelectedTheme"), 1);
                PlayerPrefs.SetInt("Town", 1);
                PlayerPrefs.SetInt("TownUnlock", 1);
                PlayerPrefs.SetString("ThemeUnlocked", "TOWN THEME");
            }
        #endregion

        #region Second_Theme
        else if (PlayerPrefs.GetInt("SelectedTheme") == 1)
            if (PlayerPrefs.GetInt("LevelNumber") < 5)
            {
                int lvlnum = PlayerPrefs.GetInt("LevelNumber", 0);
                ++lvlnum;
                PlayerPrefs.SetInt("LevelNumber", lvlnum);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                ++lvlSelected;
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected);
                PlayerPrefs.SetInt("SelectedLevel" + lvlSelected + PlayerPrefs.GetInt("SelectedTheme"), 1);
            }
            else
            {
                PlayerPrefs.SetInt("SelectedTheme", 2);
                PlayerPrefs.SetInt("LevelNumber", 0);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                ++lvlSelected;
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected);
                PlayerPrefs.SetInt("SelectedLevel" + lvlSelected + PlayerPrefs.GetInt("SelectedTheme"), 1);
                PlayerPrefs.SetInt("Hill", 1);
                PlayerPrefs.SetInt("HillUnlock", 1);
                PlayerPrefs.SetString("ThemeUnlocked", "JUNGLE THEME");
            }
        #endregion

        #region Third_Theme
        else if (PlayerPrefs.GetInt("SelectedTheme") == 2)
        {
            if (PlayerPrefs.GetInt("LevelNumber") < 5)
            {
                int lvlnum = PlayerPrefs.GetInt("LevelNumber", 0);
                ++lvlnum;
                PlayerPrefs.SetInt("LevelNumber", lvlnum);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                ++lvlSelected;
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected);
                PlayerPrefs.SetInt("SelectedLevel" + lvlSelected + PlayerPrefs.GetInt("SelectedTheme"), 1);
            }
            else
            {
                PlayerPrefs.SetInt("SelectedTheme", 3);
                PlayerPrefs.SetInt("LevelNumber", 0);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                ++lvlSelected;
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected);
                PlayerPrefs.SetInt("SelectedLevel" + lvlSelected + PlayerPrefs.GetInt("SelectedTheme"), 1);

                PlayerPrefs.SetInt("Winter", 1);
                PlayerPrefs.SetInt("WinterUnlock", 1);
                PlayerPrefs.SetString("ThemeUnlocked", "HILL THEME");
            }
        }
        #endregion
        else
        {
            if (PlayerPrefs.GetInt("LevelNumber") < 5)
            {
                int lvlnum = PlayerPrefs.GetInt("LevelNumber", 0);
                ++lvlnum;
                PlayerPrefs.SetInt("LevelNumber", lvlnum);

                int lvlSelected = PlayerPrefs.GetInt("SelectedLevel");
                ++lvlSelected;
                PlayerPrefs.SetInt("SelectedLevel", lvlSelected);
                PlayerPrefs.SetInt("SelectedLevel" + lvlSelected + PlayerPrefs.GetInt("SelectedTheme"), 1);
            }
            else
            {
                // After the last level of the fourth theme, progress wraps back to theme 0, level
                // 0, and SelectedLevel 0.
                PlayerPrefs.SetInt("SelectedTheme", 0);
                PlayerPrefs.SetInt("LevelNumber", 0);
                PlayerPrefs.SetInt("SelectedLevel" + PlayerPrefs.GetInt("LevelNumber") + PlayerPrefs.GetInt("SelectedTheme"), 1);
                PlayerPrefs.SetInt("SelectedLevel", 0);
            }
        }
        #endregion
        Invoke("ShowWinUI", 3f);
    }

    /// <summary>
    /// LevelComplete has already advanced LevelNumber, and after a theme's last level also
    /// SelectedTheme (LevelNumber back to 0), so the star key steps both back to the level just
    /// played.
    /// </summary>
    public static string PlayedLevelStarKey()
    {
        // Steps back to the level just played. After theme 1 level 2, LevelNumber is 3, giving
        // theme (1 + 0) % 4 = 1 and level (3 + 5) % 6 = 2. After a theme's last level, theme 2
        // with LevelNumber 0 gives (2 + 3) % 4 = 1 and (0 + 5) % 6 = 5.
        return (PlayerPrefs.GetInt("SelectedTheme") + (PlayerPrefs.GetInt("LevelNumber") == 0 ? 3 : 0)) % 4 + "_" + (PlayerPrefs.GetInt("LevelNumber") + 5) % 6 + "_StarCount";
    }

    void ShowWinUI()
    {
        int currentScene = PlayerPrefs.GetInt("SelectedLevel");
        // Three stars minus one for each crash or fuel-out, with a floor of one: a clean run gets
        // 3, one crash gets 2, two or more get 1.
        int starCount = Mathf.Max(1, 3 - negativeStar);
        PlayerPrefs.SetInt(PlayedLevelStarKey(), starCount);
        TDLog_uploadEventsTD();
        // These SelectedLevel values only follow a theme change or the wrap in LevelComplete, so
        // after a theme's last level only the home button is offered, and it gets focus.
        if (currentScene == 6 || currentScene == 12 || currentScene == 18 || currentScene == 0)
        {
            winCanvas.firstSelectedButton = winHome.GetComponentInChildren<Button>();
            winButtonGRP.SetActive(false);
            winHome.SetActive(true);
        }
        else
        {
            winButtonGRP.SetActive(true);
            winHome.SetActive(false);
        }

        youWinMenu.SetActive(true);

        youWinMenu.transform.Find("WinMenuGRP").GetComponent<WinGame>().SetWinWindow();
        // The star animation is reset to state "0", then triggered with the star count.
        winStarAnim.Play("0");
        if (starCount > 0)
        {
            winStarAnim.SetTrigger(starCount.ToString());
        }

        // An odd scene build index shows a rewarded video after the win, an even one an
        // interstitial.
        if (SceneManager.GetActiveScene().buildIndex % 2 != 0)
        {
            NAD.instance.ShowVideo();
        }
        else
        {
            NAD.instance.ShowInterstitial();
        }
    }
}
