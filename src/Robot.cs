/*
 * Sets the Animator's Offset parameter to a random value from 0 to 1 at start.
 */
using UnityEngine;

public class Robot : MonoBehaviour {

    void Start () {
        Animator robotAnim = GetComponent<Animator>();
        robotAnim.SetFloat("Offset", Random.Range(0.0f, 1.0f));
    }

}
