/*
 * Drops a pipe when the car passes. OnEnable records the pipe's pose and holds it static with the
 * hinge off. It becomes a dynamic hinged body 0.1 s after a "CoinTrigger" enters. OnDisable
 * restores the static body and the recorded pose, so re-enabling resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PipeBreaking : MonoBehaviour
{
    public HingeJoint2D pipeHinge;
    public Rigidbody2D rigidPipe;
    private Vector3 pipeLocation;
    private Quaternion pipeRotation;

    private void OnEnable()
    {
        pipeHinge.enabled = false;
        rigidPipe.bodyType = RigidbodyType2D.Static;
        pipeLocation = rigidPipe.transform.position;
        pipeRotation = rigidPipe.transform.rotation;
    }

    private void OnDisable()
    {
        pipeHinge.enabled = false;
        rigidPipe.bodyType = RigidbodyType2D.Static;
        rigidPipe.transform.position = pipeLocation;
        rigidPipe.transform.rotation = pipeRotation;
    }

    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
        yield return new WaitForSeconds(0.1f);
        if (coll.gameObject.CompareTag("CoinTrigger"))
        {
            pipeHinge.enabled = true;
            rigidPipe.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
