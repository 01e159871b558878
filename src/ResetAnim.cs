/*
 * Saves the local pose in Awake and restores it on each OnGamePlaying event while enabled, and
 * again on disable. Nothing is restored if movingObjectAnim is unassigned.
 */
using UnityEngine;

public class ResetAnim : MonoBehaviour
{
    public Animator movingObjectAnim;
    private Vector3 localPosition;
    private Quaternion localRotation;

    void Awake()
    {
        localPosition = transform.localPosition;
        localRotation = transform.localRotation;
    }

    private void OnEnable()
    {
        GameManager.OnGamePlaying += ResetAnimation;
    }

    private void OnDisable()
    {
        GameManager.OnGamePlaying -= ResetAnimation;
        ResetAnimation();
    }

    void ResetAnimation()
    {
        if (movingObjectAnim != null)
        {
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
        }
    }
}
