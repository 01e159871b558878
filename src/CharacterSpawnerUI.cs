/*
 * Shows the chosen character sitting on a car in the selection screen. Unity calls Awake before
 * the first OnEnable, so SetPlayer on the referenced CharacterSelection runs before any character
 * is loaded. Each OnEnable reads "CharacterID" from PlayerPrefs, instantiates the matching prefab,
 * ties its joints to this object's Rigidbody2D, parents it here and assigns changableMat to one
 * renderer. OnDisable destroys the instance, so toggling the object rebuilds the character from
 * the current saved ID. GameOverPhysics detaches the joints the same way the in-game spawner does.
 */
using UnityEngine;

public class CharacterSpawnerUI : MonoBehaviour
{
    public GameObject[] selectedCharacParts;
    public GameObject oggy, olivia, jack, johntheDon;
    public Transform hipPosition, handPosition, footPosition;
    CharacterSelection selectCharacter;
    public GameObject characterSelectioncontroller;
    public Rigidbody2D carRigidBody;
    CharacterConnection hingeConnection;
    public GameObject charac;
    Rigidbody2D rb;
    public Material changableMat;

    private void Awake()
    {
        selectCharacter = characterSelectioncontroller.GetComponent<CharacterSelection>();

        selectCharacter.SetPlayer();
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        LoadCharacter();
    }

    /// <summary>
    /// Pairs with OnEnable so that each enable creates exactly one fresh instance.
    /// </summary>
    private void OnDisable()
    {
        Destroy(charac);
    }

    /// <summary>
    /// rb is cached even when no character is spawned, and GameOverPhysics later uses it.
    /// </summary>
    public void LoadCharacter()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        // GetInt returns 0 when the key is absent, which selects oggy.
        int characterId = PlayerPrefs.GetInt("CharacterID");

        GameObject currentChar = oggy;

        if (characterId == 0)
        {
            currentChar = oggy;
        }
        if (characterId == 1)
        {
            currentChar = olivia;
        }
        if (characterId == 2)
        {
            currentChar = johntheDon;
        }
        if (characterId == 3)
        {
            currentChar = jack;
        }

        // Only IDs up to 2 spawn a character. ID 3 picks jack but instantiates nothing, and a
        // negative ID passes the check with the oggy default.
        if (PlayerPrefs.GetInt("CharacterID") <= 2)
        {
            charac = GameObject.Instantiate(currentChar, Vector2.zero, Quaternion.identity);
            // This scans every active object in the scene that has the tag, not just the parts of
            // this character.
            selectedCharacParts = GameObject.FindGameObjectsWithTag("PlayerCharacter");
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

            // The instance was created at the origin. It is moved to the hip point and then
            // parented, keeping that world position.
            charac.transform.position = new Vector3(hipPosition.transform.position.x, hipPosition.transform.position.y, hipPosition.transform.position.z);
            charac.transform.SetParent(transform);
            // GetComponentInChildren returns only the first renderer it finds, so only that one
            // receives changableMat.
            charac.GetComponentInChildren<SpriteRenderer>().material = changableMat;          
        }
    }

    /// <summary>
    /// Reapplies changableMat to the instance from the last LoadCharacter. The same ID guard skips
    /// this when LoadCharacter spawned nothing.
    /// </summary>
    public void ResetCharacterColor()
    {
        if (PlayerPrefs.GetInt("CharacterID") <= 2)
        {
            charac.GetComponentInChildren<SpriteRenderer>().material = changableMat;          
        }
    }

    /// <summary>
    /// Disconnects and disables each joint that is present so the character drops off, then adds
    /// drag to this object's body.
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
}
