/*
 * Carries the player's car on an animated platform. On the first "PlayerWheel" collision after
 * enabling, the car root is parented under this object, its velocities are zeroed and the rider's
 * joints and physics are switched off. About 5.5 seconds later, Move restores the rider and hands
 * the car back to "/Players".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    public Animator moveAnim;
    public GameObject blockCollision;
    private bool movingStarted;
    private Transform wheelGRP;
    private Transform main;

    private void OnEnable()
    {
        // Enabling rearms the collision check and the animator, so a reset platform can carry the
        // car again.
        movingStarted = false;
        moveAnim.enabled = true;
        if (blockCollision != null)
        {
            blockCollision.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("PlayerWheel") && !movingStarted)
        {
            Debug.Log("MovingObjectTriggered");

            // The car root is taken as the wheel's grandparent (wheel, wheel group, root); Move
            // later relies on main still holding it.
            wheelGRP = coll.transform.parent;
            main = wheelGRP.parent;
            main.parent = transform;

            Rigidbody2D[] carRigid = main.GetComponentsInChildren<Rigidbody2D>();
            CharacterConnection characConnection = main.GetComponentInChildren<CharacterConnection>();
            Rigidbody2D[] characterParts = characConnection.gameObject.GetComponentsInChildren<Rigidbody2D>();

            // The car bodies keep simulating; only their current velocity is cleared as the car
            // boards.
            for (int a = 0; a < carRigid.Length; a++)
            {
                carRigid[a].velocity = Vector2.zero;
            }

            for (int a = 0; a < characterParts.Length; a++)
            {
                HingeJoint2D[] hinge = characterParts[a].gameObject.GetComponents<HingeJoint2D>();
                for (int b = 0; b < hinge.Length; b++)
                {
                    hinge[b].enabled = false;
                }

                // With its hinges and simulation both off, the rider takes no part in the physics
                // step while the platform moves.
                characterParts[a].simulated = false;
            }

            StartCoroutine(Move());

            movingStarted = true;
        }
    }

    IEnumerator Move()
    {
        yield return new WaitForSeconds(0.25f);
        // GO is set false, then true 0.25 s later, so the move starts half a second after
        // boarding.
        moveAnim.SetBool("GO", false);

        yield return new WaitForSeconds(0.25f);
        moveAnim.SetBool("GO", true);
        Debug.Log("MovingAnimationStarted");

        yield return new WaitForSeconds(5f);
        // A leading slash makes Find match only a root-level object named Players.
        GameObject playersGroup = GameObject.Find("/Players");
        Rigidbody2D[] carRigid = main.GetComponentsInChildren<Rigidbody2D>();
        CharacterConnection characConnection = main.GetComponentInChildren<CharacterConnection>();
        Rigidbody2D[] characterParts = characConnection.gameObject.GetComponentsInChildren<Rigidbody2D>();

        for (int a = 0; a < characterParts.Length; a++)
        {
            HingeJoint2D[] hinge = characterParts[a].gameObject.GetComponents<HingeJoint2D>();
            for (int b = 0; b < hinge.Length; b++)
            {
                hinge[b].enabled = true;
            }

            characterParts[a].simulated = true;
        }

        main.parent = playersGroup.transform;
    }
}
