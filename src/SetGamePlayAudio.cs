using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetGamePlayAudio : MonoBehaviour
{
   public AudioClip[] gameplayMusicList;
    // Start is called before the first frame update
    void Start()
    {
        // SelectedTheme indexes the clip array and is 0 when the key is unset.
        GetComponent<AudioSource>().clip = gameplayMusicList[PlayerPrefs.GetInt("SelectedTheme")];
        GetComponent<AudioSource>().Play();
    }
}
