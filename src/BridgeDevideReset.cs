/*
 * Splits a bridge by cutting a hinge joint once a CoinTrigger enters, and resets the bridge when
 * the object is disabled. OnEnable records each part's local pose, re-enables the hinge on
 * breakablepart and leaves every part dynamic. After a very short wait, the trigger turns off this
 * object's box collider and the hinge. OnDisable makes the parts kinematic and restores their
 * recorded poses and the hinge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BridgeDevideReset : MonoBehaviour
{
    public Rigidbody2D[] bridgeParts;

    public GameObject breakablepart;

    private List<RigidBodyLocation> brokenBridge = new List<RigidBodyLocation>();


    void OnEnable()
    {
        brokenBridge.Clear();

        GetComponent<BoxCollider2D>().enabled = true;

        for (int i = 0; i < bridgeParts.Length; i++)
        {
            // Each part is kinematic only briefly, because by the end of this loop it is dynamic,
            // so the parts hang on the hinge under physics from enable onward.
            bridgeParts[i].bodyType = RigidbodyType2D.Kinematic;

            RigidBodyLocation tempLocation = new RigidBodyLocation(bridgeParts[i].transform.localPosition, bridgeParts[i].transform.localRotation);

            brokenBridge.Add(tempLocation);

            // Make sure hinge part is dynamic if reset
            breakablepart.GetComponent<HingeJoint2D>().enabled = true;
            bridgeParts[i].bodyType = RigidbodyType2D.Dynamic;
        }
    }

    void OnDisable()
    {
        GetComponent<BoxCollider2D>().enabled = true;

        for (int i = 0; i < bridgeParts.Length; i++)
        {
            // Kinematic here keeps physics from moving the parts while their poses are written
            // back, and the next OnEnable turns them dynamic again.
            bridgeParts[i].bodyType = RigidbodyType2D.Kinematic;

            RigidBodyLocation tempLocation = brokenBridge[i];

            bridgeParts[i].transform.localPosition = tempLocation.position;
            bridgeParts[i].transform.localRotation = tempLocation.rotation;

            // Re-enable the hinge joint on reset
            breakablepart.GetComponent<HingeJoint2D>().enabled = true;

        }
    }

    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
        yield return new WaitForSeconds(0.001f);
        if (coll && coll.gameObject.CompareTag("CoinTrigger"))
        {
            GetComponent<BoxCollider2D>().enabled = false;

            breakablepart.GetComponent<HingeJoint2D>().enabled = false;
        }
    }
}
