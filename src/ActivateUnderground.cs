/*
 * Sets GameManager's underground flag to isInUnderground when a CoinTrigger collider enters.
 */
using UnityEngine;

public class ActivateUnderground : MonoBehaviour 
{
	public bool isInUnderground = true;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.CompareTag("CoinTrigger"))
		{
			GameManager.instance.undergroundActive = isInUnderground;
		}
	}
}
