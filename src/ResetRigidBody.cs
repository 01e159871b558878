/*
 * Records each part's local position and rotation on enable and moves the parts back there on
 * disable, so the same physics pieces can be reused. Restoring reads the recorded list by the
 * parts' array index, so OnEnable must have run with the same array. After a brief wait, a trigger
 * tagged CoinTrigger lets the parts move under physics for three seconds, then fixes them as
 * static.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResetRigidBody : MonoBehaviour
{
    public Rigidbody2D[] rigidBodyParts;
    /// <summary>
    /// One entry per part in array order, cleared and refilled on each enable.
    /// </summary>
    List<RBLocation> targetObjects = new List<RBLocation>();
    void OnEnable()
    {
        targetObjects.Clear();
        for (int i = 0; i < rigidBodyParts.Length;i++)
        {
            rigidBodyParts[i].bodyType = RigidbodyType2D.Kinematic;
            RBLocation newLocation = new RBLocation(rigidBodyParts[i].transform.localPosition, rigidBodyParts[i].transform.localRotation);
            targetObjects.Add(newLocation);
        }
        
        for (int i = 0;i < rigidBodyParts.Length; i++)
        {
            rigidBodyParts[i].bodyType = RigidbodyType2D.Dynamic;
        }
    }

    void OnDisable()
    {
        
        
        for (int i = 0; i < rigidBodyParts.Length; i++)
        {
            rigidBodyParts[i].bodyType = RigidbodyType2D.Kinematic;
            RBLocation targetLocation = targetObjects[i];
            // Assigning the stored Vector2 back sets the local z to zero.
            rigidBodyParts[i].transform.localPosition = targetLocation.position;
            rigidBodyParts[i].transform.localRotation = targetLocation.rotation;
        }
    }

    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
        yield return new WaitForSeconds(0.001f);
        if (coll.gameObject.CompareTag("CoinTrigger"))
        {
            for (int i = 0; i < rigidBodyParts.Length; i++)
            {
                rigidBodyParts[i].bodyType = RigidbodyType2D.Dynamic;
            }
            yield return new WaitForSeconds(3.0f);
            for (int i = 0; i < rigidBodyParts.Length; i++)
            {
                rigidBodyParts[i].bodyType = RigidbodyType2D.Static;
            }
        }
    }
}
