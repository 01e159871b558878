/*
 * Responds to 2D collisions with objects tagged PlayerWheel or CrushObject by fetching this
 * object's Rigidbody2D.
 */
using UnityEngine;

public class CarForce : MonoBehaviour
{
   void OnCollisionEnter2D(Collision2D coll)
   {
       if (coll.gameObject.CompareTag("PlayerWheel") || coll.gameObject.CompareTag("CrushObject"))
       {
           Rigidbody2D rBody = GetComponent<Rigidbody2D>();
       }
   }
}
