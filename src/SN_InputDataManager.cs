/*
 * Records a run as timed input events plus a trail of recent poses, then saves it to a per-theme
 * file in an AI folder. CaptureEvent logs each named input with the time since the previous one,
 * plus the rigidbody's velocity and the pose. The public coroutine WaitForSaveEvents appends the
 * transform's pose every frame until death, level completion or Return, then calls SaveEventsData.
 * That trims the trail and records the character and car choices, and SaveData writes JSON only
 * when the run beats the stored one.
 */
using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class SN_InputDataManager : MonoBehaviour
{
    // Variables
    public static SN_InputDataManager instance;
    public Transform carRoot;
    public CarController carController;

    private SN_InputData carData = new SN_InputData();
    private GameManager gameManager;
    private float frameInterval;
    /// <summary>
    /// Time.time of the last captured event, or of Start before the first event; CaptureEvent
    /// measures intervals from it.
    /// </summary>
    private float changedTime;
    private Rigidbody2D carRigid;

    // Events
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        changedTime = Time.time;
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        carRigid = GetComponent<Rigidbody2D>();
        Debug.Log("SN_InputDataManager");
    }

    public IEnumerator WaitForSaveEvents()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Any of the three conditions ends sampling, and control then continues to SaveEventsData.
        while (!gameManager.isDead && !gameManager.levelCompleted && (!Input.GetKeyDown(KeyCode.Return)))
        {
            if (carData == null)
            {
                StopCoroutine(WaitForSaveEvents());
                break;
            }
            carData.lastMomentPosition.Add(transform.position);
            carData.lastMomentRotation.Add(transform.rotation);
            yield return null;
        }
        SaveEventsData();
    }

    public void CaptureEvent(string _methodName)
    {
        // For example, events at Time.time 3.0 and 3.4 store 0.4 for the second; the first event
        // is measured from Start.
        float changedTimeThisFrame = Time.time - changedTime;
        carData.inputInterval.Add(changedTimeThisFrame);
        carData.methodName.Add(_methodName);
        changedTime = Time.time;
        // Velocity, angular velocity and pose are added alongside each interval, so each event
        // list grows by one per call.
        carData.currentVelocity.Add(carRigid.velocity);
        carData.currentAngularVelocity.Add(carRigid.angularVelocity);
        carData.currentPosition.Add(transform.position);
        carData.currentRotation.Add(transform.rotation);
    }

    /// <summary>
    /// Only sets fields on carData; they reach disk with the next SaveData write.
    /// </summary>
    public void SaveFriendCarUpgrades(int front, int back, int mat)
    {
        carData.frontWheelIndex = front;
        carData.backWheelIndex = back;
        carData.materialIndex = mat;
    }

    // Functions

    private void SaveEventsData()
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("GameController");
        CharacterSelectionInGame characters = canvas.GetComponent<CharacterSelectionInGame>();
        // The first of the four entries that evaluates true sets the index. If none do,
        // selectedCharacterIndex keeps its earlier value.
        if (characters.characters[0])
        {
            carData.selectedCharacterIndex = 0;
        }
        else if (characters.characters[1])
        {
            carData.selectedCharacterIndex = 1;
        }
        else if (characters.characters[2])
        {
            carData.selectedCharacterIndex = 2;
        }
        else if (characters.characters[3])
        {
            carData.selectedCharacterIndex = 3;
        }

        // PlayerPrefs.GetInt returns 0 for a missing key.
        carData.selectedCarIndex = PlayerPrefs.GetInt("SelectedCar");
        if (!SN_Persistent.isRecordingMode)
        {
            // Keeps the trail only from the first sample within 40 units behind the current x. For
            // example, a car at x 250 keeps everything from the first sample with x at or above
            // 210. If no sample qualifies, the trail ends up empty.
            float refDistance = transform.position.x - 40;
            List<Vector2> tempPosition = new List<Vector2>();
            List<Quaternion> tempRotation = new List<Quaternion>();
            for (int i = 0; i < carData.lastMomentPosition.Count; i++)
            {
                if (carData.lastMomentPosition[i].x >= refDistance)
                {
                    // Copies from i to the end in one pass and then breaks, so later samples are
                    // kept even if their x falls below the mark.
                    for (int j = i; j < carData.lastMomentPosition.Count; j++)
                    {
                        tempPosition.Add(carData.lastMomentPosition[j]);
                        tempRotation.Add(carData.lastMomentRotation[j]);
                    }
                    break;
                }
            }
            // Clearing and then AddRange replaces the contents of the same lists with the trimmed
            // copy.
            carData.lastMomentPosition.Clear();
            carData.lastMomentRotation.Clear();
            carData.lastMomentPosition.AddRange(tempPosition);
            carData.lastMomentRotation.AddRange(tempRotation);
        }
        else
        {
            // In recording mode the pose trail is dropped entirely before saving.
            carData.lastMomentPosition.Clear();
            carData.lastMomentRotation.Clear();
        }

        SaveData();
    }

    private void SaveData()
    {
        Transform playerPos = GameObject.FindGameObjectWithTag("Player").transform;
        // The distance is the Player-tagged object's x rounded down, so 123.8 becomes 123. It is
        // stored in carData and compared against saved runs.
        var currentDistance = Mathf.Floor(playerPos.position.x);
        carData.distance = currentDistance;
        string path = Application.persistentDataPath + "/AI/";
        string name = string.Empty;

        // Themes 0 to 3 map to four theme files. Any other value leaves name empty, so nothing is
        // written.
        if (PlayerPrefs.GetInt("SelectedTheme") == 0)
        {
            // A write happens when the distance beats the theme's best score in PlayerPrefs or
            // when no file exists yet. Otherwise the distance is compared with the one stored in
            // the existing file.
            if (currentDistance > PlayerPrefs.GetFloat("VillageTheme_BestScore") || !System.IO.File.Exists(path + "VillageTheme_player.replay"))
            {
                // Overwrite the saved file and save a new file
                name = "VillageTheme_player.replay";
            }
            else if (System.IO.File.Exists(path + "VillageTheme_player.replay"))
            {
                var contents = System.IO.File.ReadAllText(path + "VillageTheme_player.replay");
                // The saved run is parsed only to read its distance. Only a strictly greater
                // current distance replaces it, so a tie keeps the old file.
                SN_InputData getData = JsonUtility.FromJson<SN_InputData>(contents);
                if (getData.distance < currentDistance)
                {
                    name = "VillageTheme_player.replay";
                }
            }
            Debug.Log("player current = " + currentDistance + " saved = " + PlayerPrefs.GetFloat("VillageTheme_BestScore"));
        }
        else if (PlayerPrefs.GetInt("SelectedTheme") == 1)
        {
            // Same rule as the village branch, using the town theme's best-score key and file.
            if (currentDistance > PlayerPrefs.GetFloat("TownTheme_BestScore") || !System.IO.File.Exists(path + "TownTheme_player.replay"))
            {
                // Overwrite the saved file and save a new file
                name = "TownTheme_player.replay";
            }
            else if (System.IO.File.Exists(path + "TownTheme_player.replay"))
            {
                var contents = System.IO.File.ReadAllText(path + "TownTheme_player.replay");
                SN_InputData getData = JsonUtility.FromJson<SN_InputData>(contents);
                if (getData.distance < currentDistance)
                {
                    name = "TownTheme_player.replay";
                }
            }
        }
        else if (PlayerPrefs.GetInt("SelectedTheme") == 2)
        {
            // Same rule for the jungle theme.
            if (currentDistance > PlayerPrefs.GetFloat("JungleTheme_BestScore") || !System.IO.File.Exists(path + "JungleTheme_player.replay"))
            {
                // Overwrite the saved file and save a new file
                name = "JungleTheme_player.replay";
            }
            else if (System.IO.File.Exists(path + "JungleTheme_player.replay"))
            {
                var contents = System.IO.File.ReadAllText(path + "JungleTheme_player.replay");
                SN_InputData getData = JsonUtility.FromJson<SN_InputData>(contents);
                if (getData.distance < currentDistance)
                {
                    name = "JungleTheme_player.replay";
                }
            }
        }
        else if (PlayerPrefs.GetInt("SelectedTheme") == 3)
        {
            // Same rule for the hills theme.
            if (currentDistance > PlayerPrefs.GetFloat("HillsTheme_BestScore") || !System.IO.File.Exists(path + "HillsTheme_player.replay"))
            {
                // Overwrite the saved file and save a new file
                name = "HillsTheme_player.replay";
            }
            else if (System.IO.File.Exists(path + "HillsTheme_player.replay"))
            {
                var contents = System.IO.File.ReadAllText(path + "HillsTheme_player.replay");
                SN_InputData getData = JsonUtility.FromJson<SN_InputData>(contents);
                if (getData.distance < currentDistance)
                {
                    name = "HillsTheme_player.replay";
                }
            }
        }
        if (name != string.Empty)
        {
            // Creates the AI folder on the first save, because WriteAllText needs the directory to
            // exist.
            if(!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
           
            var json = JsonUtility.ToJson(carData);
            // WriteAllText replaces the whole theme file with the current carData.
            System.IO.File.WriteAllText(path + name, json);
            Debug.Log("File saved at: " + path + name);
        }
    }
}
