/*
 * An empty MonoBehaviour with no fields and no behavior of its own.
 */
using UnityEngine;

public class SN_RivalPlayer : MonoBehaviour
{
    
}
