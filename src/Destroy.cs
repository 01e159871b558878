/*
 * Destroys its own object four seconds after a CoinTrigger enters, or at once when GameManager
 * raises OnGameRetry.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("CoinTrigger"))
        {
            Invoke("DestroySelf", 4);
        }
    }

    void OnEnable()
    {
        GameManager.OnGameRetry += ResetObstacle;
    }

    void ResetObstacle()
    {
        Destroy(gameObject);
    }

    void OnDisable()
    {
        // Unsubscribing stops the static event from calling into a disabled or destroyed instance.
        GameManager.OnGameRetry -= ResetObstacle;
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
