using UnityEngine;

/// <summary>
/// Has no members; SmoothFollow2D only holds a reference of this type.
/// </summary>
public class CameraOffset : MonoBehaviour
{

}
