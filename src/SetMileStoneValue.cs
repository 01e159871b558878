/*
 * Shows the saved Milestone in metres on a UI text, falling back to 250m when it is unset or zero,
 * and shows the value 250 higher once a CoinTrigger collider touches this object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetMileStoneValue : MonoBehaviour
{
    public Text mileStoneText;
    string milestext;
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("Milestone") != 0)
        {
            milestext = PlayerPrefs.GetInt("Milestone").ToString() + "m";
            mileStoneText.text = milestext;
        }
        else
        {
            milestext ="250m";
            mileStoneText.text = milestext;
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("CoinTrigger"))
        {
            // Adds to the saved value rather than the shown text, so an unset Milestone gives 0 +
            // 250, that is 250m again.
            int nextMilestone = PlayerPrefs.GetInt("Milestone") + 250;
            milestext = nextMilestone.ToString()+"m";
            mileStoneText.text = milestext;
        }
    }
}
