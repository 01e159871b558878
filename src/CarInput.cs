/*
 * Passes gas and brake input to the assigned CarController, records which pedal is held and plays
 * release sounds. SetController must run before any pedal method, because each of them calls the
 * controller directly.
 */
using UnityEngine;

public class CarInput : MonoBehaviour
{
    [HideInInspector]
    public CarController carController;
    [HideInInspector]
    public float t;
    [HideInInspector]
    public bool accelerateOn, brakeOn;
    public AudioSource carAcceleratingSound;
    public AudioClip[] carAudios;
    private bool carAccel;
    private int accelTime;
    /// <summary>
    /// Assigned in Awake, so it refers to the instance that woke most recently.
    /// </summary>
    public static CarInput instance;


    private bool startmasseage;

    void Awake()
    {
        instance = this;
    }

    public void SetController(CarController _controller)
    {
        carController = _controller;
    }

    public void Gas()
    {
        carController.Acceleration();
        // Pressing gas, like pressing brake, resets t to zero.
        t = 0;
        carAccel = true;
        accelerateOn = true;
    }

    public void Brake()
    {
        carController.Brake();
        t = 0;
        carAccel = true;
        brakeOn = true;
    }

    public void ReleaseGasBrake()
    {
        carController.GasBrakeRelease();
        carAccel = false;
        brakeOn = false;
    }

    public void ReleaseAccelerate()
    {
        carController.AccelerateRelease();
        carAccel = false;
        accelerateOn = false;
    }

    public void CarAccelerationReleaseAudio()
    {
        // Index 0 is the acceleration-release clip and index 1 the brake-release clip, so
        // carAudios needs at least two entries.
        carAcceleratingSound.clip = carAudios[0];
        carAcceleratingSound.Play();
    }
   
    public void CarBrakeReleaseAudio()
    {
        carAcceleratingSound.clip = carAudios[1];
        carAcceleratingSound.Play();
    }

}
