/*
 * Serializable record of a recorded run, read by JsonUtility.FromJson in SN_AIPlayer; its public
 * fields and lists are what JsonUtility fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SN_InputData
{
    public int selectedCharacterIndex;
    public int selectedCarIndex;
    public float distance;
    public int frontWheelIndex;
    public int backWheelIndex;
    public int materialIndex;
    public List<float> inputValue = new List<float>();
    /// <summary>
    /// Playback reads inputInterval[i] and methodName[i] with the same index, so the two lists must
    /// be the same length.
    /// </summary>
    public List<float> inputInterval = new List<float>();
    public List<Vector2> currentVelocity = new List<Vector2>();
    public List<float> currentAngularVelocity = new List<float>();
    public List<string> methodName = new List<string>();
    public List<Vector2> currentPosition = new List<Vector2>();
    public List<Quaternion> currentRotation = new List<Quaternion>();
    public List<Vector2> lastMomentPosition = new List<Vector2>();
    public List<Quaternion> lastMomentRotation = new List<Quaternion>();
}
