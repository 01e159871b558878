using UnityEngine;

public class FixFPS : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        // This is checked on every enable, so re-activating the object on a slow device hides it
        // again.
        if(GameManager.instance.isLowFPS())
        {
            gameObject.SetActive(false);
        }
	}
}
