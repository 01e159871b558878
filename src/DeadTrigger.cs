/*
 * Handles a car's body touching the ground. An AI car is frozen in place and its whole object is
 * destroyed three seconds later. A player car, if the level is not complete and
 * manager.fuelReviveDone is set, is lifted five units, set upright and has its wheels re-seated.
 * OnEnable caches the car's hierarchy: this object sits under the body, the body under the car
 * root, and the root has a Wheels child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadTrigger : MonoBehaviour {

	private GameManager manager;
	private CarController carController;
	private CharacterSpawner character;
	public bool playerCrash;
	private float collisionTime;
	private Transform root;
	private Transform wheelRoot;
	private Rigidbody2D[] wheels;
	public bool willFlip = true;
	Vector3[] wheelsPosition = new Vector3[2];
	private int themeID;
	public bool enter;


	void OnEnable(){

		manager = GameManager.instance;
		carController = GetComponentInParent<CarController>();
		character = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterSpawner> ();

		themeID = PlayerPrefs.GetInt ("SelectedTheme", 0);


		Transform body = transform.parent;
		root = body.parent;
		wheelRoot = root.Find ("Wheels");
		wheels = wheelRoot.GetComponentsInChildren<Rigidbody2D> ();
    }

    IEnumerator OnTriggerEnter2D(Collider2D col)
      {
        if ((col.CompareTag("Ground") && !playerCrash && willFlip))
        {           

			// Each Rigidbody2D under the body is stopped, made kinematic and removed from
			// simulation, so the wreck stays put until it is destroyed.
			if( carController.controlType == CarController.ControlType.AI ){

				Rigidbody2D[] _rigidbodies = transform.parent.GetComponentsInChildren<Rigidbody2D>();
				if( _rigidbodies != null  ){
					for( int k=0; k< _rigidbodies.Length; k++){
						if( _rigidbodies[k] != null ){
							_rigidbodies[k].velocity = Vector2.zero;
							_rigidbodies[k].angularVelocity = 0;
							_rigidbodies [k].bodyType = RigidbodyType2D.Kinematic;
							_rigidbodies [k].simulated = false;

						} else {
							// A null entry decrements friendsCarSpawned and destroys the car at
							// once.
							GameManager.instance.friendsCarSpawned--;
							DestroyCar ();
						}

					}
					Invoke ("DestroyCar", 3);
				}

			} else if (carController.controlType == CarController.ControlType.PLAYER)
            {
				if(!manager.levelCompleted)
				{
					if(manager.fuelReviveDone)
					{
                        // The collider stays off during the reset so the trigger cannot fire again
                        // partway through. The wait uses real time, so Time.timeScale does not
                        // affect it.
                        GetComponent<BoxCollider2D>().enabled = false;

                        yield return new WaitForSecondsRealtime(1f);
                        Transform body = transform.parent; 
						
						// Wheels are made static and parented to the body, so moving the body
						// carries them along.
						for (int i = 0; i < wheels.Length; i++)
						{
							wheels[i].bodyType = RigidbodyType2D.Static;
							wheels[i].transform.SetParent(body);
						}
						body.position = new Vector3(body.position.x, body.position.y + 5, body.position.z);
						body.rotation = Quaternion.identity;

                        // Afterwards the wheels return to the Wheels root and become dynamic
                        // again.
                        for (int i = 0; i < wheels.Length; i++)
						{
							wheels[i].bodyType = RigidbodyType2D.Static;
							wheels[i].transform.SetParent(wheelRoot);
							wheels[i].bodyType = RigidbodyType2D.Dynamic;
						}
						if (PlayerPrefs.GetInt("CharacterID") <= 2)
						{
							body.GetComponent<CharacterSpawner>().RemoveCharacter();
							body.GetComponent<CharacterSpawner>().ResetCharacter();
						}
                        
                        GetComponent<BoxCollider2D>().enabled = true;

                        Debug.Log("Is Player Dead " + manager.isDead);
                        enter = true;
                    }
				}
			}
		}
	}

	void DestroyCar(){
		GameManager.instance.friendsCarSpawned--;
		Transform body = transform.parent;
		Transform fullCar = body.parent;
		Destroy (fullCar.gameObject);
	}
}
