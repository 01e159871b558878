/*
 * Turns its GameObject off at Awake unless the android flag is set; the other platform flags are
 * not read here.
 */
using UnityEngine;

public class OSControl : MonoBehaviour {

    public bool android = false;

    public bool iOS = false;

    public bool tizen = false;

    public bool macOS = false;

    public bool windows = false;

    [Space]
    public bool destroyMe = false;

    void Awake() {

        if ( !android )
        {
            Deactivate();
        }
    }

    void Deactivate() {

        // destroyMe picks destroying over deactivating.
        if( destroyMe )
        {
            Destroy( gameObject );
        }
        else
        {
            gameObject.SetActive( false );
        }

    }

}
