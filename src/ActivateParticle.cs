/*
 * Plays a one-shot celebration when the player's car enters this trigger. A collider tagged
 * CoinTrigger on a player-controlled car fires the sound and every listed particle system. It
 * fires once per enable cycle; OnDisable turns emission off again and re-arms it.
 */
using UnityEngine;

public class ActivateParticle : MonoBehaviour {

    AudioSource crackerAudio;
    public ParticleSystem[] particleList;
    ParticleSystem.EmissionModule[] em;
    public bool hasSpawned = false;
    ParticleSystem spawned;

    Vector2 carPosition;
    CarController playerController;

	// Use this for initialization
	void Start () {
        crackerAudio = GetComponent<AudioSource>();
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("CoinTrigger"))
        {
            playerController = other.gameObject.GetComponentInParent<CarController>();
            // The emission modules are rebuilt on every CoinTrigger entry, even one that spawns
            // nothing.
            em = new ParticleSystem.EmissionModule[particleList.Length];
            for(int i = 0; i < particleList.Length;i++)
            {
                em[i] = particleList[i].emission;
            }
            // AI cars and entries after the game has ended are ignored, and hasSpawned blocks
            // repeat fires until OnDisable clears it.
            if (playerController.controlType==CarController.ControlType.PLAYER && !GameManager.instance.isDead && !hasSpawned)
            {
                crackerAudio = GetComponent<AudioSource>();
                // The saved int is used directly as volume, so 0 mutes and 1 plays at full level;
                // a missing key reads as 0.
                crackerAudio.volume = PlayerPrefs.GetInt("CoinAudio");
                crackerAudio.Play();
                hasSpawned = true;
                for (int i = 0; i < em.Length; i++)
                {
                    em[i].enabled = true;
                    particleList[i].Play();
                }
            }
            
        }
    }

    private void OnDisable()
    {
        // em is always filled before hasSpawned can become true, so it is non-null here.
        if(hasSpawned)
        {
            hasSpawned = false;
            for (int i = 0; i < em.Length; i++)
            {
                em[i].enabled = false;
            }
        }
        
    }
}
