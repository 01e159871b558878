using UnityEngine;

/// <summary>
/// Drives a car: gas pushes the body and wheels forward up to maxSpeed, brake pushes them back,
/// and a release lets the car roll. UpgradeLoader sets motorPower and maxSpeed. On the player's
/// car every input is also captured for the replay, and the time in the air and the back flips
/// are counted.
/// </summary>
public class CarController : MonoBehaviour
{
    public enum ControlType
    {
        PLAYER,
        AI,
        ENEMY,
    }

    public ControlType controlType;
    public AudioSource EngineSoundS;
    public Rigidbody2D[] wheels;
    public float motorPower = 20;
    public float maxSpeed = 15;

    public static int sn_backFlips;
    public static float sn_totalAirTime;

    Rigidbody2D carRigid;
    SN_InputDataManager inputDataManager;
    float drive;
    float lastAngle, flipAngle;
    Collider2D[] contacts = new Collider2D[8];

    void Awake()
    {
        carRigid = GetComponent<Rigidbody2D>();
        inputDataManager = GetComponent<SN_InputDataManager>();
    }

    public void StartNow()
    {
        if (controlType == ControlType.PLAYER && inputDataManager != null)
        {
            inputDataManager.StartCoroutine(inputDataManager.WaitForSaveEvents());
        }
    }

    public void SetPlayerCar()
    {
        CarInput.instance.SetController(this);
    }

    public void Acceleration()
    {
        drive = 1;
        Capture("Acceleration");
    }

    public void Brake()
    {
        drive = -1;
        Capture("Brake");
    }

    public void AccelerateRelease()
    {
        drive = 0;
        Capture("AccelerateRelease");
    }

    public void GasBrakeRelease()
    {
        drive = 0;
        Capture("GasBrakeRelease");
    }

    void Capture(string methodName)
    {
        if (controlType == ControlType.PLAYER && inputDataManager != null)
        {
            inputDataManager.CaptureEvent(methodName);
        }
    }

    void FixedUpdate()
    {
        if (drive != 0 && carRigid.bodyType == RigidbodyType2D.Dynamic && carRigid.simulated)
        {
            // The same acceleration for the body and each wheel keeps the car in one piece.
            Vector2 direction = transform.right;
            float speed = Vector2.Dot(carRigid.velocity, direction);
            if (speed * drive < maxSpeed)
            {
                carRigid.AddForce(direction * motorPower * drive * carRigid.mass);
                for (int i = 0; i < wheels.Length; i++)
                {
                    if (wheels[i] != null)
                    {
                        wheels[i].AddForce(direction * motorPower * drive * wheels[i].mass);
                    }
                }
            }
        }
        if (controlType == ControlType.PLAYER)
        {
            CountAirTime();
        }
    }

    void CountAirTime()
    {
        float angle = transform.eulerAngles.z;
        if (!OnGround())
        {
            sn_totalAirTime += Time.deltaTime;
            // A car moving right turns counter-clockwise when it flips backwards.
            flipAngle += Mathf.DeltaAngle(lastAngle, angle);
            if (flipAngle >= 360)
            {
                sn_backFlips++;
                flipAngle -= 360;
            }
        }
        else
        {
            flipAngle = 0;
        }
        lastAngle = angle;
    }

    /// <summary>
    /// Whether any part of the car, its body or a wheel, touches an object tagged Ground.
    /// </summary>
    bool OnGround()
    {
        foreach (Collider2D part in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            int count = part.GetContacts(contacts);
            for (int i = 0; i < count; i++)
            {
                if (contacts[i].CompareTag("Ground"))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
