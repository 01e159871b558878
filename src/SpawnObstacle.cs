/*
 * Spawns one copy of an object at a spawn point when a CoinTrigger collider enters, and allows
 * another spawn after being disabled.
 */
using UnityEngine;

public class SpawnObstacle : MonoBehaviour
{
  public GameObject spawnObject;
  public Transform spawnPoint;
  bool hasSpawned;
  private void OnTriggerEnter2D(Collider2D other)
  {
      if(other.gameObject.CompareTag("CoinTrigger") && !hasSpawned)
      {
          hasSpawned = true;
          Instantiate(spawnObject,spawnPoint.position,spawnPoint.rotation);
      }
  }

  private void OnDisable()
  {
      hasSpawned = false;
  }
}
