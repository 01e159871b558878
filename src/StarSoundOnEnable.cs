/*
 * Plays the object's AudioSource each time the object becomes active, looked up once in Awake.
 */
using UnityEngine;

public class StarSoundOnEnable : MonoBehaviour
{
    private AudioSource audio;
    // Use this for initialization
    void Awake()
    {
        audio = GetComponent<AudioSource>();
        
    }

    private void OnEnable()
    {
        audio.Play();
    }
}
