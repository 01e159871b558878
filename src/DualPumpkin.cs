/*
 * When something on the player interaction layer enters the trigger, one CoconutCrush is crushed
 * after 0.2 s of real time. The other is pushed upward by throwingForce and crushed 0.1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DualPumpkin : MonoBehaviour
{
    [SerializeField]
    private CoconutCrush crushPumpkin;
    [SerializeField]
    private CoconutCrush throwPumpkin;

    private int playerLYR;
    [SerializeField]
    private float throwingForce = 200;

    private void Awake()
    {
        playerLYR = LayerMask.NameToLayer("PlayerInteractionLYR");
    }

    /// <summary>
    /// Unity runs a trigger handler that returns IEnumerator as a coroutine, which is what lets the
    /// waits work.
    /// </summary>
    private IEnumerator OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("On Logg enter");
        if (col.gameObject.layer == playerLYR)
        {
            Debug.Log("Player on Log");
            yield return new WaitForSecondsRealtime(0.2f);
            crushPumpkin.CrushObject();
            throwPumpkin.GetComponent<Rigidbody2D>().AddForce(Vector2.up * throwingForce);
            yield return new WaitForSecondsRealtime(0.1f);
            throwPumpkin.CrushObject();
        }
    }
}
