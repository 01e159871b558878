using UnityEngine;
using System.Collections;

public class BottleCrush: MonoBehaviour
{
	// Particle Effect Object.
	public GameObject crushFX;
	
	// Array of all colliders attached.
	private Collider2D[] colliders;
	
	// Should the object automatically destroy its self after break?
	public bool selfDestroy = false;

	void Awake ()
	{
		// Collected once, including child colliders, so OnDisable and Crush act on the same set.
		colliders = GetComponentsInChildren<Collider2D>();
	}
	
	// If collider is the direct object or the child (coins counter) then perform break.
	IEnumerator OnTriggerEnter2D(Collider2D coll)
	{
		// The 0.1 s wait delays the break slightly after the trigger touches it.
		yield return new WaitForSeconds(0.1f);
		if(coll.gameObject.CompareTag("CoinTrigger"))
		{
			Crush();
		}
	}
	
	// If the object get back to its inactive state, for reuse then restablish its state.
	void OnDisable ()
	{
		// Return the ability to render the object.
		GetComponent<SpriteRenderer>().enabled = true;
		
		// Back all the colliders to the previous state which is enabled.
		for (int i = 0; i < colliders.Length; i++) 
		{
			colliders[i].enabled = true;
		}
		
		// Hides the effect so a reused bottle starts intact; runs on every disable, including
		// after Crush.
		crushFX.SetActive (false);
	}
	
	// This function handles the functionality of breaking the vase by looping through all the collider and disable them
	// followings with particle effect
	public void Crush ()
	{
		// Activate the crush FX.
		crushFX.SetActive(true);
		
		// Remove the non visible renderer from camera.
		GetComponent<SpriteRenderer>().enabled = false;
		
		// Play breaking sound if audio source is present.
		if (GetComponent<AudioSource> () != null) 
		{
			GetComponent<AudioSource>().Play ();
		}
		
		// Loop through each collider and perform a disable action.
		// This is because the object might have 1 or more colliders by also its child objects.
		for (int i = 0; i < colliders.Length; i++) 
		{
			// Disabling every collider stops repeated triggers and lets the player pass through
			// the broken bottle.
			colliders[i].enabled = false;
		}
		
		if (selfDestroy) {
			// Destroy object after some time.
			Invoke ("DestroyObject", 2f);
		}
	}
	
	void DestroyObject ()
	{
		// Destroying also triggers OnDisable, which restores renderer and colliders just before
		// removal.
		Destroy (gameObject);
	}
}
