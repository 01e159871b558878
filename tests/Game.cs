// Test helpers: a fresh engine per test, with its saved data in a temporary folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>Forgets every object, preference, scene and recorded call, and sends saved files to a new temporary folder.</summary>
    public static void Reset()
    {
        var folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        EngineHost.Reset();
        UnityEngine.Random.InitState(1);
        Debug.errors.Clear();
        AndroidJavaObject.calls.Clear();
        AndroidJavaObject.answers.Clear();
        SydaTec.NAZARASDK.Analytics.events.Clear();
        GPAndroid.scores.Clear();
        GPAndroid.achievements.Clear();
    }

    /// <summary>Loads a level as Persistent does, past its first-level tutorial, and runs it until the start lights are done.</summary>
    public static GameManager StartLevel(int level = 0)
    {
        Reset();
        PlayerPrefs.SetInt("SelectedLevel", level);
        PlayerPrefs.SetInt("FirstTutorialOn", 1);
        LevelScene.Register();
        SceneManager.LoadScene("Level" + level);
        Run(3.5f);
        return GameManager.instance;
    }

    /// <summary>Runs frames for this much real time.</summary>
    public static void Run(float seconds, float step = 0.02f)
    {
        for (float t = 0; t < seconds; t += step) EngineHost.Step(step);
    }

    public static Transform PlayerCar => GameObject.FindGameObjectWithTag("Player").transform;
}
