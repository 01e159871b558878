/*
 * Creates its own AudioSource in Awake and plays clip as a one-shot when a CoinTrigger enters,
 * unless selfPlay is set, or whenever PlayFXAudio is called.
 */
using UnityEngine;

public class PlayFX : MonoBehaviour
{
    public AudioClip clip;
    AudioSource fxAudio;
    public bool selfPlay;

    private void Awake()
    {
        fxAudio = gameObject.AddComponent<AudioSource>();
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!selfPlay && coll && coll.gameObject.CompareTag("CoinTrigger"))
        {
            fxAudio.PlayOneShot(clip);
        }
    }

    public void PlayFXAudio()
    {
        fxAudio.PlayOneShot(clip);
    }
}
