/*
 * Exposes eight joint transforms. Under a Player-tagged parent, it hands itself to the
 * SN_DataManager above it, which starts recording.
 */
using UnityEngine;

public class SN_CharacterBody : MonoBehaviour
{
    // Variables
    public Transform hip, head, shoulder, elbow, wrist, thigh, knee, foot;

    // Events
    private void Start()
    {
        if (transform.parent.CompareTag("Player"))
        {
            GetComponentInParent<SN_DataManager>().SetCharacter(this);
        }
    }
}
