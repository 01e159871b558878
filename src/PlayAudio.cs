/*
 * Plays the attached AudioSource once, on the first "CoinTrigger" entry; disabling the object
 * rearms it.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour
{
    bool activate;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("CoinTrigger") && !activate)
        {
            activate = true;
            GetComponent<AudioSource>().Play();
        }
    }

    private void OnDisable()
    {
        activate = false;
    }
}
