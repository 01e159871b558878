/*
 * Turns the animator off whenever the object is enabled, then switches it on once a collider on
 * the player interaction layer touches it.
 */
using UnityEngine;

public class AnimatorContinuous : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    private int playerLayerInt;

    private void Awake()
    {
        playerLayerInt = LayerMask.NameToLayer("PlayerInteractionLYR");
    }

    private void OnEnable()
    {
        animator.enabled = false;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.layer == playerLayerInt)
        {
            animator.enabled = true;
        }
    }
}
