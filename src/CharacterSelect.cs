using UnityEngine;

/// <summary>
/// The character selection screen: one group per character, indexed like "CharacterID".
/// </summary>
public class CharacterSelect : MonoBehaviour
{
    public GameObject[] characterGRP;

    public void CurrentCharacterGRPSet()
    {
        int characterID = PlayerPrefs.GetInt("CharacterID");
        for (int i = 0; i < characterGRP.Length; i++)
        {
            characterGRP[i].SetActive(i == characterID);
        }
    }
}
