/*
 * Plays the COME trigger on trapAnimator when something on the player interaction layer enters the
 * trigger. After a real-time delay, it pushes the player's car with an impulse and plays the
 * attached AudioSource if there is one. Each entry starts this sequence again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorSingle : MonoBehaviour
{
    [SerializeField]
    private Animator trapAnimator;

    private int playerLYR;

    [SerializeField]
    private Vector2 force = new Vector2(250, 250);
    [SerializeField]
    private Vector2 cockroachCarForce = new Vector2(3, 18);
    [SerializeField]
    private float delay=0.5f;

    private void Activate()
    {
        trapAnimator.SetTrigger("COME");
        StartCoroutine(DelayForce());
    }

    private IEnumerator DelayForce()
    {
        // The wait uses real time, so the delay is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(delay);
        int characterID = PlayerPrefs.GetInt("CharacterID");
        // Character IDs up to 2 get force, (250, 250) by default. Higher IDs get
        // cockroachCarForce, (3, 18) by default.
        if (characterID <= 2)
        {
            StartPoint.PlayerCarController.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
        }
        else
        {
            StartPoint.PlayerCarController.GetComponent<Rigidbody2D>().AddForce(cockroachCarForce, ForceMode2D.Impulse);
        }
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    private void Awake()
    {
        playerLYR = LayerMask.NameToLayer("PlayerInteractionLYR");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == playerLYR)
        {
            Debug.Log(collision.gameObject.name);
            Activate();
        }
    }
}
