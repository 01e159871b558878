/*
 * Plays a staggered entry animation on a set of animators the first time a CoinTrigger enters. It
 * undoes the animation when GameManager raises OnGamePlaying or when the object is disabled. The
 * activate flag stops a second trigger from restarting the sequence until the next reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomizeAnimation : MonoBehaviour 
{
    public float animationOffset = 0.50f;
	public Animator[] animatorData;
    private bool activate;
    private GameObject currentTruck;
    public Collider2D collisionComponent;

    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("CoinTrigger") && !activate)
        {
            activate = true;
            for (int i = 0; i < animatorData.Length; i++)
            {
                animatorData[i].SetBool("COME", true);

                if (collisionComponent != null)
                {
                    collisionComponent.enabled = false;
                }

                // Animators that carry UnparentObjects are detached from their parent. Only the
                // last one found is kept in currentTruck, so only that one gets its parent link
                // reset.
                if (animatorData[i].GetComponent<UnparentObjects>() != null)
                {
                    currentTruck = animatorData[i].gameObject;
                    currentTruck.transform.SetParent(null);
                }

                // Waiting animationOffset after each animator spaces their starts, for example
                // three animators at 0.5 start at 0, 0.5 and 1.0 seconds.
                yield return new WaitForSeconds(animationOffset);
            }
        }
    }

    void OnEnable()
    {
        GameManager.OnGamePlaying += ResetAnimation;
    }

    void OnDisable()
    {
        GameManager.OnGamePlaying -= ResetAnimation;
        ResetAnimation();
    }
    void ResetAnimation()
    {
        activate = false;

        if (currentTruck != null)
        {
            currentTruck.GetComponent<UnparentObjects>().ResetParentLink();

        }
        
        if (collisionComponent != null)
        {
            collisionComponent.enabled = true;
        }
	
        for (int i = 0; i < animatorData.Length; i++)
        {
            animatorData[i].SetBool("COME", false);
            animatorData[i].Play("Init");
            
        }
        
    }
}
