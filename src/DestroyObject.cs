/*
 * Destroys the assigned destroyObject target, which need not be this object, when a CoinTrigger
 * enters or when GameManager raises OnGameRetry. The retry handler is subscribed only while the
 * component is enabled.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public GameObject destroyObject;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("CoinTrigger"))
        {
            DestroyObject(destroyObject);
        }
    }

    void OnEnable()
    {
        GameManager.OnGameRetry += ResetObstacle;
    }

    void ResetObstacle()
    {
        DestroyObject(destroyObject);
    }

    void OnDisable()
    {
        GameManager.OnGameRetry -= ResetObstacle;
    }
}
