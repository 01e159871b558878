/*
 * Keeps the ladder dynamic while enabled. On disable it freezes the ladder and moves it back to
 * the pose recorded at enable, so each enable starts from that pose.
 */
using UnityEngine;

public class ResetLadder : MonoBehaviour
{
    public Rigidbody2D rigidLadder;
    private Vector3 ladderLocation;
    private Quaternion ladderRotation;

    private void OnEnable()
    {
        ladderLocation = rigidLadder.transform.position;
        ladderRotation = rigidLadder.transform.rotation;
        rigidLadder.bodyType = RigidbodyType2D.Dynamic;
    }

    private void OnDisable()
    {
        rigidLadder.bodyType = RigidbodyType2D.Static;
        rigidLadder.transform.position = ladderLocation;
        rigidLadder.transform.rotation = ladderRotation;
    }
}
