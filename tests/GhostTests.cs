/*
 * Checks that a run of the player's car is written to replay files and that a ghost built from one
 * plays it back. Each test starts a level, holds the gas through CarInput, advances simulated time
 * with Game.Run, and ends the run by death or the Return key before parsing files under
 * Application.persistentDataPath with JsonUtility. player.replay holds per-frame body, wheel and
 * joint poses as SN_CarData; the theme file under AI holds inputs and distance as SN_InputData.
 * Files, PlayerPrefs and the static recording flag outlive a test, so the last test restores the
 * flag.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GhostTests
{
    /// <summary>
    /// Per-theme input file; its distance field is what decides whether a later run may overwrite
    /// it.
    /// </summary>
    static string Replay => Application.persistentDataPath + "/AI/VillageTheme_player.replay";

    /// <summary>
    /// Only valid after Game.StartLevel, since it drives the live player car and then reads
    /// whatever that run left in the file.
    /// </summary>
    static SN_InputData DriveAndPressReturn(float seconds)
    {
        CarInput.instance.Gas();
        Game.Run(seconds);
        EngineHost.PressKey(KeyCode.Return);
        // One frame lets the Return press be handled before the file is read.
        EngineHost.Step();
        return JsonUtility.FromJson<SN_InputData>(File.ReadAllText(Replay));
    }

    [Fact]
    public void PlayerCarsRiderIsCapturedUntilDeath()
    {
        var game = Game.StartLevel();
        var rider = Game.PlayerCar.GetComponentInChildren<SN_CharacterBody>();
        Assert.Equal("Players", rider.transform.root.name);
        rider.knee.localRotation = Quaternion.Euler(0, 0, 30);
        CarInput.instance.Gas();
        Game.Run(2);
        // Death ends the run; the extra 0.2 s gives it frames to write player.replay before it is
        // read.
        game.StartDead();
        Game.Run(0.2f);

        var run = JsonUtility.FromJson<SN_CarData>(File.ReadAllText(Application.persistentDataPath + "/player.replay"));
        Assert.Empty(Debug.errors);
        Assert.True(run.carBodyPosition[^1].x > run.carBodyPosition[0].x + 5);
        Assert.Equal(rider.knee.localRotation, run.knee[^1]);
    }

    [Fact]
    public void GhostReplaysAFlatRunAndRemovesItselfWithoutTheFile()
    {
        Game.StartLevel();
        // Three hand-made frames: at frame i the body is at x = i, the wheels one unit either
        // side, every rotation 10·i degrees, so the last frame is body 2, front wheel 3, 20
        // degrees.
        var run = new SN_CarData { carRootPosition = new Vector2(5, 1) };
        for (int i = 0; i < 3; i++)
        {
            run.carBodyPosition.Add(new Vector2(i, 0));
            run.frontWheelPosition.Add(new Vector2(i + 1, 0));
            run.rearWheelPosition.Add(new Vector2(i - 1, 0));
            var pose = Quaternion.Euler(0, 0, 10 * i);
            foreach (var list in new[] { run.carBodyRotation, run.frontWheelRotation, run.rearWheelRotation, run.hip, run.head, run.shoulder, run.elbow, run.wrist, run.thigh, run.knee, run.foot })
                list.Add(pose);
        }
        File.WriteAllText(Application.persistentDataPath + "/player.replay", JsonUtility.ToJson(run));
        var rider = StartPoint.instance.cars[0].GetComponentInChildren<CharacterSpawner>(true).oggy;

        GameObject Ghost()
        {
            var ghost = new GameObject("Ghost");
            // Kept inactive until every field and the rider list are set, so the components wake
            // with them.
            ghost.SetActive(false);
            var player = ghost.AddComponent<SN_ReplayPlayer>();
            LevelScene.Fill(player);
            player.carFrontWheel.gameObject.AddComponent<SpriteRenderer>();
            player.carRearWheel.gameObject.AddComponent<SpriteRenderer>();
            var spawner = new GameObject("RiderSpawner").AddComponent<SN_GhostCharacterSpawner>();
            spawner.transform.SetParent(ghost.transform);
            spawner.characters = new[] { rider };
            LevelScene.Fill(spawner);
            ghost.SetActive(true);
            return ghost;
        }
        var ghost = Ghost();
        Game.Run(0.5f);

        var replay = ghost.GetComponent<SN_ReplayPlayer>();
        Assert.Empty(Debug.errors);
        // The root takes x and y from the file while z stays -0.2; the other checks match frame 2,
        // so playback reaches the last frame within 0.5 s.
        Assert.Equal(new Vector3(5, 1, -0.2f), replay.carRoot.position);
        Assert.Equal(2, replay.carBody.position.x, 0.25f);
        Assert.Equal(3, replay.carFrontWheel.position.x, 0.25f);
        Assert.Equal(20, ghost.GetComponentInChildren<SN_CharacterBody>().foot.localRotation.eulerAngles.z, 2.5f);

        File.Delete(Application.persistentDataPath + "/player.replay");
        ghost = Ghost();
        EngineHost.Step();
        // Without the file the ghost is expected to destroy itself within one frame and log
        // exactly one FileNotFoundException.
        Assert.False(ghost);
        Assert.Contains("FileNotFoundException", Assert.Single(Debug.errors));
    }

    [Fact]
    public void PlayersInputsAndLast40mAreRecordedUntilReturn()
    {
        Game.StartLevel(1);
        var run = DriveAndPressReturn(6);

        float x = Game.PlayerCar.position.x;
        Assert.Empty(Debug.errors);
        Assert.Equal(new[] { "Acceleration" }, run.methodName);
        Assert.Single(run.currentPosition);
        // Distance is the car's x rounded down, e.g. 73.6 gives 73, and the kept path starts 39 to
        // 40 units behind the car.
        Assert.Equal(Mathf.Floor(x), run.distance);
        Assert.InRange(run.lastMomentPosition[0].x, x - 40, x - 39);
        Assert.Equal(x, run.lastMomentPosition[^1].x, 0.5f);
    }

    [Fact]
    public void ReplayIsOnlyOverwrittenByABetterRun()
    {
        // Best score stays 500 in both passes, so only the saved distance decides: 500 is kept
        // after a two-second run, 10 is replaced by the new floor(x).
        foreach (var saved in new[] { 500f, 10f })
        {
            Game.StartLevel();
            PlayerPrefs.SetFloat("VillageTheme_BestScore", 500);
            // The AI folder must exist first, because File.WriteAllText throws on a missing
            // directory.
            Directory.CreateDirectory(Path.GetDirectoryName(Replay));
            File.WriteAllText(Replay, JsonUtility.ToJson(new SN_InputData { distance = saved }));
            var run = DriveAndPressReturn(2);
            Assert.Empty(Debug.errors);
            Assert.Equal(saved == 500 ? 500 : Mathf.Floor(Game.PlayerCar.position.x), run.distance);
        }
    }

    [Fact]
    public void RecordingModeKeepsTheFuelAndNoPath()
    {
        var toggle = new GameObject("Recording").AddComponent<Toggle>();
        var recording = toggle.gameObject.AddComponent<ToggleRecording>();
        recording.RecordingToggle(toggle);
        try
        {
            var game = Game.StartLevel();
            var run = DriveAndPressReturn(3);

            Assert.Empty(Debug.errors);
            Assert.Equal(100, game.TotalFuel);
            Assert.Equal(new[] { "Acceleration" }, run.methodName);
            Assert.Empty(run.lastMomentPosition);
        }
        finally
        {
            // Switching the toggle off clears the static SN_Persistent.isRecordingMode so later
            // tests record normally.
            toggle.isOn = false;
            recording.RecordingToggle(toggle);
        }
        Assert.False(SN_Persistent.isRecordingMode);
    }
}
