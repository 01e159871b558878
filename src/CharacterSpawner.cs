/*
 * Spawns a ragdoll character prefab onto a car, binds its joints to the car's Rigidbody2D and then
 * manages its physics during the race. SpawnCharacter is a coroutine that picks the prefab from
 * the car's control type. A player car uses the in-game selection flags, a replayed run uses the
 * recorded index, and a friend run uses a random entry of the friends list. It instantiates the
 * prefab at hipPosition, parents it to the car, points each joint that is present at the car body,
 * and keeps every body of the character out of simulation for one second. RemoveCharacter and
 * ResetCharacter destroy and respawn the stored prefab, GameOverPhysics cuts every joint loose,
 * and SetCharacterDynamicMode switches the character's bodies between Dynamic and Static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSpawner : MonoBehaviour
{
    public GameObject oggy, olivia, jack, johntheDon;
    public Transform hipPosition, handPosition, footPosition;
    public Material bwMat;

    CharacterSelectionInGame selectCharacter;
    GameObject controller;
    Rigidbody2D[] characRigidBody;
    public Rigidbody2D carRigidBody;
    CharacterConnection hingeConnection;
    /// <summary>
    /// The live character instance, null until SpawnCharacter runs. Unity's overloaded equality
    /// also makes a destroyed instance compare equal to null, so the null checks below skip it
    /// after RemoveCharacter.
    /// </summary>
    GameObject charac;
    Rigidbody2D rb;
    GameObject characterPrefab;

    public Sprite[] characterFaces;
    public string name;
    List<GameObject> friends = new List<GameObject>();

    /// <summary>
    /// Requires an object tagged GameController that carries CharacterSelectionInGame.
    /// FindGameObjectWithTag returns null when none exists, and the GetComponent call then throws.
    /// </summary>
    private void Awake()
    {
        controller = GameObject.FindGameObjectWithTag("GameController");
        selectCharacter = controller.GetComponent<CharacterSelectionInGame>();

    }

    /// <summary>
    /// Must be started with StartCoroutine. Everything up to the yield runs in the starting frame,
    /// and the bodies are re-enabled one second later.
    /// </summary>
    public IEnumerator SpawnCharacter()
    {

        rb = gameObject.GetComponent<Rigidbody2D>();
        SN_AIPlayer replayPlayer = GetComponent<SN_AIPlayer>();

        // oggy is the fallback whenever no branch below assigns a prefab, for example a recorded
        // index outside 0 to 2.
        characterPrefab = oggy;

        CarController carController = GetComponent<CarController>();

        if (carController.controlType == CarController.ControlType.PLAYER)
        {
            // The flags are tested in index order, so the first true entry wins. If none is true,
            // the prefab stays oggy and name keeps whatever it held before.
            if (selectCharacter.characters[0] == true)
            {
                characterPrefab = oggy;
                name = "OGGY";
            }
            else if (selectCharacter.characters[1] == true)
            {
                characterPrefab = olivia;
                name = "OLIVIA";
            }
            else if (selectCharacter.characters[2] == true)
            {
                characterPrefab = johntheDon;
                name = "JACK";
            }
            else if (selectCharacter.characters[3] == true)
            {
                name = "COCKROACHES";
            }
        }
        else if (carController.controlType == CarController.ControlType.AI ||
            carController.controlType == CarController.ControlType.ENEMY)
        {
            // AI and ENEMY cars must carry SN_AIPlayer, because replayPlayer is dereferenced here.
            // Any other aiType keeps the oggy prefab.
            if (replayPlayer.aiType == SN_AIPlayer.AIType.PREVIOUS_PLAY)
            {
                SN_InputData playerData = replayPlayer.CarData;

                if(playerData.selectedCharacterIndex == 0)
                {
                    characterPrefab = oggy;
                }
                else if (playerData.selectedCharacterIndex == 1)
                {
                    characterPrefab = olivia;
                }
                else if (playerData.selectedCharacterIndex == 2)
                {
                    characterPrefab = johntheDon;
                }


            }

            else if (replayPlayer.aiType == SN_AIPlayer.AIType.FRIEND_PLAY)
            {
                // Range with int arguments excludes the upper bound, so with 3 friends it returns
                // 0, 1 or 2.
                name = CharacterSelectionInGame.friends[UnityEngine.Random.Range(0, CharacterSelectionInGame.friends.Count)];
                // A name that matches none of the cases leaves the prefab at oggy.
                switch (name)
                {
                    case "OGGY":
                        characterPrefab = oggy;
                        break;
                    case "OLIVIA":
                        characterPrefab = olivia;
                        break;
                    case "JACK":
                        characterPrefab = johntheDon;
                        break;
                }

            }
        }


        // characterPrefab is kept in a field so ResetCharacter can spawn the same prefab again.
        charac = GameObject.Instantiate(characterPrefab, hipPosition.position, Quaternion.identity);

        if (carController.controlType == CarController.ControlType.AI ||
            carController.controlType == CarController.ControlType.ENEMY)
        {
            if (replayPlayer.aiType == SN_AIPlayer.AIType.PREVIOUS_PLAY)
            {
                // Every renderer of a replayed character is moved to the "GhostVehicle" sorting
                // layer so it draws with the ghost car.
                int ghostLayerId = SortingLayer.NameToID("GhostVehicle");
                SpriteRenderer[] sprites = charac.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer s in sprites)
                {
                    s.sortingLayerID = ghostLayerId;
                }
            }
            else if (replayPlayer.aiType == SN_AIPlayer.AIType.FRIEND_PLAY)
            {
                // This runs before SetParent below, so the lookup finds a renderer on the car's
                // own hierarchy rather than on the new character, and the character then draws on
                // the car's layer.
                int layerId = SortingLayer.NameToID(GetComponentInChildren<SpriteRenderer>().sortingLayerName);
                SpriteRenderer[] sprites = charac.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer s in sprites)
                {
                    s.sortingLayerID = layerId;
                }
            }
        }

        // The prefab root must carry CharacterConnection. Each joint slot is optional, and only
        // the slots that are present are connected to the car body, which is what holds the
        // ragdoll on the car.
        hingeConnection = charac.GetComponent<CharacterConnection>();
        if(hingeConnection.hipConnection != null)
        {
            hingeConnection.hipConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if(hingeConnection.handConnection != null)
        {
            hingeConnection.handConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.rightKneeConnection != null)
        {
            hingeConnection.rightKneeConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.leftKneeConnection != null)
        {
            hingeConnection.leftKneeConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.rightFootConnection != null)
        {
            hingeConnection.rightFootConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.leftFootConnection != null)
        {
            hingeConnection.leftFootConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.hipSpring != null)
        {
            hingeConnection.hipSpring.connectedBody = GetComponent<Rigidbody2D>();
        }

        charac.transform.position = new Vector3(hipPosition.transform.position.x, hipPosition.transform.position.y, hipPosition.transform.position.z);
        // SetParent keeps the world position by default, so the character stays at the hip point
        // and from then on moves with the car's transform.
        charac.transform.SetParent(transform);

        // The bodies are gathered after the joints are connected. While simulated is false,
        // physics neither moves them nor lets them collide.
        Rigidbody2D[] allBodies = charac.GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < allBodies.Length; i++)
            allBodies[i].simulated = false;

        // WaitForSeconds uses scaled time, so if Time.timeScale is 0 the re-enable is held until
        // time runs again.
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < allBodies.Length; i++)
            allBodies[i].simulated = true;
    }

    /// <summary>
    /// Clears and disables every joint that is present, so the character falls free of the car.
    /// hingeConnection always refers to the latest spawned instance. rb is the car body cached by
    /// SpawnCharacter, and setting its drag to 1 slows the car.
    /// </summary>
    public void GameOverPhysics()
    {
        if (charac != null)
        {
            if (hingeConnection.hipConnection != null)
            {
                hingeConnection.hipConnection.connectedBody = null;
                hingeConnection.hipConnection.enabled = false;
            }
            if (hingeConnection.handConnection != null)
            {
                hingeConnection.handConnection.connectedBody = null;
                hingeConnection.handConnection.enabled = false;
            }
            if (hingeConnection.rightKneeConnection != null)
            {
                hingeConnection.rightKneeConnection.connectedBody = null;
                hingeConnection.rightKneeConnection.enabled = false;
            }
            if (hingeConnection.leftKneeConnection != null)
            {
                hingeConnection.leftKneeConnection.connectedBody = null;
                hingeConnection.leftKneeConnection.enabled = false;
            }
            if (hingeConnection.rightFootConnection != null)
            {
                hingeConnection.rightFootConnection.connectedBody = null;
                hingeConnection.rightFootConnection.enabled = false;
            }
            if (hingeConnection.leftFootConnection != null)
            {
                hingeConnection.leftFootConnection.connectedBody = null;
                hingeConnection.leftFootConnection.enabled = false;
            }
            if (hingeConnection.hipSpring != null)
            {
                hingeConnection.hipSpring.connectedBody = null;
                hingeConnection.hipSpring.enabled = false;
            }

            rb.drag = 1f;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame. The charac field keeps the reference, which
    /// still compares equal to null afterwards, until ResetCharacter replaces it.
    /// </summary>
    public void RemoveCharacter()
    {
        Destroy(charac);
    }

    /// <summary>
    /// Needs characterPrefab from an earlier SpawnCharacter. It does not destroy the current
    /// instance, so call RemoveCharacter first or the old one stays in the scene. Unlike
    /// SpawnCharacter, it does not pause the new bodies for a second.
    /// </summary>
    public void ResetCharacter()
    {
        CarController control = GetComponent<CarController>();
        SN_AIPlayer replayPlayer = GetComponent<SN_AIPlayer>();

        charac = GameObject.Instantiate(characterPrefab, hipPosition.position, Quaternion.identity);
        hingeConnection = charac.GetComponent<CharacterConnection>();

        if (hingeConnection.hipConnection != null)
        {
            hingeConnection.hipConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.handConnection != null)
        {
            hingeConnection.handConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.rightKneeConnection != null)
        {
            hingeConnection.rightKneeConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.leftKneeConnection != null)
        {
            hingeConnection.leftKneeConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.rightFootConnection != null)
        {
            hingeConnection.rightFootConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.leftFootConnection != null)
        {
            hingeConnection.leftFootConnection.connectedBody = GetComponent<Rigidbody2D>();
        }
        if (hingeConnection.hipSpring != null)
        {
            hingeConnection.hipSpring.connectedBody = GetComponent<Rigidbody2D>();
        }

        charac.transform.position = new Vector3(hipPosition.transform.position.x, hipPosition.transform.position.y, hipPosition.transform.position.z);       
        charac.transform.SetParent(transform);

        // As in SpawnCharacter, AI and ENEMY cars take this branch.
        if (control.controlType == CarController.ControlType.AI ||
            control.controlType == CarController.ControlType.ENEMY)
        {
            if (replayPlayer.aiType == SN_AIPlayer.AIType.PREVIOUS_PLAY)
            {
                int ghostLayerId = SortingLayer.NameToID("GhostVehicle");
                SpriteRenderer[] sprites = charac.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer s in sprites)
                {
                    // Here a replayed character also gets bwMat on every renderer, which
                    // SpawnCharacter does not apply.
                    s.material = bwMat;
                    s.sortingLayerID = ghostLayerId;
                }

            }
            else if (replayPlayer.aiType == SN_AIPlayer.AIType.FRIEND_PLAY)
            {
                int layerId = SortingLayer.NameToID(GetComponentInChildren<SpriteRenderer>().sortingLayerName);
                SpriteRenderer[] sprites = charac.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer s in sprites)
                {
                    s.sortingLayerID = layerId;
                }
            }
        }
    }

    /// <summary>
    /// Re-queries the bodies on each call, so it always acts on the current instance. Both branches
    /// leave simulated true, which also ends the one-second pause if this is called during it.
    /// Static bodies ignore forces and joints.
    /// </summary>
    public void SetCharacterDynamicMode(bool permission)
    {
        if (charac != null)
        {
            characRigidBody = charac.transform.GetComponentsInChildren<Rigidbody2D>();
            if (permission == true)
            {
                for (int i = 0; i < characRigidBody.Length; i++)
                {
                    characRigidBody[i].bodyType = RigidbodyType2D.Dynamic;
                    characRigidBody[i].simulated = true;
                }
            }
            else
            {
                for (int i = 0; i < characRigidBody.Length; i++)
                {
                    characRigidBody[i].bodyType = RigidbodyType2D.Static;
                    characRigidBody[i].simulated = true;
                }
            }
        }
    }
}
