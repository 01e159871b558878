/*
 * Shows a crushed coconut when a CoinTrigger enters: after a 0.1 second delay the crush effect
 * turns on and the collider and coconut sprites turn off. Enabling or disabling the object
 * restores the intact state, so a reused object starts whole.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoconutCrush : MonoBehaviour
{
	
	public GameObject crushFX;
	public SpriteRenderer[] coconuts;
    
	IEnumerator OnTriggerEnter2D(Collider2D coll)
	{  
        yield return new WaitForSeconds(0.1f);

        if (coll.gameObject.CompareTag("CoinTrigger"))
		{
            CrushObject();
        }
	}

    void OnDisable()
    {
        GetComponent<Collider2D>().enabled = true;
        crushFX.SetActive(false);
        for (int i = 0; i < coconuts.Length; i++)
        {
            coconuts[i].enabled = true;
        }
    }

    void OnEnable()
    {
        GetComponent<Collider2D>().enabled = true;
        crushFX.SetActive(false);
        for (int i = 0; i < coconuts.Length; i++)
        {
            coconuts[i].enabled = true;
        }
    }

  
    
    public void CrushObject()
    {
        crushFX.SetActive(true);
        // Turning the collider off stops later triggers from crushing it again.
        GetComponent<Collider2D>().enabled = false;

        for (int i = 0; i < coconuts.Length; i++)
        {
            coconuts[i].enabled = false;
        }
    }
}
