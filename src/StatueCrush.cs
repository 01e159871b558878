using UnityEngine;
using System.Collections;

public class StatueCrush : MonoBehaviour {
    public GameObject crushFX;

    Collider2D[] colliders;

    void Awake() {
        colliders = GetComponentsInChildren<Collider2D>();
    }

    /// <summary>
    /// The short delay lets the hit settle; the collider's tag is read before it, as the collider
    /// may be gone by then.
    /// </summary>
    IEnumerator OnTriggerEnter2D(Collider2D coll) {
        string collTag = coll.tag;
        yield return new WaitForSeconds(0.1f);

        if (collTag == "CoinTrigger" || collTag == "Ground") {
            crushFX.SetActive(true);
            GetComponent<SpriteRenderer>().enabled = false;
            for(int i=0; i<colliders.Length; i++) {
                colliders[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Restores the unbroken statue whenever it is disabled so pooled or reset sections show it
    /// again.
    /// </summary>
    void OnDisable() {
        GetComponent<SpriteRenderer>().enabled = true;
        for(int i=0; i<colliders.Length; i++) {
            colliders[i].enabled = true;
        }
        crushFX.SetActive(false);
    }
}
