/*
 * Grants a daily coin reward on a six-step cycle and highlights the matching reward button. On
 * Start, if the saved claim date differs from today, the stored index advances and coins are added
 * to the Coins PlayerPrefs value. The new index and today's date are then saved, and only that
 * index's button is made interactable. Otherwise every reward button is left inactive.
 * DateTimeManager supplies and stores the claim date.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyBonus : MonoBehaviour
{
    /// <summary>
    /// Button positions match reward indices 0 to 5. Each button needs children named ImageCoin and
    /// TextMeshProDay, because EnableCarButton looks them up by name.
    /// </summary>
    [SerializeField] private Button[] carButtons = null;
    [SerializeField] private Button[] coinButtons = null;
    public const string VEHICLE_KEY = "VehicleDailyIndex";
    /// <summary>
    /// Limits AddDailyCoins to one payout per component lifetime.
    /// </summary>
    bool didGiftCoins;
    public TextMeshProUGUI coinText;

    int dailyCoinAmount = 1000;

    // Start is called before the first frame update
    void Start()
    {
        didGiftCoins = false;
        SetFreeVehicle();
    }

    void SetFreeVehicle()
    {

        // With no saved date, GetLastDate returns today, so a first run takes the else branch and
        // grants nothing.
        if (DateTimeManager.GetLastDate() != DateTimeManager.GetCurrentDate())
        {
            int newIndex = PlayerPrefs.GetInt(VEHICLE_KEY, 0);
            // The index wraps from 5 back to 0 and otherwise adds one. A missing key reads as 0,
            // so the first claim lands on 1. Rewards double at each step, from 100 at index 0 to
            // 3200 at index 5; for example, a stored 2 becomes 3 and adds 800.
            newIndex = newIndex >= 5 ? 0 : newIndex + 1;
            if (newIndex == 0)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
                coinText.text = string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
            }
            else if (newIndex == 1)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 200);
                coinText.text = string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
            }
            else if (newIndex == 2)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 400);
                coinText.text= string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
            }
               
            if( newIndex == 3 )
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 800);
                coinText.text = string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
            }
            else if (newIndex == 4)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1600);
                coinText.text = string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
            }
            else if (newIndex == 5)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 3200);
                coinText.text = string.Format("{0}", PlayerPrefs.GetInt("Coins").ToString());
            }
            Debug.Log("newIndex = " + newIndex);
            PlayerPrefs.SetInt(VEHICLE_KEY, newIndex);
            DateTimeManager.SetLastDate();
            
            EnableCarButton(newIndex);
        }
        else
        {
            // Reads the stored index with a default of -1 and writes it back, which stores -1 when
            // no value existed.
            int index = PlayerPrefs.GetInt(VEHICLE_KEY, -1);
            PlayerPrefs.SetInt(VEHICLE_KEY, index);
            // Index 10 matches no button when there are ten or fewer, so every car button becomes
            // inactive and greyed.
            EnableCarButton(10);
        }
    }

    void AddDailyCoins()
    {
        // Adds dailyCoinAmount without saving the date, then leaves only the first coin button
        // interactable.
        if (DateTimeManager.GetLastDate() != DateTimeManager.GetCurrentDate() && !didGiftCoins)
        {
            didGiftCoins = true;

            int newMoney = PlayerPrefs.GetInt("Coins") + dailyCoinAmount;
            PlayerPrefs.SetInt("Coins", newMoney);
            
            EnableCoinButton(0);
        }
    }

    public void EnableCarButton(int index)
    {
       // The chosen button, its coin icon and its day text get bright colours. Every other button
       // is greyed and made non-interactable.
       for (int i = 0; i < carButtons.Length; i++)
        {
            if (i == index)
            {
                carButtons[i].interactable = true;

                carButtons[i].GetComponent<Image>().color = new Color32(255, 255, 225, 255);

                GameObject imageCoin = carButtons[i].transform.Find("ImageCoin").gameObject;
                imageCoin.GetComponent<Image>().color = new Color32(255, 255, 225, 255);

                GameObject textMeshPro = carButtons[i].transform.Find("TextMeshProDay").gameObject;
                textMeshPro.GetComponent<TextMeshProUGUI>().color = new Color32(130, 100, 10, 255);
            }
            else
            {
                carButtons[i].interactable = false;

                carButtons[i].GetComponent<Image>().color = new Color32(150, 150, 150, 128);

                GameObject imageCoin = carButtons[i].transform.Find("ImageCoin").gameObject;
                imageCoin.GetComponent<Image>().color = new Color32(0, 0, 80, 100);

                GameObject textMeshPro = carButtons[i].transform.Find("TextMeshProDay").gameObject;
                textMeshPro.GetComponent<TextMeshProUGUI>().color = new Color32(225, 255, 225, 255);
            }
        }

        // This method disables the coin buttons, and EnableCoinButton disables the car buttons, so
        // only one kind of reward is active at a time.
        for (int i = 0; i < coinButtons.Length; i++)
        {
            coinButtons[i].interactable = false;
        }
    }

    void EnableCoinButton(int index)
    {
        for (int i = 0; i < coinButtons.Length; i++)
        {
            if (i == index)
            {
                coinButtons[i].interactable = true;
            }
            else
            {
                coinButtons[i].interactable = false;
            }
        }

        for (int i = 0; i < carButtons.Length; i++)
        {
            carButtons[i].interactable = false;
        }
    }
}
