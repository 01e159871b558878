// The main menu and its screens, on a menu scene built here with what its scripts look up.
using System;
using System.Linq;
using System.Reflection;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using TD = SydaTec.NAZARASDK.Analytics;

public class MenuTests
{
    /// <summary>Loads "MainMenu": the canvas with CharacterSelection and UIController and their screens, NAD, NSDK and the loading canvas.</summary>
    static CharacterSelection Menu(bool hindi = false)
    {
        EngineHost.RegisterScene("MainMenu", () =>
        {
            new GameObject("NAD").AddComponent<NAD>();
            new GameObject("NSDK").AddComponent<SydaTec.NAZARASDK.NSDK>();
            var loading = new GameObject("LoadingCanvas") { tag = "LoadingCanvas" };
            loading.AddComponent<CanvasGroup>();
            loading.AddComponent<Canvas>();
            LevelScene.Fill(loading.AddComponent<Persistent>());
            var m = new GameObject("MenuCanvas").AddComponent<CharacterSelection>();
            m.characters = new bool[4];
            m.activateHindiAudio = hindi;
            LevelScene.Fill(m);
            var ui = m.gameObject.AddComponent<UIController>();
            ui.switchOn = Color.white;
            ui.switchOff = Color.red;
            LevelScene.Fill(ui);
            LevelScene.Fill(m.levelSelect.AddComponent<LevelList>());
            LevelScene.Fill(m.characterSelec);
            LevelScene.Fill(m.carSelection);
            LevelScene.Fill(m.carSelection.dynamicCar);
            foreach (var go in new[] { ui.settings, m.carSelection.gameObject, m.upgradeSelect, m.creditCanvas }) go.AddComponent<Animator>();
            // Hidden at load so the menu opens on the theme screen with no exit prompt.
            foreach (var go in new[] { m.levelSelect, m.creditCanvas, Get<GameObject>(m, "ExitWin") }) go.SetActive(false);
            // A one-second clip so the exit prompt has something to record as played.
            m.bobDialougeOnExit.clip = AudioClip.Create("bob", 44100, 1, 44100, false);
        });
        SceneManager.LoadScene("MainMenu");
        Game.Run(0.04f);
        return CharacterSelection.instance;
    }

    /// <summary>
    /// Reflection over public and private instance fields; an unknown name makes GetField return
    /// null so GetValue throws, and a wrong T fails the cast.
    /// </summary>
    static T Get<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    /// <summary>
    /// True while a panel is told to come in, false once it is sent away.
    /// </summary>
    static bool Come(Component c) => (bool)c.GetComponent<Animator>().values["COME"];

