/*
 * Recolors two switch images and paddles to show which of two exclusive swipe controls is active,
 * saving the choice under "SwipeControl" for Awake to restore.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchControl : MonoBehaviour
{
    public GameObject leftSwitch;
    public GameObject rightSwitch;
    public Image leftPaddle;
    public Image rightPaddle;
    public Color switchOn;
    public Color switchOff;

    void Awake()
    {
        // An unset key reads as 0, so the right control is the default.
        if (PlayerPrefs.GetInt("SwipeControl") == 1)
        {
            LeftControlOn();
        }
        else
        {
            RightControlOn();
        }
    }

    public void LeftControlOn()
    {
        // The switch objects must carry an Image component.
        leftSwitch.GetComponent<Image>().color = switchOn;
        leftPaddle.color = new Color32(255, 255, 255, 255);

        rightSwitch.GetComponent<Image>().color = switchOff;
        // The inactive paddle is dimmed to grey.
        rightPaddle.color = new Color32(100, 100, 100, 255);

        // Stored as 1 for left and 0 for right.
        PlayerPrefs.SetInt("SwipeControl", 1);
    }

    public void RightControlOn()
    {
        leftSwitch.GetComponent<Image>().color = switchOff;
        leftPaddle.color = new Color32(100, 100, 100, 255);

        rightSwitch.GetComponent<Image>().color = switchOn;
        rightPaddle.color = new Color32(255, 255, 255, 255);

        PlayerPrefs.SetInt("SwipeControl", 0);
    }
}
