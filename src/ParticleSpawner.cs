/*
 * Acts as a checkpoint when the player's car enters it. It plays a cracker sound and adds one to
 * the "NextRoad" and "NextRoadCar" counters in PlayerPrefs. It also stores a respawn height in
 * GameManager and, unless low FPS is reported, plays a shared high-score effect.
 */
using UnityEngine;

public class ParticleSpawner : MonoBehaviour
{
    private AudioSource crackerAudio;
    public ParticleSystem winParticle;

    public Transform spawnpoint;
    public bool hasSpawned = false;

    ParticleSystem spawned;

    Vector2 carPosition;

    public int triggerID;
    public Transform carSpawningPoint;


    CarController playerController;

    void Start()
    {
        crackerAudio = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("CoinTrigger"))
        {
            // GetComponentInParent searches from the collider upward, so the CarController may sit
            // on the collider or any ancestor.
            playerController = other.gameObject.GetComponentInParent<CarController>();

            // Fires only for the player's living car. Nothing in this class sets
            // hasSpawned back to false, so each instance fires once.
            if (playerController.controlType == CarController.ControlType.PLAYER && !GameManager.instance.isDead && !hasSpawned)
            {
                crackerAudio = GetComponent<AudioSource>();
                // The saved int is used directly as volume, which AudioSource keeps between 0 and
                // 1, so 1 plays at full volume and 0 mutes.
                crackerAudio.volume = PlayerPrefs.GetInt("CoinAudio");
                crackerAudio.Play();

                // Both counters start from 0 when unset, so the first crossing stores 1 in each.
                var levelProgress = PlayerPrefs.GetInt("NextRoad", 0);
                var carDriven = PlayerPrefs.GetInt("NextRoadCar", 0);
                PlayerPrefs.SetInt("NextRoad", levelProgress + 1);
                PlayerPrefs.SetInt("NextRoadCar", carDriven + 1);
                hasSpawned = true;
                if (carSpawningPoint != null)
                {
                    GameManager.instance.YPosition = carSpawningPoint.position.y;
                }
                else
                {
                    Debug.Log("Car Spawn Point is Empty.........Please Assign CarSpawnPoint GameObject");
                    GameManager.instance.YPosition = 20f;
                }

                if (GameManager.instance.isLowFPS() == false)
                {
                    // The effect is looked up each time at FX/HighScoreFx under the
                    // LoadObjs-tagged object, then placed 20 units right of this trigger at the
                    // spawn point's height and depth.
                    ParticleSystem highScoreFx = GameObject.FindGameObjectWithTag("LoadObjs").transform.Find("FX/HighScoreFx").GetComponent<ParticleSystem>();
                    highScoreFx.transform.position = new Vector3(transform.position.x + 20f, spawnpoint.position.y, spawnpoint.position.z);
                    highScoreFx.transform.rotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
                    highScoreFx.Play();
                }
                else
                {
                }
            }
        }
    }
}
