/*
 * Pairs a 2D position with a rotation as one mutable snapshot value.
 */
using UnityEngine;

public class RigidBodyLocation
{
    public Vector2 position;
    public Quaternion rotation;
    public RigidBodyLocation(Vector2 _location, Quaternion _rotation)
    {
        position = _location;
        rotation = _rotation;
    }
}
