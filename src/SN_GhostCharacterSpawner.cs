using UnityEngine;

public class SN_GhostCharacterSpawner : MonoBehaviour
{
    public Transform hipPos;
    [Space]
    public GameObject[] characters;

    private void Start()
    {
        // Always spawns characters[0]. The parent must have an SN_ReplayPlayer, which starts
        // playback when it receives this body.
        GameObject clone = Instantiate(characters[0], hipPos.position, Quaternion.identity);
        clone.transform.SetParent(this.transform);
        transform.parent.GetComponent<SN_ReplayPlayer>().SetCharacter(clone.GetComponent<SN_CharacterBody>());
    }
}
