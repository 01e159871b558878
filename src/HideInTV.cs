/*
 * A component with a serialized willDestroy flag and an empty Awake.
 */
using UnityEngine;

public class HideInTV : MonoBehaviour
{
    [SerializeField]
    private bool willDestroy= true;

    private void Awake()
    {
    }
}
