using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Contains all the necessary information necessary to return an object back to its original location.
public class ActivateRigidBody : MonoBehaviour
{
	// Objects which will get in to activeRigidBody mode when hit.
    public Rigidbody2D[] rigidBodyParts;
	
	// List of object locations necessary to remember their spawn positions.
	private List<RigidBodyLocation> targetObjects = new List<RigidBodyLocation>();
	
	void OnEnable ()
	{
		// Positions are captured fresh on each enable, so the list always has one entry per part,
		// in the same order as rigidBodyParts.
		targetObjects.Clear();
		
		if (GetComponent<BoxCollider2D>() != null) {
			GetComponent<BoxCollider2D> ().enabled = true;
		}
		
		for (int i = 0; i < rigidBodyParts.Length; i++)
		{
			// Parts stay kinematic until the coin trigger hits, so they hold their placed
			// positions instead of falling.
			rigidBodyParts[i].bodyType = RigidbodyType2D.Kinematic;
			
			RigidBodyLocation tempLocation = new RigidBodyLocation (rigidBodyParts [i].transform.localPosition, rigidBodyParts [i].transform.localRotation);
			
			targetObjects.Add (tempLocation);
		}
	}
	
	void OnDisable ()
	{
		if (GetComponent<BoxCollider2D>() != null) {
			GetComponent<BoxCollider2D> ().enabled = true;
		}
		
		for (int i = 0; i < rigidBodyParts.Length; i++)
		{
			rigidBodyParts[i].bodyType = RigidbodyType2D.Kinematic;
			
			// Relies on OnEnable having filled targetObjects in the same order; a part added to
			// the array while enabled would index past the list.
			RigidBodyLocation tempLocation = targetObjects[i];
			
			rigidBodyParts [i].transform.localPosition = tempLocation.position;
			rigidBodyParts [i].transform.localRotation = tempLocation.rotation;
		}
	}
	
	IEnumerator OnTriggerEnter2D(Collider2D coll)
	{
		// The short wait defers the check to a later frame; the tag is read after it.
		yield return new WaitForSeconds(0.001f);
		if(coll.gameObject.CompareTag("CoinTrigger"))
		{
			GetComponent<BoxCollider2D>().enabled = false;
			
			for (int i = 0; i < rigidBodyParts.Length; i++)
			{
				// Switching to dynamic lets gravity pull the parts down; they stay dynamic until
				// the object is disabled.
				rigidBodyParts[i].bodyType = RigidbodyType2D.Dynamic;
			}
			
			yield return new WaitForSeconds (3f);
		}
	}
}
