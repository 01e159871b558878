/*
 * Lets a bridge collapse after a CoinTrigger enters it, and puts it back together when the object
 * is disabled. OnEnable records each part's local pose and holds the parts kinematic. The trigger
 * coroutine waits one second, lets the parts fall under physics for three seconds, and then
 * freezes them as static. OnDisable moves the parts back to their recorded poses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BreakableBridge : MonoBehaviour
{
    public Rigidbody2D[] bridgeParts;

    private List<RigidBodyLocation> brokenBridge = new List<RigidBodyLocation>();

    void OnEnable()
    {
        brokenBridge.Clear();

        GetComponent<BoxCollider2D>().enabled = true;

        for (int i = 0; i < bridgeParts.Length; i++)
        {
            bridgeParts[i].bodyType = RigidbodyType2D.Kinematic;

            RigidBodyLocation tempLocation = new RigidBodyLocation(bridgeParts[i].transform.localPosition, bridgeParts[i].transform.localRotation);

            brokenBridge.Add(tempLocation);
        }
    }

    void OnDisable()
    {
        GetComponent<BoxCollider2D>().enabled = true;

        for (int i = 0; i < bridgeParts.Length; i++)
        {
            bridgeParts[i].bodyType = RigidbodyType2D.Kinematic;

            // Indexes match the list recorded in OnEnable, so bridgeParts must keep the same
            // length and order between enable and disable.
            RigidBodyLocation tempLocation = brokenBridge[i];

            bridgeParts[i].transform.localPosition = tempLocation.position;
            bridgeParts[i].transform.localRotation = tempLocation.rotation;
        }
    }


    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
		yield return new WaitForSeconds (1f);
		// The coll check covers a collider destroyed during the one-second wait, because Unity's
		// object equality treats a destroyed object as false.
		if (coll && coll.gameObject.CompareTag ("CoinTrigger")) {
			GetComponent<BoxCollider2D> ().enabled = false;

			for (int i = 0; i < bridgeParts.Length; i++) {
				bridgeParts [i].bodyType = RigidbodyType2D.Dynamic;
			}

			yield return new WaitForSeconds (3f);

			for (int i = 0; i < bridgeParts.Length; i++) {
				bridgeParts [i].bodyType = RigidbodyType2D.Static;
			}
		}
    }
}
