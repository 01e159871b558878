/*
 * Turns physics on for every Rigidbody2D under Bridge when this component is enabled, and off when
 * it is disabled.
 */
using UnityEngine;

public class ResetRope : MonoBehaviour {

	public GameObject Bridge;
	Rigidbody2D[] bridgeContents;

	void OnEnable () {
        // Children are queried again each time, so pieces added or removed in between are
        // included.
        bridgeContents = Bridge.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < bridgeContents.Length; i++){
            bridgeContents[i].simulated = true;
        }
	}

	void OnDisable () {
        bridgeContents = Bridge.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < bridgeContents.Length; i++){
            bridgeContents[i].simulated = false;
        }
	}
}
