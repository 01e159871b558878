using UnityEngine;

/// <summary>
/// Root of a rider prefab: the joints that pin the rider's hip, hand, knees and feet to the car
/// body. The spawners set each joint's connectedBody to the car and cut them loose on a crash;
/// a joint left unassigned is skipped.
/// </summary>
public class CharacterConnection : MonoBehaviour
{
    public HingeJoint2D hipConnection;
    public HingeJoint2D handConnection;
    public HingeJoint2D rightKneeConnection;
    public HingeJoint2D leftKneeConnection;
    public HingeJoint2D rightFootConnection;
    public HingeJoint2D leftFootConnection;
    public SpringJoint2D hipSpring;
}
