/*
 * Controls an AI car through its CarController. StartPreviousReplayCar parses a JSON recording
 * into SN_InputData, gives the car bwMat and the "GhostVehicle" sorting layer, and starts
 * PlayGhostCar. PlayGhostCar triggers Acceleration 2 and 5 seconds later unless
 * GameManager.instance.deactivateAIs is set. ActivateAIs and DeactivateAIs switch every
 * Rigidbody2D under the parent on or off for friend and replay cars. ActivateAIs first waits until
 * the car is no more than 100 units ahead of the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SN_AIPlayer : MonoBehaviour
{
    public CarController carController;
    Transform playerTransform;
    RaycastHit2D hit;
    public LayerMask roadLayer;
    public AIType aiType;
    public State state;
    public Material bwMat;
    SN_InputData carData;
    Rigidbody2D carRigid;
    string json = string.Empty;
    Rigidbody2D[] rigids;
    bool isLastMoment;
    /// <summary>
    /// Null until StartPreviousReplayCar parses its JSON.
    /// </summary>
    public SN_InputData CarData
    {
        get
        {
            return carData;
        }
    }


    public enum AIType
    {
        MY_PLAY,
        PREVIOUS_PLAY,
        FRIEND_PLAY,
    }
    public enum State
    {
        NONE,
        ACCELERATE,
        BRAKE,
        ACCELERATE_RELEASE,
        BRAKE_RELEASE,
    }

    void Awake()
    {
        carRigid = GetComponent<Rigidbody2D>();
        // Requires an object tagged "Player" when this car wakes.
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        // Collects the Rigidbody2D of this object and of every sibling under the same parent.
        rigids = transform.parent.GetComponentsInChildren<Rigidbody2D>();
    }

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    void GameManager_OnGameOut()
    {
    }

    void GameManager_OnGamePlaying()
    {
    }

    IEnumerator ActivateAIs()
    {

        while (playerTransform == null)
        {
            playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
            yield return null;
        }
        rigids = transform.parent.GetComponentsInChildren<Rigidbody2D>();
        // Example: car at x 250 and player at x 120 give 130, so it keeps waiting; once the player
        // reaches 150 the gap is 100 and the bodies switch on.
        while (playerTransform && transform.position.x - playerTransform.position.x > 100)
        {
            yield return null;
        }

        if (aiType == AIType.FRIEND_PLAY || aiType == AIType.PREVIOUS_PLAY)
        {
			for (int i = 0; i < rigids.Length; i++) {
				if (rigids [i] != null) {
					rigids [i].bodyType = RigidbodyType2D.Dynamic;
					rigids [i].simulated = true;
				}
			}
        }
    }

    IEnumerator DeactivateAIs()
    {
        // Velocities are zeroed before the bodies become kinematic and unsimulated, so they start
        // from rest when switched on again.
        yield return new WaitForSeconds(2);
        rigids = transform.parent.GetComponentsInChildren<Rigidbody2D>();
        if (aiType == AIType.FRIEND_PLAY || aiType == AIType.PREVIOUS_PLAY)
        {
			for (int i = 0; i < rigids.Length; i++) {
				if (rigids [i] != null) {
					rigids [i].velocity = Vector2.zero;
					rigids [i].angularVelocity = 0;
					rigids [i].bodyType = RigidbodyType2D.Kinematic;
					rigids [i].simulated = false;
				}
			}
        }
    }

    public void StartPreviousReplayCar(string _json)
    {
        aiType = AIType.PREVIOUS_PLAY;
        json = _json;
        carData = JsonUtility.FromJson<SN_InputData>(json);
        StartCoroutine(PlayGhostCar());

        // Requires a CarCustomizationLoader on the same object.
        CarCustomizationLoader _loader = GetComponent<CarCustomizationLoader>();
        _loader.AssignMaterial(bwMat);
        _loader.AssignSortingLayer("GhostVehicle");
    }

    public void StartFriendCar(string _json)
    {
        aiType = AIType.FRIEND_PLAY;
        json = _json;
    }
	public void StartFriendCarRand(int carIndex)
	{
		aiType = AIType.FRIEND_PLAY;
	}

    IEnumerator PlayGhostCar()
    {
        // Accelerate happens 2 seconds after the start and again 3 seconds after that, 5 in all.
        yield return new WaitForSeconds(2);
		if (!GameManager.instance.deactivateAIs) {
			carController.Invoke ("Acceleration", 0);
			yield return new WaitForSeconds (3);
			carController.Invoke ("Acceleration", 0);
		}
    }

	IEnumerator PlayGhostCar_OLD()
	{
		carController.Invoke("Acceleration", 0);
		yield return new WaitForSeconds(3);
		carController.Invoke("Acceleration", 0);

		carData = null;

		if (carData == null) {
		} else if (carData != null) {
			DeadTrigger _deadTrigger = GetComponentInChildren<DeadTrigger> ();
			for (int i = 0; i < carData.inputInterval.Count; i++) {
				while (GameManager.instance.isDead || (playerTransform && (transform.position.x - playerTransform.position.x > 70))) {
					yield return null;
				}
				if (_deadTrigger != null) {
					if ((i < carData.inputInterval.Count - 2) || (i == 0)) {
						_deadTrigger.willFlip = true;
					} else {
						_deadTrigger.willFlip = false;
					}
				}

				if(aiType == AIType.FRIEND_PLAY) {
					yield return new WaitForSeconds (carData.inputInterval[i]);
					carController.Invoke(carData.methodName[i], 0f);
				}else if(aiType == AIType.PREVIOUS_PLAY){
					yield return new WaitForSeconds(carData.inputInterval[i]);
					carController.Invoke(carData.methodName[i], 0);
				}
				else{
					isLastMoment = true;
					break;
				}
			}
		}
	}

	void Update_OLD()
	{
		if (state == State.ACCELERATE)
		{
			carController.Acceleration();
		}
		else if (state == State.BRAKE)
		{
			carController.Brake();
		}
		else if (state == State.ACCELERATE_RELEASE)
		{
			carController.AccelerateRelease();
		}
		else if (state == State.BRAKE_RELEASE)
		{
			carController.GasBrakeRelease();
		}
	}


}
