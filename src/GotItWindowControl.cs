/*
 * Shows a popup car image that slides in through the Animator's "COME" flag. WindowGo clears the
 * flag and deactivates the object five seconds later, after the exit animation has had time to
 * play.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GotItWindowControl : MonoBehaviour
{
    public static GotItWindowControl instance;
    [SerializeField] Animator anim;
    [SerializeField] Image socCarImage;
    [SerializeField] Text textUsesLeft;
    [SerializeField] Sprite[] carImages;
    int index;

    void Awake()
    {
        instance = this;
    }

    public void WindowCome(int _index)
    {
        gameObject.SetActive(true);
        // _index must be a valid position in carImages, or this line throws.
        socCarImage.sprite = carImages[_index];
        index = _index + 6;
        anim.SetBool("COME", true);
    }

    public void WindowGo()
    {
        anim.SetBool("COME", false);
        StartCoroutine(DisableGameObject());
    }

    IEnumerator DisableGameObject()
    {
        yield return new WaitForSeconds(5f);
        gameObject.SetActive(false);
    }

    public void SetPlayer()
    {
    }
}
