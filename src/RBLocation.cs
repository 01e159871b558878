/*
 * Holds a 2D local position and rotation so a rigidbody part can be restored.
 */
using UnityEngine;

public class RBLocation
{
    public Vector2 position;
    public Quaternion rotation;

    public RBLocation(Vector2 _location,Quaternion _rotation)
    {
        position = _location;
        rotation = _rotation;
    }
    
    
}