    /// <summary>
    /// The step lets the Escape press reach the menu's update before the caller checks the screens.
    /// </summary>
    static void Back()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
    }

    [Fact]
    public void OpeningTheMenuDropsLockedChoicesWritesTheAudioFlagAndLogsTheHomeScreenFirstOnce()
    {
        Game.Reset();
        // CharacterID 2 and SelectedCar 3 are not unlocked on this first opening, so the menu is
        // expected to drop both back to 0.
        PlayerPrefs.SetInt("CharacterID", 2);
        PlayerPrefs.SetInt("SelectedCar", 3);
        Menu(hindi: true);
        Assert.Equal((0, 0, 1), (PlayerPrefs.GetInt("CharacterID"), PlayerPrefs.GetInt("SelectedCar"), PlayerPrefs.GetInt("HindiAudioOn")));

        // With UnlockCharacter2 and UnlockPlayerCar3 set, the same choices survive the next
        // opening.
        PlayerPrefs.SetInt("CharacterID", 2);
        PlayerPrefs.SetInt("UnlockCharacter2", 1);
        PlayerPrefs.SetInt("SelectedCar", 3);
        PlayerPrefs.SetInt("UnlockPlayerCar3", 1);
        Menu();
        Assert.Equal((2, 3, 0), (PlayerPrefs.GetInt("CharacterID"), PlayerPrefs.GetInt("SelectedCar"), PlayerPrefs.GetInt("HindiAudioOn")));
        // Over both openings the first-visit event is logged once, then plain Homescreen, and
        // nothing else.
        Assert.Equal(new[] { "First_Homescreen", "Homescreen" }, TD.events.Select(e => e.action));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ScreensFollowTheButtonsFromThemeToLevelsCarsCharactersAndUpgrades()
    {
        Game.Reset();
        var m = Menu();
        // Theme index 1 is expected to show as THEME 2, one past the index.
        PlayerPrefs.SetInt("SelectedTheme", 1);
        PlayerPrefs.SetInt("SelectedLevel71", 1);
        m.ThemeSelected();
        Assert.Equal("THEME 2", m.themeNameTXT.text);
        Assert.True(m.levelSelect.activeSelf && !m.themeSelect.activeSelf);
        // With SelectedLevel71 at 1, only the second of the three level buttons is expected to be
        // interactable.
        Assert.Equal(new[] { false, true, false }, m.levelSelect.GetComponent<LevelList>().levelButtons.Select(b => b.interactable));

        var cars = m.carSelection;
        PlayerPrefs.SetInt("SelectedCar", 1);
        // Picking a level goes to the car screen showing only the car stored in SelectedCar.
        m.LevelSelected();
        Assert.True(cars.playerCarGRP[1].activeSelf && !cars.playerCarGRP[0].activeSelf && !m.levelSelect.activeSelf && Come(cars));

        PlayerPrefs.SetInt("CharacterID", 2);
        // Choosing a rider hides the car screen and shows the rider stored in CharacterID;
        // confirming returns to cars.
        m.CharacterOn();
        Assert.True(m.characterSelec.characterGRP[2].activeSelf && !m.characterSelec.characterGRP[0].activeSelf && !cars.gameObject.activeSelf);
        m.CharacterSelected();
        Assert.True(cars.gameObject.activeSelf && !m.characterSelec.gameObject.activeSelf);

        m.CarSelected();
        Assert.True(Come(m.upgradeSelect.transform) && !Come(cars));
        // Part prefs carry the car index plus one: SelectedCar 1 reads Wheel2ID and CarColor2ID,
        // which select wheelSprites[1] and carMaterials[2].
        PlayerPrefs.SetInt("Wheel2ID", 1);
        PlayerPrefs.SetInt("CarColor2ID", 2);
        m.CarOn();
        Assert.True(cars.gameObject.activeSelf && Come(cars) && !m.upgradeSelect.activeSelf);
        Assert.Same(cars.wheelSprites[1], cars.dynamicCar.FrontWheel.sprite);
        Assert.Same(cars.carMaterials[2], cars.dynamicCar.Body.sharedMaterial);

        m.LevelsOn();
        Assert.True(m.levelSelect.activeSelf && !cars.gameObject.activeSelf);
        PlayerPrefs.SetInt("Coins", 40);
        // Leaving levels lands on themes, refreshes the coin label from the Coins pref and puts
        // the rider animator in its come state.
        m.LevelOn();
        Assert.True(m.themeSelect.activeSelf && !m.levelSelect.activeSelf);
        Assert.Equal("40", m.coins.text);
        Assert.Equal("BaseLayer.CharacterSelectionCome", Get<Animator>(m, "charSelection").currentState);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ChoosingARiderSavesItForTheLevelAndShowsItsShapeAndNameLater()
    {
        Game.Reset();
        var m = Menu();
        // Each entry is a select method, the CharacterID it should save and the name label;
        // SelectMotu comes last, so id 0 is the final choice.
        foreach (var (select, id, name) in new (Action, int, string)[] { (m.SelectPatlu, 1, "OLIVIA"), (m.SelectJohnTheDon, 2, "JACK"), (m.SelectChingam, 3, "COCROACHES"), (m.SelectMotu, 0, "OGGY") })
        {
            select();
            Assert.Equal(id, PlayerPrefs.GetInt("CharacterID"));
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == id), m.characters);
            // The name label changes between 0.1 and 0.2 s after the choice, not at once.
            Game.Run(0.1f);
            Assert.NotEqual(name, m.characterName.text);
            Game.Run(0.1f);
            Assert.Equal(name, m.characterName.text);
            // Each rider owns a shape and a colour set, paired motu 0, patlu 1, johnTheDon 2,
            // chingam 3, and only the chosen pair is shown.
            Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 3 }.Select(i => i == id), new[] { m.motuShape, m.motuColorSet, m.patluShape, m.patluColorSet,
                m.johnTheDonShape, m.johnTheDonColorSet, m.chingamShape, m.chingamColorSet }.Select(o => o.activeSelf));
        }
        Assert.True(m.motuShape.activeSelf);

        PlayerPrefs.SetInt("CharacterID", 2);
        m.SetPlayer();
        Assert.True(m.characters[2] && !m.characters[0]);
        // Go locks every character switch button, disabled and not interactable, and Come unlocks
        // them all.
        m.CharSelectionGo();
        Assert.All(m.characterSwitch, b => Assert.False(b.enabled || b.interactable));
        m.CharSelectionCome();
        Assert.All(m.characterSwitch, b => Assert.True(b.enabled && b.interactable));
        Assert.True(Come(Get<Animator>(m, "charSelection")));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void BackKeyClosesCreditsPromptsExitStepsBackAndLeavesPanelsForTheThemes()
    {
        Game.Reset();
        // Lets the exit prompt find an interstitial ready, so opening it asks to show one.
        AndroidJavaObject.answers["isInterstitialAdAvailable"] = true;
        var m = Menu(hindi: true);
        var exit = Get<GameObject>(m, "ExitWin");
        m.OpenCredit();
        Back();
        // Closing credits waits for their animation, hence the 0.6 s before checking.
        Game.Run(0.6f);
        Assert.False(m.creditCanvas.activeSelf || exit.activeSelf);

        // On the theme screen Back opens the exit prompt, and with activateHindiAudio set the exit
        // dialogue plays once; Back again closes the prompt.
        Back();
        Assert.True(exit.activeSelf && !m.themeSelect.activeSelf);
        Assert.Contains(AndroidJavaObject.calls, c => c.method == "showMoPubInterstitial");
        Assert.Single(m.bobDialougeOnExit.played);
        Back();
        Assert.True(m.themeSelect.activeSelf && !exit.activeSelf);

        m.ThemeSelected();
        m.LevelSelected();
        // From the car screen Back steps to levels, then to themes.
        Back();
        Assert.True(m.levelSelect.activeSelf && !m.carSelection.gameObject.activeSelf);
        Back();
        Assert.True(m.themeSelect.activeSelf && !m.levelSelect.activeSelf);

        var ui = m.GetComponent<UIController>();
        // With the shop tab holding the daily bonus or in-app panel, the first Back returns to the
        // adventure tab and only the second opens the exit prompt; QuitCancel closes it for the
        // next pass.
        foreach (Action open in new Action[] { m.DailyBonusOn, m.InAppOn })
        {
            ui.Shop();
            open();
            Back();
            Assert.True(ui.adventure.activeSelf && !ui.shop.activeSelf && !exit.activeSelf);
            Back();
            Assert.True(exit.activeSelf);
            m.QuitCancel();
        }

        Application.isEditor = true;
        m.GameExit();
        Application.isEditor = false;
        AndroidJavaObject.answers.Remove("isInterstitialAdAvailable");
        // After one frame the NSDK instance is expected gone and the application quitting.
        EngineHost.Step();
        Assert.False(SydaTec.NAZARASDK.NSDK.instance);
        Assert.True(Application.isQuitting);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CreditsComeOverTheThemesAndGoAfterTheirAnimation()
    {
        Game.Reset();
        var m = Menu();
        m.OpenCredit();
        // Credits come in over the still-visible themes; the themes are hidden only once the 0.8 s
        // animation has run.
        Assert.True(m.creditCanvas.activeSelf && Come(m.creditCanvas.transform) && m.themeSelect.activeSelf);
        Game.Run(0.8f);
        Assert.False(m.themeSelect.activeSelf);
        m.CloseCredit();
        // Closing shows themes at once but leaves the credit canvas up until its exit animation
        // ends.
        Assert.True(m.themeSelect.activeSelf && m.creditCanvas.activeSelf && !Come(m.creditCanvas.transform));
        Game.Run(0.6f);
        Assert.False(m.creditCanvas.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ThemePreloadIsHeldOnTheLoadingCanvasUntilTheLevelStarts()
    {
        Game.Reset();
        int builds = 0;
        // Counts builds of the level scene that SelectedLevel 3 points the theme load at.
        EngineHost.RegisterScene("Level3", () => builds++);
        PlayerPrefs.SetInt("SelectedLevel", 3);
        var m = Menu();
        m.LoadThemeAsync();
        // Calling twice must not start two loads; the single build counted later shows that.
        m.LoadThemeAsync();
        Game.Run(1);
        Assert.Equal(0, builds);
        // Progress stops at 0.9 while the load is held, which is where a Unity async load waits
        // while scene activation is not yet allowed.
        Assert.Equal(0.9f, Get<Slider>(Persistent.instance, "progress").value, 3);
        // Load releases the held load, and one frame later the scene is built exactly once.
        Persistent.instance.Load();
        EngineHost.Step();
        Assert.Equal(1, builds);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CustomizeLogCarriesCoinsThemeCarAndParts()
    {
        Game.Reset();
        var m = Menu();
        PlayerPrefs.SetInt("Coins", 750);
        PlayerPrefs.SetInt("SelectedLevel", 1);
        PlayerPrefs.SetInt("SelectedCar", 2);
        PlayerPrefs.SetInt("Wheel3ID", 4);
        PlayerPrefs.SetInt("CarColor3ID", 5);
        // TDinfo gathers the current prefs and TDLog_CusomizeUpgrade logs them; the pair runs
        // again after the rider changes.
        m.TDinfo();
        m.TDLog_CusomizeUpgrade();
        PlayerPrefs.SetInt("CharacterID", 3);
        PlayerPrefs.SetInt("SelectedCocroachCar", 1);
        m.TDinfo();
        m.TDLog_CusomizeUpgrade();
        var logs = TD.events.Where(e => e.action == "CusomizeUpgrade").Select(e => e.param).ToList();
        // Part names follow the same car-plus-one keys: SelectedCar 2 reads Wheel3ID 4 and
        // CarColor3ID 5, giving Wheel4 and CarColor5.
        Assert.Equal(("750", "CITY THEME", "OGGY CAR THREE", "Wheel4", "CarColor5"),
            (logs[0]["CurrentCoins"], logs[0]["Currentworld"], logs[0]["CurrentVehicleSelected"], logs[0]["PartUpgraded"], logs[0]["ColourChanged"]));
        // With CharacterID 3 the vehicle label comes from SelectedCocroachCar instead; both labels
        // name the car one past its index, 2 as THREE and 1 as TWO.
        Assert.Equal("COCKROACHES CAR TWO", logs[1]["CurrentVehicleSelected"]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void MenuTabsShowOnePanelAndSettingsOpenAndClose()
    {
        Game.Reset();
        var ui = Menu().GetComponent<UIController>();
        var panels = new[] { ui.adventure, ui.shop, ui.character, ui.car };
        var tabs = new[] { ui.themeTab, ui.shopTab, ui.characterTab, ui.carTab };
        var open = new Action[] { ui.Themes, ui.Shop, ui.Character, ui.Car };
        for (int i = 0; i < 4; i++)
        {
            open[i]();
            Assert.Equal(Enumerable.Range(0, 4).Select(j => j == i), panels.Select(p => p.activeSelf));
            // The open tab takes switchOff (red, set in Menu) and the others switchOn (white).
            Assert.Equal(Enumerable.Range(0, 4).Select(j => j == i ? Color.red : Color.white), tabs.Select(t => t.color));
        }
        var anim = ui.settings.GetComponent<Animator>();
        ui.Settings();
        Assert.True(ui.settings.activeSelf && anim.enabled && Come(anim));
        // A second Settings call sends the panel away; it and its Animator are disabled only after
        // the 0.6 s exit.
        ui.Settings();
        Assert.False(Come(anim));
        Game.Run(0.6f);
        Assert.False(ui.settings.activeSelf || anim.enabled);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ThemeSelectionGoesToCarsOnlyForActiveThemesAndOpensOneUpgradeAtATime()
    {
        Game.Reset();
        var t = new GameObject("ThemeSelection").AddComponent<ThemeSelection>();
        LevelScene.Fill(t);
        foreach (var go in new[] { t.carGRP, t.engineUpdateGRP, t.gripUpdateGRP, t.suspensionUpdateGRP, t.speedUpdateGRP }) go.SetActive(false);
        // The city theme opens cars only once cityActive is set; the hill theme is expected to
        // open them with no such flag.
        t.SelectCityTheme();
        Assert.False(t.carGRP.activeSelf);
        t.cityActive = true;
        t.SelectCityTheme();
        Assert.True(t.carGRP.activeSelf && !t.themeGRP.activeSelf);
        t.BacktoThemefromCar();
        Assert.True(t.themeGRP.activeSelf && !t.carGRP.activeSelf);
        t.SelectHillTheme();
        Assert.True(t.carGRP.activeSelf);

        t.ButtonEngineOn();
        // Grip is ignored while the engine upgrade is open; closing engine lets speed open, one
        // group at a time.
        t.ButtonGripOn();
        Assert.True(t.engineUpdateGRP.activeSelf && !t.gripUpdateGRP.activeSelf);
        t.ButtonEngineOff();
        t.ButtonSpeedOn();
        Assert.True(t.speedUpdateGRP.activeSelf && !t.engineUpdateGRP.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CarArrowsWrapShowTheLockedTintAndOnlyAnOpenCarIsKept()
    {
        Game.Reset();
        PlayerPrefs.SetInt("UnlockPlayerCar2", 1);
        var m = Menu();
        var cars = m.carSelection;
        var locked = cars.playerCarGRP[1].AddComponent<SpriteRenderer>();
        m.CarOn();
        // Stepping back from the first car wraps to car 2.
        cars.ChangeCar(-1);
        Assert.True(cars.playerCarGRP[2].activeSelf && !cars.playerCarGRP[0].activeSelf);
        m.CarSelected();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCar"));

        m.CarOn();
        // CarOn now opens at the saved car 2; two steps forward wrap through 0 to 1, which shows
        // lockedColor.
        cars.ChangeCar(1);
        cars.ChangeCar(1);
        Assert.True(cars.playerCarGRP[1].activeSelf && !cars.playerCarGRP[0].activeSelf);
        Assert.Equal(cars.lockedColor, locked.color);
        // Selecting a locked car keeps the saved SelectedCar at 2.
        m.CarSelected();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCar"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void DailyBonusPaysEachNewDayAndOffersThatDaysCarButtonAndTheTimerWaitsThreeHours()
    {
        Game.Reset();
        // Storing yesterday's date under this key is what makes a payment due on the next Open.
        PlayerPrefs.SetString("BlahBlahBlackSheep", DateTime.Today.AddDays(-1).ToString("d"));
        // The expected buttons go 5 on this day and 0 on the next, so with VEHICLE_KEY 4 the
        // offered car steps by one and wraps over the six buttons.
        PlayerPrefs.SetInt(DailyBonus.VEHICLE_KEY, 4);
        Button[] cars = null;
        DailyBonus Open()
        {
            var bonus = new GameObject("DailyBonus").AddComponent<DailyBonus>();
            // The private array is sized to six before Fill, which puts a button in each slot.
            typeof(DailyBonus).GetField("carButtons", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bonus, new Button[6]);
            LevelScene.Fill(bonus);
            cars = Get<Button[]>(bonus, "carButtons");
            foreach (var b in cars)
            {
                b.gameObject.AddComponent<Image>();
                new GameObject("ImageCoin", typeof(Image)).transform.SetParent(b.transform);
                new GameObject("TextMeshProDay", typeof(TextMeshProUGUI)).transform.SetParent(b.transform);
            }
            // One frame lets the bonus check the date and pay.
            EngineHost.Step();
            return bonus;
        }
        Assert.Equal("3200", Open().coinText.text);
        Assert.Equal(Enumerable.Range(0, 6).Select(i => i == 5), cars.Select(b => b.interactable));
        Open();
        // A second Open on the same day pays nothing and offers no button: 3200 stays 3200, and
        // backdating again pays 100 more.
        Assert.Equal(3200, PlayerPrefs.GetInt("Coins"));
        Assert.All(cars, b => Assert.False(b.interactable));
        PlayerPrefs.SetString("BlahBlahBlackSheep", DateTime.Today.AddDays(-1).ToString("d"));
        Open();
        Assert.Equal(3300, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(Enumerable.Range(0, 6).Select(i => i == 0), cars.Select(b => b.interactable));

        Assert.True(DateTimeManager.IsButtonEnabled());
        DateTimeManager.SetStartTimeOfButtonClick();
        Assert.False(DateTimeManager.IsButtonEnabled());
        // A click stamped three hours ago in UTC with the yyyyMMddHHmmss format re-enables the
        // button.
        PlayerPrefs.SetString("ButtonClickedOn", DateTime.UtcNow.AddHours(-3).ToString("yyyyMMddHHmmss"));
        Assert.True(DateTimeManager.IsButtonEnabled());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PaddleLayoutSwitchesAndIsSaved()
    {
        Game.Reset();
        PlayerPrefs.SetInt("SwipeControl", 1);
        var go = new GameObject("Controls");
        // Inactive until the colours and images exist, so the component's wake uses them.
        go.SetActive(false);
        var s = go.AddComponent<SwitchControl>();
        s.switchOn = Color.green;
        s.switchOff = Color.red;
        LevelScene.Fill(s);
        s.leftSwitch.AddComponent<Image>();
        s.rightSwitch.AddComponent<Image>();
        go.SetActive(true);
        // SwipeControl 1 selects the left layout: left switch switchOn, right switchOff, left
        // paddle white; RightControlOn flips the switches and stores 0.
        Assert.Equal((Color.green, Color.red, Color.white), (s.leftSwitch.GetComponent<Image>().color, s.rightSwitch.GetComponent<Image>().color, s.leftPaddle.color));
        s.RightControlOn();
        Assert.Equal((Color.red, Color.green, Color.white), (s.leftSwitch.GetComponent<Image>().color, s.rightSwitch.GetComponent<Image>().color, s.rightPaddle.color));
        Assert.Equal(0, PlayerPrefs.GetInt("SwipeControl"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PreviewCarCarriesTheSelectedRiderUntilHidden()
    {
        Game.Reset();
        var m = Menu();
        var prefabs = new GameObject("Prefabs");
        // An inactive parent keeps the rider templates from waking; only their clones are spawned
        // onto the car.
        prefabs.SetActive(false);
        GameObject Rider(string name)
        {
            var rider = new GameObject(name);
            rider.transform.SetParent(prefabs.transform);
            var hip = new GameObject("Hip", typeof(SpriteRenderer));
            hip.transform.SetParent(rider.transform);
            var joints = rider.AddComponent<CharacterConnection>();
            joints.hipConnection = hip.AddComponent<HingeJoint2D>();
            joints.hipSpring = hip.AddComponent<SpringJoint2D>();
            return rider;
        }
        PlayerPrefs.SetInt("CharacterID", 1);
        var car = new GameObject("PreviewCar");
        car.SetActive(false);
        var body = car.AddComponent<Rigidbody2D>();
        var ui = car.AddComponent<CharacterSpawnerUI>();
        (ui.oggy, ui.olivia, ui.jack, ui.johntheDon) = (Rider("Oggy"), Rider("Olivia"), Rider("Jack"), Rider("Don"));
        ui.characterSelectioncontroller = m.gameObject;
        ui.hipPosition = new GameObject("HipPosition").transform;
        ui.hipPosition.position = new Vector3(1, 2, 0);
        ui.changableMat = new Material();
        car.SetActive(true);

        var rider = ui.charac;
        var joints = rider.GetComponent<CharacterConnection>();
        var sprite = rider.GetComponentInChildren<SpriteRenderer>();
        Assert.True(m.characters[1]);
        Assert.Equal(("Olivia(Clone)", car.transform, new Vector3(1, 2, 0)), (rider.name, rider.transform.parent, rider.transform.position));
        Assert.True(joints.hipConnection.connectedBody == body && joints.hipSpring.connectedBody == body);
        sprite.material = new Material();
        // ResetCharacterColor puts changableMat back on the rider sprite after it was swapped.
        ui.ResetCharacterColor();
        Assert.Same(ui.changableMat, sprite.sharedMaterial);

        // GameOverPhysics frees the rider: hinge detached and both joints off, with the car's drag
        // set to 1.
        ui.GameOverPhysics();
        Assert.True(joints.hipConnection.connectedBody == null && !joints.hipConnection.enabled && !joints.hipSpring.enabled);
        Assert.Equal(1f, body.drag);
        car.SetActive(false);
        // Hiding the car removes the spawned rider by the next frame.
        EngineHost.Step();
        Assert.False(rider);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ShopButtonsWindowsAndSoundsDoWhatTheirFilesSay()
    {
        Game.Reset();
        var go = new GameObject("BuyButton");
        go.SetActive(false);
        var buy = go.AddComponent<BuyRentButtonControl>();
        LevelScene.Fill(buy);
        buy.imageGreen.color = new Color(1, 0.5f, 0, 1);
        go.SetActive(true);
        // MakeInActive halves every channel of the green image, (1, 0.5, 0, 1) to (0.5, 0.25, 0,
        // 0.5), greys the price text and blocks clicks; MakeActive brings back the colour it had.
        buy.MakeInActive();
        Assert.Equal((false, new Color(0.5f, 0.25f, 0, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0.5f)), (buy.button.interactable, buy.imageGreen.color, buy.textPrice.color));
        buy.MakeActive();
        Assert.Equal((true, new Color(1, 0.5f, 0, 1)), (buy.button.interactable, buy.imageGreen.color));

        var window = new GameObject("GotIt").AddComponent<GotItWindowControl>();
        LevelScene.Fill(window);
        window.gameObject.SetActive(false);
        // WindowCome(1) shows the window with carImages[1]; after WindowGo it is switched off
        // within 5.1 s.
        GotItWindowControl.instance.WindowCome(1);
        Assert.True(window.gameObject.activeSelf && Come(Get<Animator>(window, "anim")));
        Assert.Same(Get<Sprite[]>(window, "carImages")[1], Get<Image>(window, "socCarImage").sprite);
        window.WindowGo();
        Assert.False(Come(Get<Animator>(window, "anim")));
        Game.Run(5.1f);
        Assert.False(window.gameObject.activeSelf);

        // Hindi hides the more-games button at creation; switching to English and calling
        // SetMoreGamesVisibility shows it.
        LeanLocalization.CurrentLanguage = "Hindi";
        var moreGames = new GameObject("MoreGames").AddComponent<ManageMoreGamesButton>();
        Assert.False(moreGames.gameObject.activeSelf);
        LeanLocalization.CurrentLanguage = "English";
        moreGames.SetMoreGamesVisibility();
        Assert.True(moreGames.gameObject.activeSelf);

        var star = new GameObject("Star");
        star.SetActive(false);
        star.AddComponent<AudioSource>().clip = AudioClip.Create("star", 44100, 1, 44100, false);
        star.AddComponent<StarSoundOnEnable>();
        star.SetActive(true);
        star.SetActive(false);
        // Each enable plays the clip, so two enables give two plays.
        star.SetActive(true);
        Assert.Equal(2, star.GetComponent<AudioSource>().played.Count);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PlatformObjectsHideOnAndroidOnlyWhereMarked()
    {
        Game.Reset();
        var notAndroid = new GameObject("IOSOnly").AddComponent<OSControl>();
        var android = new GameObject("AndroidToo");
        android.SetActive(false);
        // Inactive while android is set, so the component first wakes with it.
        android.AddComponent<OSControl>().android = true;
        android.SetActive(true);
        var hidden = new GameObject("HideInAndroid", typeof(HideInAndroid));
        var shown = new GameObject("HideInIOSAndTV", typeof(HideInIOS), typeof(HideInTV));
        EngineHost.Step();
        // Unmarked OSControl hides its object, HideInAndroid destroys its own, and HideInIOS or
        // HideInTV leave theirs alone.
        Assert.False(notAndroid.gameObject.activeSelf || hidden);
        Assert.True(android.activeSelf && shown.activeSelf);

        new GameObject("BackgroundAudio", typeof(AudioSource)) { tag = "BackgroundAudio" };
        new GameObject("PlayerSpawn").AddComponent<PlayerSpawn>();
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void FrameRateIsSavedForTheDeviceAndColouredInGame()
    {
        Game.Reset();
        var device = new GameObject("DeviceFPS", typeof(TextMeshProUGUI), typeof(FPS));
        var inGame = new GameObject("GameFPS", typeof(TextMeshProUGUI));
        inGame.AddComponent<FPS>().gameUI = true;
        Game.Run(2.1f);
        // At the default step 2.1 s yields 50, so each frame is 0.02 s; the device counter hides
        // itself after saving.
        Assert.Equal(50, PlayerPrefs.GetInt("DeviceFPS"));
        Assert.False(device.activeSelf);
        Assert.True(inGame.activeSelf);
        Assert.Equal(("50.00", Color.green), (inGame.GetComponent<TextMeshProUGUI>().text, inGame.GetComponent<TextMeshProUGUI>().color));
        // Steps of 0.2 s mean 5 frames a second, which turns the in-game label red.
        Game.Run(2, 0.2f);
        Assert.Equal(Color.red, inGame.GetComponent<TextMeshProUGUI>().color);
        Time.timeScale = 0;
        Game.Run(1);
        Time.timeScale = 1;
        Game.Run(0.3f);
        Assert.Equal(("5.25", Color.red), (inGame.GetComponent<TextMeshProUGUI>().text, inGame.GetComponent<TextMeshProUGUI>().color));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SelectingAButtonMovesHighlightAndCursorAndAnUnlockChildHandsSelectionBack()
    {
        Game.Reset();
        var events = new GameObject("EventSystem").AddComponent<EventSystem>();
        var pointerControl = new GameObject("Pointer");
        pointerControl.SetActive(false);
        LevelScene.Fill(pointerControl.AddComponent<PointerControl>());
        var pointer = (RectTransform)pointerControl.transform.Find("pointer");
        var cursor = pointerControl.transform.Find("cursor");
        pointer.gameObject.AddComponent<Image>();
        pointerControl.SetActive(true);

        var panel = new GameObject("Panel");
        var play = new GameObject("Play", typeof(RectTransform), typeof(Button));
        play.transform.SetParent(panel.transform);
        play.transform.localPosition = new Vector3(30, 40, 0);
        var highlight = play.AddComponent<SelectionHighlight>();
        LevelScene.Fill(highlight);
        var unlock = play.transform.Find("buttonToPressOnSelection").gameObject.AddComponent<AfterUnlock>();
        EngineHost.Step();

        play.GetComponent<Button>().Select();
        // The highlight goes under the button's parent as first child, behind it, at 110 by 110
        // with bgSprite; the cursor goes last, in front.
        Assert.Equal((panel.transform, play.transform.position, 0), (pointer.parent, pointer.position, pointer.GetSiblingIndex()));
        Assert.Equal(new Vector2(110, 110), pointer.sizeDelta);
        Assert.Same(Get<Sprite>(highlight, "bgSprite"), pointer.GetComponent<Image>().sprite);
        Assert.Equal((panel.transform, play.transform.position, panel.transform.childCount - 1), (cursor.parent, cursor.position, cursor.GetSiblingIndex()));
        // One frame later the selection is handed to the buttonToPressOnSelection child.
        EngineHost.Step();
        Assert.Same(unlock.gameObject, events.currentSelectedGameObject);

        // Clicking that child, through AfterUnlock, hands the selection back to Play after a
        // frame.
        unlock.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();
        Assert.Same(play, events.currentSelectedGameObject);
        Assert.Empty(Debug.errors);
    }
}
