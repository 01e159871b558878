using UnityEngine;

/// <summary>
/// Holds a car's upgrade tables and applies a level of each to its CarController: engineUpgrade
/// is the motor power, speedUpgrade the top speed and fuelUpgrade GameManager's FuelTime per
/// level. The player's car takes the levels saved for the selected car, other cars take random
/// ones.
/// </summary>
public class UpgradeLoader : MonoBehaviour
{
    public float[] engineUpgrade;
    public float[] speedUpgrade;
    public float[] fuelUpgrade;
    public CarCustomizationLoader carCustomizer;
    public Sprite[] wheelSprites;
    public Material[] carMaterials;

    CarController carController;

    void Awake()
    {
        carController = GetComponentInChildren<CarController>();
    }

    void Start()
    {
        if (carController.controlType == CarController.ControlType.PLAYER)
        {
            int car = PlayerPrefs.GetInt("SelectedCar");
            LiveCarEngineUpgrade(PlayerPrefs.GetInt("Engine" + car));
            LiveCarSpeedUpgrade(PlayerPrefs.GetInt("Speed" + car));
            GameManager.instance.FuelTime = fuelUpgrade[Mathf.Min(PlayerPrefs.GetInt("Fuel" + car), fuelUpgrade.Length - 1)];
        }
    }

    public void LiveCarEngineUpgrade(int level)
    {
        carController.motorPower = engineUpgrade[Mathf.Min(level, engineUpgrade.Length - 1)];
    }

    public void LiveCarSpeedUpgrade(int level)
    {
        carController.maxSpeed = speedUpgrade[Mathf.Min(level, speedUpgrade.Length - 1)];
    }

    public void LoadUpgradesRand(int carIndex)
    {
        LiveCarEngineUpgrade(Random.Range(0, engineUpgrade.Length));
        LiveCarSpeedUpgrade(Random.Range(0, speedUpgrade.Length));
    }

    /// <summary>
    /// Dresses the car as the recorded run's car: its wheels and body material.
    /// </summary>
    public void LoadUpgrades(string json)
    {
        SN_InputData data = JsonUtility.FromJson<SN_InputData>(json);
        if (data.frontWheelIndex < wheelSprites.Length && data.backWheelIndex < wheelSprites.Length)
        {
            carCustomizer.FrontWheel.sprite = wheelSprites[data.frontWheelIndex];
            carCustomizer.BackWheel.sprite = wheelSprites[data.backWheelIndex];
        }
        if (data.materialIndex < carMaterials.Length)
        {
            carCustomizer.Body.material = carMaterials[data.materialIndex];
        }
    }

    /// <summary>
    /// Switches every body of the car between dynamic and kinematic; unless keepVelocity, they
    /// start again from rest.
    /// </summary>
    public void SetRigidModeDynamic(bool isDynamic, bool keepVelocity)
    {
        Rigidbody2D[] bodies = GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < bodies.Length; i++)
        {
            bodies[i].bodyType = isDynamic ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
            bodies[i].simulated = true;
            if (!keepVelocity)
            {
                bodies[i].velocity = Vector2.zero;
                bodies[i].angularVelocity = 0;
            }
        }
    }
}
