// The start: does the engine's part for one level. It loads the level the way Persistent does,
// holds the gas as a player would after the start lights, and prints what the HUD shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        LevelScene.Register();
        // An unset SelectedLevel reads as 0, which gives Level0. The load is only queued and is
        // carried out at the end of the Step below.
        SceneManager.LoadScene("Level" + PlayerPrefs.GetInt("SelectedLevel"));
        EngineHost.Step();

        var game = GameManager.instance;
        float nextPrint = 0;
        // Real time is the sum of the steps at 0.02 s each, so the 600 s cap allows 30000 frames.
        while (Time.realtimeSinceStartup < 600 && !game.youWinMenu.activeSelf && !game.gameOverWin.activeSelf && !game.youLostMenu.activeSelf)
        {
            // Dismisses the tutorial whenever it is showing with the game paused.
            if (game.tutorial && game.tutorial.gameObject.activeSelf && Time.timeScale == 0) game.TutorialComplete();
            // Presses the gas once the game has started, and only while it is not already held.
            if (game.gameStarted && !CarInput.instance.accelerateOn) CarInput.instance.Gas();
            EngineHost.Step();
            if (Time.time >= nextPrint)
            {
                Console.WriteLine($"{Time.time,6:F1}s  distance {game.DistanceTXT.text,4} m  coins {game.CoinTXT.text}  fuel {game.TotalFuel:F1}  record {game.LastRecord.text}");
                // Prints on game time, every 5 s from 0, and prints nothing new while timeScale is
                // 0.
                nextPrint += 5;
            }
        }
        // 50 more frames, one second of real time, run after the loop ends and before the results
        // are read.
        for (int i = 0; i < 50; i++) EngineHost.Step();
        if (!game.youWinMenu.activeSelf)
        {
            Console.WriteLine("The run ended before the finish.");
            return 1;
        }
        var win = game.youWinMenu.GetComponentInChildren<WinGame>();
        int stars = 0;
        foreach (var star in win.stars) if (star.activeSelf) stars++;
        Console.WriteLine($"Level complete: distance {win.distanceTXT.text} m, coins {win.coinsTXT.text}, stars {stars}");
        // SelectedTheme must be 0 to 3, and any other value throws.
        string theme = new[] { "VillageTheme", "TownTheme", "JungleTheme", "HillsTheme" }[PlayerPrefs.GetInt("SelectedTheme")];
        Console.WriteLine($"Saved: LevelNumber {PlayerPrefs.GetInt("LevelNumber")}, SelectedLevel {PlayerPrefs.GetInt("SelectedLevel")}, {theme} best score {PlayerPrefs.GetFloat(theme + "_BestScore")}");
        PlayerPrefs.Save();
        return 0;
    }
}
