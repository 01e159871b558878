/*
 * Records the player's car and rider into a JSON replay file. SetCharacter starts CaptureData,
 * which first stores the interval, root position and wheel sprites. It then samples the world
 * poses of the body and wheels plus eight local joint rotations until GameManager reports death.
 * The result is written to player.replay under persistentDataPath, the same file SN_ReplayPlayer
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so JsonUtility can write it. The pose lists are parallel, holding one entry per
/// sample, and playback indexes them together.
/// </summary>
[System.Serializable]
public class SN_CarData
{
    // Variables
    public string carBodyMaterial;
    /// <summary>
    /// Seconds between samples, copied from the recorder so that playback follows the capture rate.
    /// </summary>
    public float frameInterval = 0.1f;

    public Sprite frontWheelSprite;
    public Sprite rearWheelSprite;

    public Vector2 carRootPosition;

    public List<Vector2> carBodyPosition = new List<Vector2>();
    public List<Quaternion> carBodyRotation = new List<Quaternion>();

    public List<Vector2> frontWheelPosition = new List<Vector2>();
    public List<Quaternion> frontWheelRotation = new List<Quaternion>();

    public List<Vector2> rearWheelPosition = new List<Vector2>();
    public List<Quaternion> rearWheelRotation = new List<Quaternion>();

    public List<Quaternion> hip = new List<Quaternion>();
    public List<Quaternion> head = new List<Quaternion>();
    public List<Quaternion> shoulder = new List<Quaternion>();
    public List<Quaternion> elbow = new List<Quaternion>();
    public List<Quaternion> wrist = new List<Quaternion>();
    public List<Quaternion> thigh = new List<Quaternion>();
    public List<Quaternion> knee = new List<Quaternion>();
    public List<Quaternion> foot = new List<Quaternion>();
}

public class SN_DataManager : MonoBehaviour
{
    // Variables
    [Range(1, 60)]
    public int framesPerSecond = 10;
    [Space]
    public Transform carRoot;
    public Transform carBody;
    public Transform carFrontWheel;
    public Transform carRearWheel;

    private SN_CarData carData = new SN_CarData();
    private GameManager gameManager;
    private float frameInterval;
    private SN_CharacterBody body;
    private UpgradeLoader upgradeLoader;

    private void Awake()
    {
        // Needs an object tagged GameManager to exist when Awake runs.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        upgradeLoader = GetComponent<UpgradeLoader>();
        // For example, framesPerSecond 10 gives 0.1 s. The Range attribute holds the value between
        // 1 and 60 in the Inspector.
        frameInterval = 1f / framesPerSecond;
    }

    public void SetCharacter(SN_CharacterBody _body)
    {
        body = _body;
        StartCoroutine(CaptureData());
    }

    /// <summary>
    /// Stored as a name string; SN_ReplayPlayer loads the material by this name through
    /// Resources.Load.
    /// </summary>
    public void SetBodyMaterial(string _bodyMat)
    {
        carData.carBodyMaterial = _bodyMat;
    }

    IEnumerator CaptureData()
    {
        carData.frameInterval = frameInterval;
        carData.carRootPosition = carRoot.position;
        carData.frontWheelSprite = upgradeLoader.carCustomizer.FrontWheel.sprite;
        carData.rearWheelSprite = upgradeLoader.carCustomizer.BackWheel.sprite;
        
        // Each pass adds exactly one entry to every list, so the lists stay the same length.
        // isDead is checked only between samples.
        while (!gameManager.isDead)
        {
            carData.carBodyPosition.Add(carBody.position);

            carData.carBodyRotation.Add(carBody.rotation);

            carData.frontWheelPosition.Add(carFrontWheel.position);

            carData.frontWheelRotation.Add(carFrontWheel.rotation);

            carData.rearWheelPosition.Add(carRearWheel.position);

            carData.rearWheelRotation.Add(carRearWheel.rotation);

            carData.hip.Add(body.hip.localRotation);
            carData.head.Add(body.head.localRotation);
            carData.shoulder.Add(body.shoulder.localRotation);
            carData.elbow.Add(body.elbow.localRotation);
            carData.wrist.Add(body.wrist.localRotation);
            carData.thigh.Add(body.thigh.localRotation);
            carData.knee.Add(body.knee.localRotation);
            carData.foot.Add(body.foot.localRotation);

            // This is a scaled-time wait, so sampling follows Time.timeScale and resumes on the
            // first frame after the interval has passed.
            yield return new WaitForSeconds(frameInterval);
        }

        SaveData();
    }

    void SaveData()
    {
        string filename = "player.replay";
        string path = Application.persistentDataPath + "/";
        var json = JsonUtility.ToJson(carData);
        // Overwrites any earlier player.replay. Until this runs, the recording exists only in
        // memory.
        System.IO.File.WriteAllText(path + filename, json);
    }
}
