/*
 * Removes an AI car in two cases. Hitting a DestroyZone collider shows a particle effect and
 * destroys the whole car one second later. Entering a CrashPoint trigger destroys it after half a
 * second.
 */
using UnityEngine;

public class DestroyAI : MonoBehaviour {

	private GameManager manager;
	private CharacterSpawner character;
	private CarController carController;
	public bool playerCrash;
	private float collisionTime;
	public GameObject carDestroyParticle;
	
	void OnEnable(){
		
		manager = GameManager.instance;
		carController = GetComponentInParent<CarController>();

	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.CompareTag ("Ground"))
		{

		}
		else
		{
			if (col.gameObject.CompareTag("DestroyZone") && !playerCrash)
			{
				// playerCrash blocks repeat scheduling, and leaving a Ground contact clears it.
				playerCrash = true;
				carDestroyParticle.SetActive(true);
				Invoke("DestroyCar", 1);
			}
		}
	}


	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag("CrashPoint") && !playerCrash)
		{
			playerCrash = true;
			Invoke("DestroyCar", 0.5f);
		}
	}

	void DestroyCar(){
		Transform body = transform.parent;
		// The car root is the grandparent of this object.
		Transform fullCar = body.parent;
		Destroy (fullCar.gameObject);
	}

	void OnCollisionExit2D(Collision2D col){
		if(col.gameObject.CompareTag ("Ground")){
			playerCrash = false;
			collisionTime = 0;
		}
	}

	
}
