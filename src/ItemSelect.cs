using UnityEngine;

/// <summary>
/// The car selection screen. Characters 0 to 2 drive the player cars ("SelectedCar", opened by
/// "UnlockPlayerCar" + id), higher ones the cockroach cars ("SelectedCocroachCar", opened by
/// "UnlockCockroachCar" + id); car 0 of each list is always open, as CharacterSelection.Awake
/// treats it. Each car has a group (its preview and labels); the screen shows the current car's.
/// </summary>
public class ItemSelect : MonoBehaviour
{
    public GameObject[] playerCarGRP;
    public GameObject[] cockroachCarGRP;
    /// <summary>
    /// The car the menu's rider sits on, a physics body apart from the car groups.
    /// </summary>
    public CarCustomizationLoader dynamicCar;
    /// <summary>
    /// Player car dress by the upgrade screen's keys: "Wheel" + n + "ID" picks the wheel sprite and
    /// "CarColor" + n + "ID" the body material, n being the car id + 1.
    /// </summary>
    public Sprite[] wheelSprites;
    public Material[] carMaterials;
    /// <summary>
    /// Tint of a car that is still locked; open cars are drawn in their own colours.
    /// </summary>
    public Color lockedColor = Color.black;

    int currentCar;

    bool Cockroach => PlayerPrefs.GetInt("CharacterID") > 2;
    GameObject[] Cars => Cockroach ? cockroachCarGRP : playerCarGRP;
    string SelectedKey => Cockroach ? "SelectedCocroachCar" : "SelectedCar";
    bool Unlocked(int id) => id == 0 || PlayerPrefs.GetInt((Cockroach ? "UnlockCockroachCar" : "UnlockPlayerCar") + id) != 0;

    /// <summary>
    /// Shows the saved car of the current character's list and hides every other car.
    /// </summary>
    public void CurrentCarGRPSet()
    {
        ResetCars();
        Cars[currentCar].SetActive(true);
    }

    /// <summary>
    /// Hides every car and points the screen back at the saved car.
    /// </summary>
    public void ResetCars()
    {
        foreach (GameObject car in playerCarGRP)
        {
            car.SetActive(false);
        }
        foreach (GameObject car in cockroachCarGRP)
        {
            car.SetActive(false);
        }
        currentCar = PlayerPrefs.GetInt(SelectedKey);
    }

    public void SetCarColorMode()
    {
        GameObject[] cars = Cars;
        for (int i = 0; i < cars.Length; i++)
        {
            foreach (SpriteRenderer sprite in cars[i].GetComponentsInChildren<SpriteRenderer>(true))
            {
                sprite.color = Unlocked(i) ? Color.white : lockedColor;
            }
        }
    }

    /// <summary>
    /// The screen's arrows: step is +1 or -1 through the current list, wrapping at either end.
    /// </summary>
    public void ChangeCar(int step)
    {
        GameObject[] cars = Cars;
        cars[currentCar].SetActive(false);
        currentCar = (currentCar + step + cars.Length) % cars.Length;
        cars[currentCar].SetActive(true);
    }

    /// <summary>
    /// Keeps the shown car as the character's car when it is open.
    /// </summary>
    public void SelectCurrent()
    {
        if (Unlocked(currentCar))
        {
            PlayerPrefs.SetInt(SelectedKey, currentCar);
        }
    }

    /// <summary>
    /// Dresses the shown car as saved on the upgrade screen.
    /// </summary>
    public void SetBikeCustomization()
    {
        Dress(Cars[currentCar].GetComponentInChildren<CarCustomizationLoader>(true));
    }

    /// <summary>
    /// Dresses the rider's physics car like the selected car.
    /// </summary>
    public void SetDynamicBikeCustomization()
    {
        Dress(dynamicCar);
    }

    /// <summary>
    /// Only player cars are dressed; the keys belong to "SelectedCar".
    /// </summary>
    void Dress(CarCustomizationLoader car)
    {
        if (car == null || Cockroach)
        {
            return;
        }
        int n = PlayerPrefs.GetInt("SelectedCar") + 1;
        int wheel = PlayerPrefs.GetInt("Wheel" + n + "ID");
        int color = PlayerPrefs.GetInt("CarColor" + n + "ID");
        if (wheel < wheelSprites.Length)
        {
            car.FrontWheel.sprite = wheelSprites[wheel];
            car.BackWheel.sprite = wheelSprites[wheel];
        }
        if (color < carMaterials.Length)
        {
            car.Body.material = carMaterials[color];
        }
    }
}
