/*
 * Checks the services around a race: the intro video, the two loading canvases, screenshot
 * sharing, local notifications, ad start-up, campaign observers and the screenshot movie recorder.
 * Fresh resets the game and registers 24 stub level scenes that only count how often they are
 * built, so tests can count real level loads. LoadingCanvas builds a scene holding just a canvas
 * with the component under test and returns that component. Native plugin traffic is checked
 * through AndroidJavaObject.calls and preset through AndroidJavaObject.answers.
 */
using System.IO;
using System.Linq;
using SydaTec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// A shared counter of stub level builds; Fresh zeroes it, and the loading tests compare it to
    /// expected load counts.
    /// </summary>
    static int levelBuilds;

    static void Fresh()
    {
        Game.Reset();
        levelBuilds = 0;
        // Registers Level0 to Level23, each adding one to the counter and creating a single object
        // named "Level".
        for (int i = 0; i < 24; i++) EngineHost.RegisterScene("Level" + i, () => { levelBuilds++; new GameObject("Level"); });
    }

    static T LoadingCanvas<T>(string scene, string tag = "Untagged") where T : MonoBehaviour
    {
        EngineHost.RegisterScene(scene, () =>
        {
            // The tag lets code that finds the loader by tag locate it; LevelScene.Fill then sets
            // up the component's fields.
            var go = new GameObject(scene) { tag = tag };
            go.AddComponent<CanvasGroup>();
            go.AddComponent<Canvas>();
            LevelScene.Fill(go.AddComponent<T>());
        });
        SceneManager.LoadScene(scene);
        // One step builds the loaded scene, so FindObjectOfType finds the new component.
        EngineHost.Step();
        return Object.FindObjectOfType<T>();
    }

    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void IntroFadesOutAndShowsTheMainMenuWhenTheVideoStops()
    {
        Fresh();
        EngineHost.RegisterScene("MainMenu", () => new GameObject("Menu"));
        EngineHost.RegisterScene("Intro", () =>
        {
            var go = new GameObject("Intro");
            go.AddComponent<VideoPlayer>();
            LevelScene.Fill(go.AddComponent<SwitchToMainMenu>());
        });
        SceneManager.LoadScene("Intro");
        Game.Run(3);
        Assert.Equal("Intro", Scene);
        // After 3 s the scene is still the intro, and the fade image is almost fully transparent.
        Assert.InRange(GameObject.Find("fadeOutIMG").GetComponent<Image>().color.a, 0f, 0.05f);

        // Stopping the video switches to MainMenu within 0.1 s.
        Object.FindObjectOfType<VideoPlayer>().Stop();
        Game.Run(0.1f);
        Assert.Equal("MainMenu", Scene);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void LoadingCanvasPreloadsShowsRetriesAndSurvivesTheMenu()
    {
        Fresh();
        PlayerPrefs.SetInt("SelectedLevel", 2);
        var loader = LoadingCanvas<Persistent>("MainMenu", "LoadingCanvas");
        var group = loader.GetComponent<CanvasGroup>();
        var canvas = loader.GetComponent<Canvas>();
        var bar = loader.transform.Find("progress").GetComponent<Slider>();

        // Two async requests for the same level build it only once; the bar waits at 0.9 and the
        // scene stays on MainMenu until Load.
        loader.LoadASync();
        loader.LoadASync();
        Game.Run(0.5f);
        Assert.Equal(("MainMenu", 0.9f), (Scene, bar.value));

        group.alpha = 0;
        // Load makes the canvas fully visible and activates Level2.
        loader.Load();
        Assert.Equal(1, group.alpha);
        Game.Run(0.5f);
        Assert.Equal(("Level2", 1), (Scene, levelBuilds));

        // Unload hides the canvas and sets justLoadedGame; ResetLoading makes it invisible but
        // enabled again.
        loader.Unload();
        EngineHost.Step();
        Assert.False(canvas.enabled);
        Assert.True(loader.justLoadedGame);
        loader.ResetLoading();
        Assert.Equal((0f, true), (group.alpha, canvas.enabled));

        Time.timeScale = 0;
        // Retry restores normal time, shows the canvas and fills the bar gradually; it builds the
        // level once more.
        loader.Retry();
        Assert.Equal((1f, 1f), (group.alpha, Time.timeScale));
        Game.Run(0.06f);
        Assert.InRange(bar.value, 0.01f, 0.1f);
        Game.Run(0.1f);
        Assert.Equal(2, levelBuilds);
        loader.LoadGame();
        Game.Run(0.1f);
        Assert.Equal(("Level2", 3, 0.9f), (Scene, levelBuilds, bar.value));

        // The MainMenu scene builds a new loader, but only the first one survives.
        SceneManager.LoadScene("MainMenu");
        Game.Run(0.04f);
        Assert.Equal(loader, Object.FindObjectsOfType<Persistent>().Single());
        PlayerPrefs.SetInt("SelectedLevel", 5);
        // Requesting level 5 and then level 2 builds both, raising the count by two, and Level2
        // ends up active.
        loader.LoadASync();
        PlayerPrefs.SetInt("SelectedLevel", 2);
        loader.LoadASync();
        loader.Load();
        Game.Run(0.1f);
        Assert.Equal(("Level2", 5), (Scene, levelBuilds));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void EmptyLoaderLoadsTheLevelAfterItsWaitAndRetries()
    {
        Fresh();
        PlayerPrefs.SetInt("SelectedLevel", 3);
        var loader = LoadingCanvas<EmptyPersistent>("Loading");
        var group = loader.GetComponent<CanvasGroup>();
        var canvas = loader.GetComponent<Canvas>();
        var bar = loader.transform.Find("progress").gameObject;
        // This loader never shows a progress bar.
        Assert.False(bar.activeSelf);

        // Unload hides the canvas within 0.6 s.
        loader.Unload();
        Game.Run(0.6f);
        Assert.False(canvas.enabled);
        loader.ResetLoading();
        Assert.Equal((0f, true), (group.alpha, canvas.enabled));
        loader.Load();
        Assert.Equal(1, group.alpha);
        LoadsLevel3After(0.4f);

        loader = LoadingCanvas<EmptyPersistent>("Loading");
        group = loader.GetComponent<CanvasGroup>();
        group.alpha = 0;
        Game.Run(0.5f);
        loader.Retry();
        Assert.Equal(1, group.alpha);
        LoadsLevel3After(0.5f);

        // LoadGame reaches Level3 within 0.1 s, adding a third build.
        LoadingCanvas<EmptyPersistent>("Loading").LoadGame();
        Game.Run(0.1f);
        Assert.Equal(("Level3", 3), (Scene, levelBuilds));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Checks that Level3 appears after the given wait: still on Loading at seconds - 0.1, on
    /// Level3 by seconds + 0.2.
    /// </summary>
    static void LoadsLevel3After(float seconds)
    {
        Game.Run(seconds - 0.1f);
        Assert.Equal("Loading", Scene);
        Game.Run(0.3f);
        Assert.Equal("Level3", Scene);
    }

    [Fact]
    public void ScreenshotIsShownSharedAndBackToGame()
    {
        Game.StartLevel();
        AndroidJavaObject.answers["currentActivity"] = new AndroidJavaObject("activity");
        var social = GameObject.FindGameObjectWithTag("UIcanvas").GetComponent<SocialControl>();
        var snapshot = GameObject.Find("snapShotIMG").GetComponent<Image>();
        var gameCanvas = GameObject.Find("gameCanvas");
        gameCanvas.SetActive(false);

        // The capture runs over a frame and produces a sprite the size of the screen.
        social.ButtonTakeScreenShotAndShare();
        EngineHost.Step();
        Assert.Equal((Screen.width, Screen.height), (snapshot.sprite.texture.width, snapshot.sprite.texture.height));

        // Sharing writes one .jpg to persistent storage, then gets the current activity and starts
        // an activity through the plugin.
        social.shareScreen();
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.jpg"));
        Assert.Contains(AndroidJavaObject.calls, c => c.className == "com.unity3d.player.UnityPlayer" && c.method == "currentActivity");
        Assert.Contains(AndroidJavaObject.calls, c => c.className == "activity" && c.method == "startActivity");

        int back = 0;
        // A counting handler checks that ButtonBackToGame raises OnBackToGame once; it is removed
        // afterwards so later tests don't see it.
        SocialControl.SocialHandler count = () => back++;
        SocialControl.OnBackToGame += count;
        social.ButtonBackToGame();
        SocialControl.OnBackToGame -= count;
        Assert.Equal((true, 1), (gameCanvas.activeSelf, back));
        AndroidJavaObject.answers.Clear();
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void NotificationsKeepTheirIdsAndNewIdsAvoidCancelledOnes()
    {
        Fresh();
        AndroidLocalNotifier.SendNotification("Fuel", "Full", "big", "small", "sub", "ticker", "sound", 60);
        var sent = AndroidJavaObject.calls.Last();
        // Sending passes nine arguments; the ninth is the notification id, which is kept in
        // indexList.
        Assert.Equal(("com.pluginvendor.notification_plugin.EasyLocalNotification", "sendNotification", 9), (sent.className, sent.method, sent.args.Length));
        int id = (int)sent.args[8];
        Assert.Equal(new[] { id }, PlayerPrefsX.GetIntArray("indexList"));

        // Cancelling passes the saved ids, deletes indexList and moves the ids to oldList.
        AndroidLocalNotifier.CancelNotification();
        Assert.Equal("CancelNotification", AndroidJavaObject.calls.Last().method);
        Assert.Equal(new[] { id }, AndroidJavaObject.calls.Last().args[0]);
        Assert.False(PlayerPrefs.HasKey("indexList"));
        Assert.Equal(new[] { id }, PlayerPrefsX.GetIntArray("oldList"));

        // A fixed seed makes the next id reproducible; the new id must differ from the cancelled
        // one.
        UnityEngine.Random.InitState(1);
        AndroidLocalNotifier.SendNotification("Fuel", "Full", "big", "small", "sub", "ticker", "sound", 60);
        Assert.NotEqual(id, (int)AndroidJavaObject.calls.Last().args[8]);
    }

    [Fact]
    public void AdsStartWithPermissionAndCallbacksAndSurviveTheLevelLoad()
    {
        Fresh();
        var activity = new AndroidJavaObject("activity");
        AndroidJavaObject.answers["currentActivity"] = activity;
        EngineHost.RegisterScene("MainMenu", () =>
        {
            new GameObject("MoPub").AddComponent<MoPubObject>();
            new GameObject("NAD").AddComponent<NAD>();
        });
        SceneManager.LoadScene("MainMenu");
        Game.Run(0.04f);
        var calls = AndroidJavaObject.calls;
        // Start-up turns on the permission dialog, asks for permission with the current activity
        // and an observer, and then initializes ads once.
        Assert.Contains(calls, c => c.method == "setPermissionDialog" && (bool)c.args[0]);
        Assert.Contains(calls, c => c.method == "askPermission" && c.args[0] == activity && c.args[1] is AskPermissionObserver);
        var init = calls.Single(c => c.className == "com.beltarix.mopub.NSDKMoPub$MoPubMediation" && c.method == "init");
        Assert.Equal(activity, init.args[0]);
        Assert.IsType<InterstitialCallback>(init.args[2]);
        // A closed-video callback with true sets the reward flag.
        RewardData.willReward = false;
        ((VideoCallback)init.args[1]).Invoke("onVideoClosed", true);
        Assert.True(RewardData.willReward);

        // Both ad objects stay alive after Level0 loads.
        SceneManager.LoadScene("Level0");
        Game.Run(0.04f);
        Assert.True(MoPubObject.instance != null && NAD.instance != null);

        AndroidJavaObject.answers.Clear();
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CampaignObserversClearOnCreationAndStoreWhatJavaSends()
    {
        // Each new observer clears the shared static data, while Invoke stores exactly what the
        // Java side sends.
        var campaigns = new CampaignAvailabilityObserver();
        campaigns.Invoke("onCampaignAvailable", true, "{\"id\":1}");
        Assert.Equal((true, "{\"id\":1}"), (CampaignAvailabilityObserver.campaignData.isCampaignAvailable, CampaignAvailabilityObserver.campaignData.campaignJSON));
        new CampaignAvailabilityObserver();
        Assert.Equal((false, ""), (CampaignAvailabilityObserver.campaignData.isCampaignAvailable, CampaignAvailabilityObserver.campaignData.campaignJSON));

        new UpcomingCampaignsObserver().Invoke("onResponse", "[1]");
        Assert.Equal("[1]", UpcomingCampaignsObserver.upcomingJSON);
        new UpcomingCampaignsObserver();
        Assert.Equal("", UpcomingCampaignsObserver.upcomingJSON);
    }

    [Fact]
    public void ScreenshotMovieSetsCaptureRateAndMakesAFreshFolder()
    {
        Fresh();
        var folder = Path.Combine(Application.persistentDataPath, "movie");
        Directory.CreateDirectory(folder);
        // Each new recorder makes a fresh folder with the next number appended: "movie1", then
        // "movie2".
        foreach (var expected in new[] { "1", "2" })
        {
            new GameObject("Movie").AddComponent<ScreenshotMovie>().folder = folder;
            EngineHost.Step();
            Assert.True(Directory.Exists(folder + expected));
        }
        // The recorder fixes the capture frame rate at 25.
        Assert.Equal(25, Time.captureFramerate);
        Assert.Empty(Debug.errors);
    }
}
