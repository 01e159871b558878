/*
 * Runs the main menu of a car game: moving between the theme, level, character, car and upgrade
 * panels, Escape-key back navigation, the credits and exit windows, and analytics events.
 * Selections live in PlayerPrefs keys such as CharacterID, SelectedCar and SelectedCocroachCar,
 * while bool flags record which panel is showing. Update reads those flags in a fixed priority
 * order to decide what Escape does, and every panel method switches GameObjects on or off and
 * rewrites the flags to match. Awake resets stored selections that point at locked characters or
 * cars before anything else reads them. TDinfo fills the coin, theme, vehicle and part fields that
 * TDLog_CusomizeUpgrade later sends, so TDinfo has to run first for that event to carry current
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SydaTec.NAZARASDK;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour
{
	public bool levelSelectionOn = true;

	public bool themeSelectionOn = true;

	[SerializeField]
	private GameObject ExitWin;

	[SerializeField]
	private Animator charSelection;

	public GameObject themeSelect;

	public GameObject levelSelect;

	public CharacterSelect characterSelec;

	/// <summary>
	/// Last SelectedLevel for which LoadThemeAsync started a load. -1 means nothing has loaded yet,
	/// so the first call always loads.
	/// </summary>
	private int AsyncTheme = -1;

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static CharacterSelection instance;

	public ItemSelect carSelection;

	public GameObject upgradeSelect;

	public GameObject shop;

	public GameObject creditCanvas;

	public Button[] characterSwitch;

	/// <summary>
	/// True while the exit window is open. Update then sends the next Escape to QuitCancel instead
	/// of navigating.
	/// </summary>
	private bool quit;

	private bool characterSelectionOn;

	private bool carSelectionOn;

	private bool UpgradeOn;

	private bool shopOn;

	private int currentCoins;

	private string currentTheme;

	private string currentVehicle;

	private int engineID;

	private int suspensionID;

	private int speedID;

	private int fuelID;

	private int wheelID;

	private int bodyColorID;

	private bool dailyBonusOn;

	private bool IAPOn;

	public bool oggy;

	public bool olivia;

	public bool jack;

	public bool johnTheDon;

	/// <summary>
	/// One flag per character index. After SelectPlayerSettings or SetPlayer, only the entry at
	/// playerID is true.
	/// </summary>
	public bool[] characters;

	public GameObject motuShape;

	public GameObject motuColorSet;

	public GameObject patluShape;

	public GameObject patluColorSet;

	public GameObject chingamShape;

	public GameObject chingamColorSet;

	public GameObject johnTheDonShape;

	public GameObject johnTheDonColorSet;

	public Text characterName;

	public TextMeshProUGUI themeNameTXT;

	private int playerID;

	private int playerCarID;

	private int dressID;

	private int dressColorID;

	public TextMeshProUGUI coins;

	public AudioSource bobDialougeOnExit;

	public bool activateHindiAudio;

	/// <summary>
	/// Filled by TDinfo from SelectedCar or SelectedCocroachCar, depending on the stored
	/// CharacterID.
	/// </summary>
	private int carNumber;
	private void Awake()
	{
		instance = this;
		// Character 0 is never checked. Any other stored ID with an UnlockCharacter value of 0
		// falls back to 0; for example, CharacterID 3 with UnlockCharacter3 = 0 becomes 0.
		playerID = PlayerPrefs.GetInt("CharacterID");
		if (playerID != 0 && PlayerPrefs.GetInt("UnlockCharacter" + playerID) == 0)
		{
			PlayerPrefs.SetInt("Character" + playerID, 0);
			PlayerPrefs.SetInt("CharacterID", 0);
			playerID = 0;
		}
		// IDs 0 to 2 use the SelectedCar list. Higher IDs use the separate SelectedCocroachCar
		// list, which has its own unlock keys.
		if (playerID <= 2)
		{
			playerCarID = PlayerPrefs.GetInt("SelectedCar");
			// When the stored car is locked, the saved selection falls back to car 0.
			if (PlayerPrefs.GetInt("UnlockPlayerCar" + playerCarID) == 0)
			{
				PlayerPrefs.SetInt("Car" + playerCarID, 0);
				PlayerPrefs.SetInt("SelectedCar", 0);
			}
		}
		else
		{
			playerCarID = PlayerPrefs.GetInt("SelectedCocroachCar");
			if (PlayerPrefs.GetInt("UnlockCockroachCar" + playerCarID) == 0)
			{
				PlayerPrefs.SetInt("CocroachesCar" + playerCarID, 0);
				PlayerPrefs.SetInt("SelectedCocroachCar", 0);
			}
		}
		// The Inspector flag is copied into HindiAudioOn on every launch, so other code can read
		// the setting from PlayerPrefs.
		if (activateHindiAudio)
		{
			PlayerPrefs.SetInt("HindiAudioOn", 1);
		}
		else
		{
			PlayerPrefs.SetInt("HindiAudioOn", 0);
		}
	}

	private void Start()
	{
		// TDLog_Homescreen reads First_Homescreen before the next lines set it to 1. The first
		// launch therefore logs a First_Homescreen event and every later launch logs Homescreen.
		TDLog_Homescreen("HomeScreen_Opened");
		UploadEvents();
		PlayerPrefs.SetInt("First_Homescreen", 1);
	}

	public void UploadEvents()
	{
		SydaTec.NAZARASDK.Analytics.TreasureData.uploadEventsTD();
	}

	public void TDLog_LogEvent(string action, Dictionary<string, string> param)
	{
		SydaTec.NAZARASDK.Analytics.TDLogEvent(action, param);
	}

	/// <summary>
	/// Builds the shared session fields, adds Online or Offline based on current reachability, and
	/// picks the event name from First_Homescreen.
	/// </summary>
	public void TDLog_Homescreen(string action)
	{
		int firstHomescreen = PlayerPrefs.GetInt("First_Homescreen");
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
		dictionary.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion());
		dictionary.Add("user_id", SydaTec.NAZARASDK.Util.getUserId().ToString());
		dictionary.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID().ToString());
		dictionary.Add("Action", action);
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			dictionary.Add("User_type", "Offline");
		}
		else
		{
			dictionary.Add("User_type", "Online");
		}
		if (firstHomescreen == 0)
		{
			TDLog_LogEvent("First_Homescreen", dictionary);
		}
		else
		{
			TDLog_LogEvent("Homescreen", dictionary);
		}
	}

	/// <summary>
	/// Sends the values TDinfo last stored. If TDinfo has not run yet, the theme and vehicle
	/// strings are null and the IDs are 0. CurrentVehicleSelected and VehicleChangedto both carry
	/// currentVehicle.
	/// </summary>
	public void TDLog_CusomizeUpgrade()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Date", SydaTec.NAZARASDK.Util.getCurrentDate());
		dictionary.Add("Time", SydaTec.NAZARASDK.Util.getCurrentTime());
		dictionary.Add("app_version", SydaTec.NAZARASDK.Util.getAppVersion());
		dictionary.Add("user_id", SydaTec.NAZARASDK.Util.getUserId());
		dictionary.Add("Session_id", SydaTec.NAZARASDK.Util.getSessionID());
		dictionary.Add("CurrentCoins", currentCoins.ToString());
		dictionary.Add("Currentworld", currentTheme);
		dictionary.Add("CurrentLevel", PlayerPrefs.GetInt("LevelNumber").ToString());
		dictionary.Add("CurrentVehicleSelected", currentVehicle);
		dictionary.Add("CoinSpendforUpgrade", PlayerPrefs.GetInt("TotalCoinSpentforUpgrade").ToString());
		dictionary.Add("VehicleChangedto", currentVehicle);
		dictionary.Add("PartUpgraded", "Wheel" + wheelID);
		dictionary.Add("ColourChanged", "CarColor" + bodyColorID);
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			dictionary.Add("User_type", "Offline");
		}
		else
		{
			dictionary.Add("User_type", "Online");
		}
		TDLog_LogEvent("CusomizeUpgrade", dictionary);
	}

	/// <summary>
	/// Clears every character flag and hides every shape and colour object, then shows only the set
	/// whose index matches both dressID and dressColorID. If the two IDs differ or are above 3,
	/// nothing is shown and characterName keeps its previous text.
	/// </summary>
	private void LoadPlayerSettings()
	{
		oggy = false;
		olivia = false;
		jack = false;
		johnTheDon = false;
		motuShape.SetActive(false);
		motuColorSet.SetActive(false);
		patluShape.SetActive(false);
		patluColorSet.SetActive(false);
		chingamShape.SetActive(false);
		chingamColorSet.SetActive(false);
		johnTheDonShape.SetActive(false);
		johnTheDonColorSet.SetActive(false);
		if (dressID == 0 && dressColorID == 0)
		{
			oggy = true;
			motuShape.SetActive(true);
			motuColorSet.SetActive(true);
			characterName.text = "OGGY";
		}
		if (dressID == 1 && dressColorID == 1)
		{
			olivia = true;
			patluShape.SetActive(true);
			patluColorSet.SetActive(true);
			characterName.text = "OLIVIA";
		}
		if (dressID == 2 && dressColorID == 2)
		{
			johnTheDon = true;
			johnTheDonShape.SetActive(true);
			johnTheDonColorSet.SetActive(true);
			characterName.text = "JACK";
		}
		if (dressID == 3 && dressColorID == 3)
		{
			jack = true;
			chingamShape.SetActive(true);
			chingamColorSet.SetActive(true);
			characterName.text = "COCROACHES";
		}
	}

	/// <summary>
	/// Writes the same index to the character, dress and dress-colour keys, then reads them back
	/// into the fields. The characters array updates at once, but the visuals refresh 0.15 s later
	/// through Invoke. Invoke finds LoadPlayerSettings by its name string, so renaming that method
	/// silently stops the refresh.
	/// </summary>
	private void SelectPlayerSettings(int p)
	{
		PlayerPrefs.SetInt("CharacterID", p);
		PlayerPrefs.SetInt("PlayerDressID", p);
		PlayerPrefs.SetInt("DressColorID", p);
		playerID = PlayerPrefs.GetInt("CharacterID");
		dressID = PlayerPrefs.GetInt("PlayerDressID");
		dressColorID = PlayerPrefs.GetInt("DressColorID");
		Invoke("LoadPlayerSettings", 0.15f);
		for (int i = 0; i < characters.Length; i++)
		{
			if (i == playerID)
			{
				characters[i] = true;
			}
			else
			{
				characters[i] = false;
			}
		}
	}

	/// <summary>
	/// Button handlers map to character indexes as follows: SelectMotu 0, SelectPatlu 1,
	/// SelectJohnTheDon 2, SelectChingam 3.
	/// </summary>
	public void SelectMotu()
	{
		SelectPlayerSettings(0);
	}

	public void SelectChingam()
	{
		SelectPlayerSettings(3);
	}

	public void SelectPatlu()
	{
		SelectPlayerSettings(1);
	}

	public void SelectJohnTheDon()
	{
		SelectPlayerSettings(2);
	}

	/// <summary>
	/// Performs the same field and array sync as SelectPlayerSettings from the stored keys, but
	/// writes nothing and does not refresh the visuals.
	/// </summary>
	public void SetPlayer()
	{
		playerID = PlayerPrefs.GetInt("CharacterID");
		dressID = PlayerPrefs.GetInt("PlayerDressID");
		dressColorID = PlayerPrefs.GetInt("DressColorID");
		for (int i = 0; i < characters.Length; i++)
		{
			if (i == playerID)
			{
				characters[i] = true;
			}
			else
			{
				characters[i] = false;
			}
		}
	}

	/// <summary>
	/// The theme panel is shown at once, but the credit canvas stays active for another 0.5 s so
	/// its closing animation can play before it is disabled.
	/// </summary>
	private IEnumerator CloseCreditCanvas()
	{
		creditCanvas.GetComponent<Animator>().SetBool("COME", false);
		themeSelect.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		creditCanvas.SetActive(false);
	}

	public void CloseCredit()
	{
		StartCoroutine(CloseCreditCanvas());
		Debug.Log("Credit Closed");
	}

	/// <summary>
	/// The theme panel is hidden 0.75 s later, through HideTheme looked up by name, so it stays
	/// visible while the credits animate in.
	/// </summary>
	public void OpenCredit()
	{
		creditCanvas.SetActive(true);
		creditCanvas.GetComponent<Animator>().SetBool("COME", true);
		Invoke("HideTheme", 0.75f);
	}

	private void HideTheme()
	{
		themeSelect.SetActive(false);
	}

	/// <summary>
	/// Escape priority: open credits are closed first. If neither the daily bonus nor IAP is open,
	/// Escape runs back navigation. Otherwise it returns to themes through UIController and clears
	/// whichever of those two flags is set.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (creditCanvas.activeSelf)
			{
				CloseCredit();
			}
			else if (!dailyBonusOn && !IAPOn)
			{
				// On the theme screen, the first Escape opens the exit window and shows the exit
				// ad. The next Escape, with quit set, runs QuitCancel.
				if (!quit)
				{
					if (themeSelectionOn)
					{
						quit = true;
						themeSelectionOn = false;
						NAD.instance.ShowExitAd();
						ExitWin.SetActive(true);
						themeSelect.SetActive(false);
						if (activateHindiAudio)
						{
							bobDialougeOnExit.Play();
						}
					}
					else if (levelSelectionOn)
					{
						LevelOn();
					}
					else if (carSelectionOn)
					{
						LevelsOn();
					}
					else if (characterSelectionOn)
					{
						CarOn();
					}
					else
					{
						CarOn();
					}
				}
				else
				{
					QuitCancel();
				}
			}
			else if (dailyBonusOn)
			{
				GetComponent<UIController>().Themes();
				DailyBonusOff();
			}
			else if (IAPOn)
			{
				GetComponent<UIController>().Themes();
				InAppOff();
			}
		}
	}

	/// <summary>
	/// SettingsOff and SettingsOn write the same dailyBonusOn flag as the daily bonus methods, so
	/// Escape treats an open settings panel the same way.
	/// </summary>
	public void SettingsOff()
	{
		dailyBonusOn = false;
	}

	public void DailyBonusOn()
	{
		dailyBonusOn = true;
	}

	public void DailyBonusOff()
	{
		dailyBonusOn = false;
	}

	public void InAppOn()
	{
		IAPOn = true;
	}

	public void InAppOff()
	{
		IAPOn = false;
	}

	public void SettingsOn()
	{
		dailyBonusOn = true;
	}

	public void ShopOn()
	{
		shopOn = true;
		shop.SetActive(true);
	}

	public void ShopOff()
	{
		shopOn = false;
		shop.SetActive(false);
	}

	/// <summary>
	/// Starts Persistent.LoadASync on the object tagged LoadingCanvas only when SelectedLevel
	/// differs from the last load. For example, calls made with SelectedLevel 2, 2 and then 3
	/// trigger two loads.
	/// </summary>
	public void LoadThemeAsync()
	{
		GameObject loadingCanvas = GameObject.FindGameObjectWithTag("LoadingCanvas");
		if (AsyncTheme == -1)
		{
			loadingCanvas.GetComponent<Persistent>().LoadASync();
		}
		else if (AsyncTheme != PlayerPrefs.GetInt("SelectedLevel"))
		{
			loadingCanvas.GetComponent<Persistent>().LoadASync();
		}
		AsyncTheme = PlayerPrefs.GetInt("SelectedLevel");
	}

	/// <summary>
	/// The label shows a one-based theme number (SelectedTheme 0 shows "THEME 1"), while LevelList
	/// receives the zero-based index.
	/// </summary>
	public void ThemeSelected()
	{
		themeSelectionOn = false;
		levelSelectionOn = true;
		themeNameTXT.text = string.Format("{0} {1}", "THEME", PlayerPrefs.GetInt("SelectedTheme") + 1);
		themeSelect.SetActive(false);
		levelSelect.SetActive(true);
		characterSelec.gameObject.SetActive(false);
		carSelection.gameObject.SetActive(false);
		carSelectionOn = false;
		levelSelect.GetComponent<LevelList>().SetCurrentLevelList(PlayerPrefs.GetInt("SelectedTheme"));
	}

	/// <summary>
	/// Goes straight from level select to car selection; the character panel stays hidden.
	/// </summary>
	public void LevelSelected()
	{
		levelSelectionOn = false;
		levelSelect.SetActive(false);
		characterSelec.gameObject.SetActive(false);
		carSelection.gameObject.SetActive(true);
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", true);
		carSelection.CurrentCarGRPSet();
		carSelectionOn = true;
	}

	/// <summary>
	/// Returns to the theme screen. It refreshes the coin label from PlayerPrefs, replays the
	/// character intro animation and sets only themeSelectionOn among the navigation flags.
	/// </summary>
	public void LevelOn()
	{
		coins.text = string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
		charSelection.Play("BaseLayer.CharacterSelectionCome");
		levelSelect.SetActive(false);
		themeSelect.SetActive(true);
		characterSelec.gameObject.SetActive(false);
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", false);
		if (carSelection.gameObject.GetComponent<Animator>().playbackTime < carSelection.gameObject.GetComponent<Animator>().playbackTime * 0.1f)
		{
			carSelection.ResetCars();
			carSelection.gameObject.SetActive(false);
			carSelectionOn = false;
		}
		themeSelectionOn = true;
		levelSelectionOn = false;
		characterSelectionOn = false;
	}

	/// <summary>
	/// Returns to level select. It closes the car and upgrade panels and resets the displayed cars
	/// so the next visit starts fresh.
	/// </summary>
	public void LevelsOn()
	{
		levelSelect.SetActive(true);
		themeSelect.SetActive(false);
		characterSelec.gameObject.SetActive(false);
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", false);
		upgradeSelect.SetActive(false);
		carSelection.ResetCars();
		carSelection.gameObject.SetActive(false);
		themeSelectionOn = false;
		levelSelectionOn = true;
		characterSelectionOn = false;
		carSelectionOn = false;
	}

	/// <summary>
	/// Swaps the character panel for car selection and applies the colour mode to the current car
	/// group.
	/// </summary>
	public void CharacterSelected()
	{
		characterSelec.gameObject.SetActive(false);
		carSelection.gameObject.SetActive(true);
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", true);
		carSelection.CurrentCarGRPSet();
		carSelection.SetCarColorMode();
		characterSelectionOn = false;
		carSelectionOn = true;
	}

	/// <summary>
	/// Returns to the character panel and resets and hides the cars. It also clears
	/// levelSelectionOn so Escape does not jump back to themes.
	/// </summary>
	public void CharacterOn()
	{
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", false);
		characterSelec.gameObject.SetActive(true);
		characterSelec.CurrentCharacterGRPSet();
		carSelection.ResetCars();
		carSelection.gameObject.SetActive(false);
		characterSelectionOn = true;
		carSelectionOn = false;
		levelSelectionOn = false;
	}

	/// <summary>
	/// Commits the current car through SelectCurrent and slides in the upgrade panel. The car
	/// selection object stays active.
	/// </summary>
	public void CarSelected()
	{
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", false);
		carSelection.SelectCurrent();
		carSelectionOn = false;
		UpgradeOn = true;
		upgradeSelect.GetComponent<Animator>().SetBool("COME", true);
	}

	/// <summary>
	/// Goes back from the upgrade panel to car selection and reapplies the static and dynamic
	/// customisation. It also runs CharacterSelected, which hides the character panel and reapplies
	/// the car group and colour mode.
	/// </summary>
	public void CarOn()
	{
		charSelection.Play("BaseLayer.CharacterSelectionCome");
		upgradeSelect.GetComponent<Animator>().SetBool("COME", false);
		upgradeSelect.SetActive(false);
		carSelection.gameObject.SetActive(true);
		carSelection.CurrentCarGRPSet();
		carSelection.gameObject.GetComponent<Animator>().SetBool("COME", true);
		carSelection.SetBikeCustomization();
		carSelection.SetDynamicBikeCustomization();
		CharacterSelected();
		carSelection.SetCarColorMode();
		carSelectionOn = true;
		UpgradeOn = false;
	}

	/// <summary>
	/// Destroys the NSDK object first. Outside the editor it then kills the current process
	/// directly; inside the editor it calls Application.Quit.
	/// </summary>
	public void GameExit()
	{
		Destroy(NSDK.instance.gameObject);
		if (!Application.isEditor)
		{
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
		else
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Sets both themeSelectionOn and levelSelectionOn. Because Update checks themeSelectionOn
	/// first, the next Escape opens the exit window again.
	/// </summary>
	public void QuitCancel()
	{
		quit = false;
		themeSelect.SetActive(true);
		ExitWin.SetActive(false);
		themeSelectionOn = true;
		levelSelectionOn = true;
	}

	/// <summary>
	/// The character switch buttons are enabled and made interactable only while the character
	/// panel animates in. CharSelectionGo turns them off again.
	/// </summary>
	public void CharSelectionCome()
	{
		charSelection.SetBool("COME", true);
		for (int i = 0; i < characterSwitch.Length; i++)
		{
			characterSwitch[i].enabled = true;
			characterSwitch[i].interactable = true;
		}
	}

	public void CharSelectionGo()
	{
		charSelection.SetBool("COME", false);
		for (int i = 0; i < characterSwitch.Length; i++)
		{
			characterSwitch[i].interactable = false;
			characterSwitch[i].enabled = false;
		}
	}

	/// <summary>
	/// Order matters: coins, theme and vehicle are filled first, then the upgrade IDs for the same
	/// car number, so TDLog_CusomizeUpgrade sends one consistent snapshot.
	/// </summary>
	public void TDinfo()
	{
		currentCoins = PlayerPrefs.GetInt("Coins");
		ThemeSelected(PlayerPrefs.GetInt("SelectedLevel"));
		if (PlayerPrefs.GetInt("CharacterID") <= 2)
		{
			carNumber = PlayerPrefs.GetInt("SelectedCar");
		}
		else
		{
			carNumber = PlayerPrefs.GetInt("SelectedCocroachCar", 0);
		}
		CarSelected(carNumber);
		VehicleUpgradeData(carNumber);
		CarBodypartUpgradeData();
	}

	/// <summary>
	/// IDs 0, 1 and 2 have their own names. Every other value, including negatives, maps to the
	/// mountain theme.
	/// </summary>
	private void ThemeSelected(int id)
	{
		if (id == 0)
		{
			currentTheme = "NEIGHBOURHOOD THEME";
		}
		else if (id == 1)
		{
			currentTheme = "CITY THEME";
		}
		else if (id == 2)
		{
			currentTheme = "JUNGLE THEME";
		}
		else
		{
			currentTheme = "MOUNTAIN THEME";
		}
	}

	/// <summary>
	/// The car list is chosen by CharacterID (0 to 2 versus higher). An ID outside the listed range
	/// leaves currentVehicle unchanged from its previous value.
	/// </summary>
	private void CarSelected(int id)
	{
		if (PlayerPrefs.GetInt("CharacterID") <= 2)
		{
			if (id == 0)
			{
				currentVehicle = "OGGY CAR ONE ";
			}
			else if (id == 1)
			{
				currentVehicle = "OGGY CAR TWO";
			}
			else if (id == 2)
			{
				currentVehicle = "OGGY CAR THREE";
			}
			else if (id == 3)
			{
				currentVehicle = "OGGY CAR FOUR";
			}
			else if (id == 4)
			{
				currentVehicle = "OGGY CAR FIVE";
			}
			else if (id == 5)
			{
				currentVehicle = "OGGY CAR SIX";
			}
			else if (id == 6)
			{
				currentVehicle = "OGGY CAR SEVEN";
			}
			else if (id == 7)
			{
				currentVehicle = "OGGY CAR EIGHT";
			}
			else if (id == 8)
			{
				currentVehicle = "OGGY CAR NINE";
			}
			else if (id == 9)
			{
				currentVehicle = "OGGY CAR TEN";
			}
			else if (id == 10)
			{
				currentVehicle = "OGGY CAR ELEVEN";
			}
			else if (id == 11)
			{
				currentVehicle = "OGGY CAR TWELVE";
			}
			else if (id == 12)
			{
				currentVehicle = "OGGY CAR THIRTEEN";
			}
		}
		else if (id == 0)
		{
			currentVehicle = "COCKROACHES CAR ONE";
		}
		else if (id == 1)
		{
			currentVehicle = "COCKROACHES CAR TWO";
		}
		else if (id == 2)
		{
			currentVehicle = "COCKROACHES CAR THREE";
		}
		else if (id == 3)
		{
			currentVehicle = "COCKROACHES CAR FOUR";
		}
	}

	/// <summary>
	/// Upgrade levels are keyed by the zero-based car index; for example, car 3 reads Engine3,
	/// Suspension3, Speed3 and Fuel3.
	/// </summary>
	private void VehicleUpgradeData(int id)
	{
		engineID = PlayerPrefs.GetInt("Engine" + id);
		suspensionID = PlayerPrefs.GetInt("Suspension" + id);
		speedID = PlayerPrefs.GetInt("Speed" + id);
		fuelID = PlayerPrefs.GetInt("Fuel" + id);
	}

	/// <summary>
	/// Body part keys use a one-based car number; for example, SelectedCar 0 reads Wheel1ID and
	/// CarColor1ID.
	/// </summary>
	private void CarBodypartUpgradeData()
	{
		int carKeyNumber = PlayerPrefs.GetInt("SelectedCar") + 1;
		wheelID = PlayerPrefs.GetInt("Wheel" + carKeyNumber + "ID");
		bodyColorID = PlayerPrefs.GetInt("CarColor" + carKeyNumber + "ID");
	}
}
