using UnityEngine;

/// <summary>
/// Marks a car's wheel for the wheel effects; StartPoint finds wheels by this type and retags them.
/// Has no members.
/// </summary>
public class WheelParticle : MonoBehaviour
{

}
