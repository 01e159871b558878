/*
 * Holds a stone fixed and lets it fall one second after a CoinTrigger-tagged collider enters the
 * trigger; disabling the object puts the stone back where it was when enabled.
 */
using UnityEngine;
using System.Collections;

public class StoneFall : MonoBehaviour {
    public Rigidbody2D rigidStone;
    Vector3 stoneLocation;
    Quaternion stoneRotation;

    void OnEnable() {
        rigidStone.bodyType = RigidbodyType2D.Static;
        // The pose is taken after forcing Static, so OnDisable restores a resting stone.
        stoneLocation = rigidStone.transform.position;
        stoneRotation = rigidStone.transform.rotation;
    }

    void OnDisable() {
        rigidStone.bodyType = RigidbodyType2D.Static;
        rigidStone.transform.position = stoneLocation;
        rigidStone.transform.rotation = stoneRotation;
    }

    IEnumerator OnTriggerEnter2D(Collider2D coll) {
        yield return new WaitForSeconds(1.0f);

        if (coll.gameObject.CompareTag("CoinTrigger")) {
            rigidStone.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
