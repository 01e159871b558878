/*
 * Puts this object on layer 8 for three seconds after a CoinTrigger enters, then returns it to
 * layer 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeLayer : MonoBehaviour
{
    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
        // The tag is copied before the short wait, so the check uses the value it had at entry.
        string collTag = coll.tag;
        yield return new WaitForSeconds(0.001f);
        if (collTag == "CoinTrigger")
        {
            gameObject.layer = 8;

            yield return new WaitForSeconds(3);
            gameObject.layer = 11;
        }
    }

    void OnDisable()
    {
        gameObject.layer = 11;
    }
}
