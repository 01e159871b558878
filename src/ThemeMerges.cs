/*
 * Waits one frame per direct child plus one more, then deactivates its own object.
 */
using UnityEngine;
using System.Collections;

public class ThemeMerges : MonoBehaviour {
    void Start() {
        StartCoroutine(RenderAsync());
    }

    IEnumerator RenderAsync() {
        foreach(Transform child in transform) {
            yield return null;
        }
        yield return null;

        gameObject.SetActive(false);
    }

    void StartPost1() {
        Transform GS = GameObject.Find("/GameStart").transform.Find("GS");		

        // Detaching first keeps GS's children alive as root objects when GS's parent is destroyed.
        GS.DetachChildren();

        Destroy(GS.parent.gameObject);

        // StartPost2 is reached only through this name-based Invoke.
        Invoke("StartPost2", 0.2f);
    }

    void StartPost2() {
        GameObject hideCanvas = GameObject.Find("/HideCanvas");
        Destroy(hideCanvas);

        gameObject.SetActive(false);
    }

}
