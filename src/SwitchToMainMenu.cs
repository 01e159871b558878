/*
 * Loads the main menu in the background, fades an image out, and activates the menu once this
 * object's video stops playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchToMainMenu : MonoBehaviour
{
    private VideoPlayer introvideo;

    private float videolength;

    public Image fadeOutIMG;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");
        // Held back so the loaded menu can't replace this scene before the video ends.
        async.allowSceneActivation = false;

        introvideo = GetComponent<VideoPlayer>();
        yield return null;
        yield return new WaitForSeconds(.5f);

     
        // Alpha falls by frame time from 1, so the fade takes about one second.
        float t = 1;
        while (t > 0f)
        {
            fadeOutIMG.color = new Color(1f, 1f, 1f, t);
            t -= Time.deltaTime;
            yield return null;
        }

        while (introvideo.isPlaying)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }

 
   
}
