/*
 * Drives level scenes through the test engine host and checks the race from start to finish:
 * start-up text and tutorial, pedals, distance and checkpoints, coins and fuel, crash, revive,
 * win, menus, upgrades and camera. Each test begins with Game.StartLevel or Game.Reset. It then
 * advances simulated time with Game.Run and reads UI text, PlayerPrefs keys and recorded plugin
 * calls. The MoveTo and Crash helpers stand in for driving and dying, so position-driven logic
 * runs without real physics. Every test ends by asserting Debug.errors is empty, so any error
 * logged during the run fails it.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Events = SydaTec.NAZARASDK.Analytics;

public class RaceTests
{
    /// <summary>
    /// Teleports the car to world x, then runs 0.1 s so distance, checkpoint and wall logic react
    /// to the new position. Example: car at 40, MoveTo(115) adds 75 to the parent's x and leaves y
    /// and z unchanged.
    /// </summary>
    static void MoveTo(float x)
    {
        // The parent is shifted by the gap rather than setting the car's own position, so the car
        // keeps its local offset inside its parent.
        Game.PlayerCar.parent.position += new Vector3(x - Game.PlayerCar.position.x, 0, 0);
        Game.Run(0.1f);
    }

    /// <summary>
    /// Kills the run, then waits 1.5 s so the crash menus that the callers assert on have time to
    /// appear.
    /// </summary>
    static void Crash(GameManager game)
    {
        game.StartDead();
        Game.Run(1.5f);
    }

    /// <summary>
    /// Reads the rendered text of a TextMeshProUGUI on the same object; used for localized fields
    /// whose visible text comes from a phrase.
    /// </summary>
    static string Text(Component c) => c.GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void StartShowsLevelAndCoinsLightsTheStartThenDrainsFuelOrWaitsForTheTutorial()
    {
        Game.Reset();
        PlayerPrefs.SetInt("Coins", 350);
        PlayerPrefs.SetInt("LevelNumber", 2);
        LevelScene.Register();
        // The saved level index is 2, so the expected "Level 3" shows the display counts from one.
        SceneManager.LoadScene("Level0");
        Game.Run(1);
        var game = GameManager.instance;
        // The translation is added after load, and setting PhraseName afterwards makes the field
        // pick it up.
        Lean.Localization.LeanLocalization.AddTranslation("English", "LevelID", "Level {0}");
        game.levelIDtext.PhraseName = "LevelID";
        Assert.Equal("Level 3", Text(game.levelIDtext));
        Assert.Equal("350", game.CoinTXT.text);
        Assert.True(game.trafficLight.activeSelf);

        // After 2.5 s the tutorial appears, time is frozen and the race has not started yet.
        Game.Run(2.5f);
        Assert.True(game.tutorial.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(game.gameStarted);

        // Finishing the tutorial starts the race, and fuel begins to drain below 100 within a
        // second.
        game.TutorialComplete();
        Game.Run(1);
        Assert.True(game.gameStarted && game.messageAnim.gameObject.activeSelf && game.TotalFuel < 100);
        // Uses Unity's bool conversion, so this passes once the tutorial component is destroyed.
        Assert.False(game.tutorial);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PedalsDriveAndStopTheCarAndReleasesPlayTheirClips()
    {
        Game.StartLevel();
        var input = CarInput.instance;
        var body = Game.PlayerCar.GetComponent<Rigidbody2D>();
        input.Gas(); Game.Run(1);
        // The speed is sampled just after release so the next check can prove the car coasts down
        // from above 5 units/s.
        input.ReleaseAccelerate();
        float v = body.velocity.x;
        Game.Run(1);
        Assert.True(!input.accelerateOn && v > 5 && body.velocity.x < v);
        // Three seconds of braking must carry the car past a stop into reverse, which gives a
        // negative x velocity.
        input.Brake(); Game.Run(3);
        Assert.True(input.brakeOn && body.velocity.x < 0);
        input.ReleaseGasBrake();
        v = body.velocity.x;
        Game.Run(1);
        Assert.True(!input.brakeOn && body.velocity.x > v);
        // The two release methods must play the first two carAudios clips, in that order, on
        // carAcceleratingSound.
        input.CarAccelerationReleaseAudio();
        input.CarBrakeReleaseAudio();
        Assert.Equal(input.carAudios.Take(2), input.carAcceleratingSound.played);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void DistanceFollowsTheCarSavesMilestonesCountsDownAndWallsOffDrivingBack()
    {
        var game = Game.StartLevel();
        PlayerPrefs.SetInt("FirstTimePlayed0", 1);
        MoveTo(115);
        // The distance text and the remaining-record text are both driven by the car's x after
        // MoveTo.
        Assert.Equal("100", game.DistanceTXT.text);
        Assert.Equal("515 m", game.LastRecord.text);
        MoveTo(215);
        // CurrentLevel counts milestones passed: 1 after reaching 215 here and 4 after reaching
        // 815 below.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        // Driving back to 150 must not lower the distance text, which keeps the furthest value
        // (215), and must raise the blocking wall behind the car.
        MoveTo(150);
        var wall = game.blockWall.GetComponent<BoxCollider2D>();
        Assert.Equal("215", game.DistanceTXT.text);
        Assert.True(wall.enabled);
        // The wall sits at x = 115, behind the car at 150; returning to 200 disables its collider
        // again.
        Assert.Equal(115, game.blockWall.transform.position.x);
        MoveTo(200);
        Assert.False(wall.enabled);
        MoveTo(815);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        // Passing 800 saves 800 as the best distance for theme 0, and the record text then reads
        // "185 m".
        Assert.Equal(800, PlayerPrefs.GetInt("milesBest0"));
        Assert.Equal("185 m", game.LastRecord.text);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CoinsAwardsAndFuelPickupsCountAndAwardsAreDroppedAfterACrash()
    {
        var game = Game.StartLevel();
        // One AddCoin call updates the counter, plays the first motu voice clip and plays the coin
        // sound exactly once.
        game.AddCoin(5);
        Assert.Equal("5", game.CoinTXT.text);
        Assert.Equal(new[] { game.motuvoice[0] }, game.motuSound.played);
        Assert.Single(game.coinSound.played);
        // The award is delayed by 0.5 s; after 1.1 s its 50 coins are added and the award
        // animation flag is on, and one more second turns the flag off.
        game.AwardIfNotOut(50, "BackFlip", 0.5f);
        Game.Run(1.1f);
        Assert.Equal("55", game.CoinTXT.text);
        Assert.Equal("+50", game.awardedText.text);
        Assert.Equal("BackFlip", Text(game.awardedMsg));
        Assert.Equal(true, game.awardAnimator.values["Award"]);
        Game.Run(1);
        Assert.Equal(false, game.awardAnimator.values["Award"]);
        // TotalFuel reads exactly 40 after adding 40, and the pickup sound plays once.
        game.AddFuel(40);
        Assert.Equal(40, game.TotalFuel);
        Assert.Single(game.fuelSound.played);
        game.SaveCoinsToDisk();
        Assert.Equal(55, PlayerPrefs.GetInt("Coins"));
        // An award queued with no delay and then a crash: the coin text stays at 55, so awards
        // pending at death are dropped.
        game.AwardIfNotOut(50, "BackFlip", 0);
        game.StartDead();
        Game.Run(2);
        Assert.Equal("55", game.CoinTXT.text);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void FuelTurnsTheNeedleWarnsLowStopsTheRunWhenEmptyAndBuysALongerTank()
    {
        var game = Game.StartLevel();
        game.TotalFuel = 50;
        Game.Run(1);
        // The needle angle is 180 - 1.8 × fuel; at 50 fuel that is 90°, checked to one decimal
        // place.
        Assert.Equal(180 - 1.8f * game.TotalFuel, game.fuelNeedle.transform.eulerAngles.z, 1);
        game.TotalFuel = 20;
        Game.Run(0.1f);
        // At 20 fuel the alarm plays on loop and the low-fuel banner shows.
        Assert.True(game.fuelAlarm.isPlaying && game.fuelAlarm.loop && game.lowFuel.activeSelf);
        // A bare "{0}" phrase makes the localized field show only its formatted argument, so the
        // raw revive cost can be read.
        game.carResetvalue.PhraseName = "{0}";
        CarInput.instance.Gas();
        // With the gas held, nearly empty fuel must end the run within a second: the gas is
        // released, the revive menu shows, the alarm stops and time freezes.
        game.TotalFuel = 0.05f;
        Game.Run(1);
        Assert.True(game.fuelFinished && game.youLostMenu.activeSelf && !game.fuelAlarm.isPlaying);
        Assert.False(CarInput.instance.accelerateOn);
        Assert.Equal("200", Text(game.carResetvalue));
        Assert.Equal("OutOfFuel", Text(game.gameOver));
        Assert.Equal(0, Time.timeScale);

        // With no coins the upgrade does nothing; after adding 500 it costs 400 (500 → 100), sets
        // Fuel0 to 1 and FuelTime to 0.3, and shows the second upgrade marker.
        game.UpgradeFuelTime();
        Assert.Equal(0, PlayerPrefs.GetInt("Fuel0"));
        game.AddCoin(500);
        game.UpgradeFuelTime();
        Assert.Equal(1, PlayerPrefs.GetInt("Fuel0"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0.3f, game.FuelTime);
        Assert.True(game.fuelUpgradeUI[1].activeSelf);
        // A third call with only 100 coins left leaves both the level and the coins unchanged.
        game.UpgradeFuelTime();
        Assert.Equal((1, 100), (PlayerPrefs.GetInt("Fuel0"), PlayerPrefs.GetInt("Coins")));
        // A freshly loaded level reads FuelTime 0.3 again, taking it from the saved Fuel0.
        SceneManager.LoadScene("Level1");
        Game.Run(0.1f);
        game = GameManager.instance;
        Assert.Equal(0.3f, game.FuelTime);
        // At level 3 a further upgrade leaves Fuel0 at 3 even with 500 coins.
        PlayerPrefs.SetInt("Fuel0", 3);
        game.AddCoin(400);
        game.UpgradeFuelTime();
        Assert.Equal(3, PlayerPrefs.GetInt("Fuel0"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CrashOffersReviveFrom500mElseGameOverAndWritesScores()
    {
        var game = Game.StartLevel();
        // A crash at 315 goes straight to game over with no revive offer.
        MoveTo(315);
        Crash(game);
        Assert.True(game.gameOverWin.activeSelf && !game.youLostMenu.activeSelf && !game.gamePlay.activeSelf);
        Assert.Equal("315", game.currentDistanceTXTPRO.text);
        Assert.Equal("315", game.bestDistanceTXTPRO.text);
        Assert.Equal("VILLAGE", game.themeNameSetTXTPRO.text);
        // The best score is stored as 300 and the same 300 is posted to the leaderboard, along
        // with a single achievement.
        Assert.Equal(300, PlayerPrefs.GetFloat("VillageTheme_BestScore"));
        Assert.Equal(("YOUR_LEADERBOARD_ID", 300), GPAndroid.scores.Single());
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_10" }, GPAndroid.achievements);

        game = Game.StartLevel(1);
        game.carResetvalue.PhraseName = "{0}";
        // With a video ad reported available and 250 coins, a crash at 515 offers a revive at cost
        // 200 with both the coin and ad buttons usable.
        AndroidJavaObject.answers["isVideoAdAvailable"] = true;
        game.AddCoin(250);
        MoveTo(515);
        Crash(game);
        Assert.True(game.youLostMenu.activeSelf && !game.gameOverWin.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetFloat("VillageTheme_BestScore"));
        Assert.Equal("200", Text(game.carResetvalue));
        Assert.Equal(game.buttonOn, game.coinReviveButton.GetComponent<Image>().color);
        Assert.True(game.watchingAddButton.GetComponent<Button>().interactable);
        Assert.Equal("SaveOggy", Text(game.gameOver));
        Assert.Equal("Revive", Text(game.reviveMessage));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RevivesPayCoinsOrWatchAnAdAndBringTheCarBackAtTheLastCheckpoint()
    {
        var game = Game.StartLevel();
        game.carResetvalue.PhraseName = "{0}";
        // A revive costs 200 here, so 300 coins drop to 100.
        game.AddCoin(300);
        // Passing 200 first sets the checkpoint that the revive returns to.
        MoveTo(200);
        MoveTo(515);
        Crash(game);
        game.ReviveOnCoin();
        Assert.Equal("100", game.CoinTXT.text);
        Assert.True(!game.isDead && game.gameStarted && game.gamePlay.activeSelf && !game.youLostMenu.activeSelf);
        // The last road requested from the spawner is 2, matching the checkpoint at 200.
        Assert.Equal(2, GameObject.FindGameObjectWithTag("RoadSpawner").GetComponent<ZippySequencial>().roadsAsked.Last());
        // DeathReviveReady puts the car back at x = 200 with the distance text and a full tank
        // restored.
        game.DeathReviveReady();
        Game.Run(0.5f);
        Assert.Equal(200, Game.PlayerCar.position.x);
        Assert.Equal("200", game.DistanceTXT.text);
        Assert.Equal(100, game.TotalFuel, 0);
        MoveTo(515);
        Assert.Equal("515", game.DistanceTXT.text);

        Crash(game);
        // The second crash costs 400, double the first; with only 100 coins the coin revive is
        // refused and its button greys out.
        Assert.Equal("400", Text(game.carResetvalue));
        game.ReviveOnCoin();
        Assert.True(game.isDead);
        Assert.Equal(game.buttonOff, game.coinReviveButton.GetComponent<Image>().color);
        game.AddCoin(300);
        // At 400 coins CheckCoinsforRevive turns the coin button back on.
        game.CheckCoinsforRevive();
        Assert.Equal(game.buttonOn, game.coinReviveButton.GetComponent<Image>().color);
        game.youLostMenu.SetActive(false);
        game.gameForceAd.SetActive(true);
        // ShowRevive swaps the forced-ad panel back to the revive menu.
        game.ShowRevive();
        Assert.True(game.youLostMenu.activeSelf && !game.gameForceAd.activeSelf);
        game.GotRevived();
        Assert.False(game.youLostMenu.activeSelf);
        game.ReviveWatchingAds();
        Assert.False(game.isDead);

        // Running out of fuel and then reviving by ad refills the tank to 100, unfreezes time and
        // hides the menu.
        game.TotalFuel = 0.05f;
        Game.Run(1);
        game.ReviveWatchingAds();
        Assert.True(!game.fuelFinished && game.TotalFuel == 100 && Time.timeScale == 1 && !game.youLostMenu.activeSelf);
        game.TotalFuel = 0.05f;
        Game.Run(1);
        // The third loss shows a revive cost of 800, so the cost doubles after each revive.
        Assert.Equal("800", Text(game.carResetvalue));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void FinishSavesProgressUnlocksTheNextThemeAndShowsTheWinWindowWithStarsAndAnAd()
    {
        var game = Game.StartLevel(5);
        PlayerPrefs.SetInt("LevelNumber", 5);
        // Emptying the fuel and reviving by ad brings the run into the post-revive state before
        // the finish.
        game.TotalFuel = 0.05f;
        Game.Run(1);
        game.ReviveWatchingAds();
        // Plugin calls are cleared so the check at the end sees only calls made by the finish.
        AndroidJavaObject.calls.Clear();
        MoveTo(LevelScene.FinishX);
        Assert.True(game.levelCompleted && !game.gamePlay.activeSelf);
        Assert.Equal(2000, PlayerPrefs.GetFloat("VillageTheme_BestScore"));
        // Finishing level 5 selects theme 1, resets LevelNumber to 0, moves SelectedLevel to 6 and
        // records the unlocked theme name.
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedTheme"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal(6, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel61"));
        Assert.Equal("TOWN THEME", PlayerPrefs.GetString("ThemeUnlocked"));
        // The win window appears only after 3 s; by then the home button group is selected for
        // input and the car body is static.
        Game.Run(3);
        Assert.True(game.youWinMenu.activeSelf && game.winHome.activeSelf && !game.winButtonGRP.activeSelf);
        Assert.Equal(game.winHome.GetComponentInChildren<Button>().gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Assert.Equal(RigidbodyType2D.Static, Game.PlayerCar.GetComponent<Rigidbody2D>().bodyType);
        var win = game.youWinMenu.GetComponentInChildren<WinGame>();
        Assert.Equal(new[] { true, true, false }, win.stars.Select(s => s.activeSelf));
        // Two of three stars are shown and saved under the theme_level_StarCount key.
        Assert.Equal(2, PlayerPrefs.GetInt("0_5_StarCount"));
        Assert.Equal(LevelScene.FinishX.ToString(), win.distanceTXT.text);
        // The last plugin call after the finish preloads a rewarded video.
        Assert.Equal("loadMoPubRewardedVideo", AndroidJavaObject.calls.Last().method);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RestartRespawnsTheRunOrReloadsTheSceneAndLogsTheMenuEvents()
    {
        var game = Game.StartLevel();
        MoveTo(315);
        Crash(game);
        var oldCar = Game.PlayerCar;
        // FastRestart destroys the old car and, within 3 s, spawns a new one near the start with a
        // full tank and the race running.
        game.FastRestart();
        Game.Run(3);
        Assert.True(!oldCar && Game.PlayerCar.position.x < 20 && game.gameStarted && !game.isDead);
        Assert.True(game.gamePlay.activeSelf && !game.gameOverWin.activeSelf && game.TotalFuel > 99);
        // The spawner's last road request is -1 after a restart, unlike the checkpoint index asked
        // for on revive.
        Assert.Equal(-1, GameObject.FindGameObjectWithTag("RoadSpawner").GetComponent<ZippySequencial>().roadsAsked.Last());
        MoveTo(115);
        Assert.Equal("100", game.DistanceTXT.text);

        Events.events.Clear();
        game.GoRetry();
        game.GoPaused();
        game.GoHome();
        game.GoBack();
        // GoRetry logs a retry plus a new session, GoPaused logs a pause, and both GoHome and
        // GoBack log the two race-end events.
        Assert.Equal(new[] { "Retry", "Game_Start_Session", "Game_Pause", "Race_End", "Race_End_Extend", "Race_End", "Race_End_Extend" },
            Events.events.Select(e => e.action));
        Assert.Equal("1", Events.events[0].param["Retry_Amount"]);

        var ui = Object.FindObjectOfType<UIController>();
        // Retrying from the pause menu reloads the scene, giving a new GameManager, and resets
        // time to normal speed.
        ui.Paused();
        ui.Retry();
        EngineHost.Step();
        Assert.True(GameManager.instance != game && Time.timeScale == 1);
        game = GameManager.instance;
        Object.FindObjectOfType<UIController>().NextButton();
        EngineHost.Step();
        Assert.True(GameManager.instance != game && SceneManager.GetActiveScene().name == "Level0");
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Presses Escape and steps one frame so the key is seen by Update handlers.
    /// </summary>
    static void Escape()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
    }

    [Fact]
    public void BackKeyPausesClosesTheShopStepsThroughTheCrashMenusAndGoesHomeAfterTheFinish()
    {
        var game = Game.StartLevel();
        var ui = Object.FindObjectOfType<UIController>();
        Escape();
        // The back key toggles pause, freezing time, and pressing it again resumes.
        Assert.True(ui.pausedGame && ui.pause.activeSelf && Time.timeScale == 0);
        Escape();
        Assert.True(!ui.pausedGame && Time.timeScale == 1);
        game.ShowStore();
        // Opening the store fills the first price label with "500".
        Assert.Equal("500", game.shop.GetComponent<InAppPriceSet>().priceTXT[0].text);
        Escape();
        Assert.True(!game.shop.activeSelf && !ui.pausedGame);
        game.AddCoin(70);
        // An application pause saves the 70 coins to PlayerPrefs and puts the game into its paused
        // state.
        EngineHost.Pause(true);
        Assert.True(ui.pausedGame);
        Assert.Equal(70, PlayerPrefs.GetInt("Coins"));
        Escape();
        // Quitting logs the session-end event and sets First_Race_End.
        Application.Quit();
        Assert.Equal("Game_End_Session", Events.events.Last().action);
        Assert.Equal(1, PlayerPrefs.GetInt("First_Race_End"));

        MoveTo(515);
        Crash(game);
        game.youLostMenu.SetActive(false);
        game.gameForceAd.SetActive(true);
        // From the crash menus, back goes from the forced-ad panel to the revive menu, then to
        // game over.
        Escape();
        Assert.True(game.youLostMenu.activeSelf && !game.gameForceAd.activeSelf);
        Escape();
        Assert.True(game.gameOverWin.activeSelf && !game.youLostMenu.activeSelf);

        game.ReviveWatchingAds();
        MoveTo(LevelScene.FinishX);
        EngineHost.RegisterScene("MainMenu", () => { });
        // After the finish, back with time frozen loads MainMenu and restores time to 1; the extra
        // step lets the scene load finish.
        Time.timeScale = 0;
        Escape();
        EngineHost.Step();
        Assert.Equal(("MainMenu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void UpgradeOffersCheckForAVideoAtTheMilestoneAndUpgradeTheCar()
    {
        var game = Game.StartLevel();
        var car = Game.PlayerCar.GetComponent<CarController>();
        // A video ad is reported available, and Engine0 is preset to 1.
        AndroidJavaObject.answers["isVideoAdAvailable"] = true;
        PlayerPrefs.SetInt("Engine0", 1);
        MoveTo(815);
        MoveTo(1015);
        // Of the two milestones passed, only one asks the plugin whether a video is available.
        Assert.Single(AndroidJavaObject.calls, c => c.method == "isVideoAdAvailable");
        // With a video available the upgrade offer freezes time; choosing the engine upgrade sets
        // motorPower to 28 and resumes.
        game.UpgardeTime();
        Assert.Equal(0, Time.timeScale);
        game.CarEngineUpgrade();
        Assert.True(car.motorPower == 28 && Time.timeScale == 1);
        // The speed upgrade sets maxSpeed to 18, and the combo upgrade then sets it to 21.
        game.CarSpeedUpgrade();
        Assert.Equal(18, car.maxSpeed);
        game.CarComboUpgrade();
        Assert.Equal(21, car.maxSpeed);
        // With no answers left the offer is skipped, and UpgardeTime sets time back to 1 instead
        // of freezing it.
        AndroidJavaObject.answers.Clear();
        Time.timeScale = 0;
        game.UpgardeTime();
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CameraFollowsTheCarInTheThemeColourZoomsAndIsReleasedAtTheFinish()
    {
        Game.StartLevel();
        var cam = Camera.main;
        var follow = cam.GetComponent<SmoothFollow2D>();
        CarInput.instance.Gas();
        Game.Run(1);
        // While driving, the camera keeps the car at 30% of the viewport width.
        Assert.Equal(0.3f, cam.WorldToViewportPoint(Game.PlayerCar.position).x, 2);
        follow.themeColors[0] = new Color32(10, 20, 30, 255);
        // ResetCam applies theme colour 0 as the camera background.
        follow.ResetCam();
        Game.Run(0.1f);
        Assert.Equal((Color)follow.themeColors[0], cam.backgroundColor);
        follow.ZoomIn();
        // ZoomIn sets the orthographic size to 12.7, and ZoomOut makes it smaller.
        Assert.Equal(12.7f, cam.orthographicSize, 3);
        follow.ZoomOut();
        Assert.True(cam.orthographicSize < 12.7f);
        // After the finish the camera stops following, and its x stays fixed for the next second.
        MoveTo(LevelScene.FinishX);
        float x = cam.transform.position.x;
        Game.Run(1);
        Assert.Equal(x, cam.transform.position.x);
        Assert.Empty(Debug.errors);
    }
}
