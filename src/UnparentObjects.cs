/*
 * Reparents this object under parentObject when ResetParentLink is called.
 */
using UnityEngine;

public class UnparentObjects : MonoBehaviour
{
    public Transform parentObject;

    public void ResetParentLink()
    {
        transform.SetParent(parentObject);
    }
}
