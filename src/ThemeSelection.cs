/*
 * Drives a menu that switches from theme selection to car selection and back, and opens one car
 * upgrade panel at a time. A single shared flag, carUpdateOn, gates all four upgrade panels: an On
 * method opens its panel only when no panel is marked open, and an Off method closes its panel and
 * clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeSelection : MonoBehaviour
{
    public GameObject themeGRP;
    public GameObject carGRP;

    public bool cityActive;

    public GameObject engineUpdateGRP;
    public GameObject gripUpdateGRP;
    public GameObject suspensionUpdateGRP;
    public GameObject speedUpdateGRP;

    /// <summary>
    /// Shared by all four upgrade panels; it is true after any successful On call and false after
    /// any Off call.
    /// </summary>
    bool carUpdateOn;
    public void SelectHillTheme()
    {
        themeGRP.SetActive(false);
        carGRP.SetActive(true);
    }

    public void SelectCityTheme()
    {
        // When cityActive is false the call does nothing and the theme group stays visible.
        if(cityActive)
        {
            themeGRP.SetActive(false);
            carGRP.SetActive(true);
        }

        else
        {
            return;
        }

    }

    public void BacktoThemefromCar()
    {
        carGRP.SetActive(false);
        themeGRP.SetActive(true);
    }


    public void ButtonEngineOn()
    {
        if (!carUpdateOn)
        {
            engineUpdateGRP.SetActive(true);
            carUpdateOn = true;
        }
    }

    public void ButtonEngineOff()
    {
        // Checks only the shared flag, not which panel set it.
        if(carUpdateOn)
        {
            engineUpdateGRP.SetActive(false);
            carUpdateOn = false;
        }
    }

    public void ButtonGripOn()
    {
        if (!carUpdateOn)
        {
            gripUpdateGRP.SetActive(true);
            carUpdateOn = true;
        }
    }

    public void ButtonGripOff()
    {
        if (carUpdateOn)
        {
            gripUpdateGRP.SetActive(false);
            carUpdateOn = false;
        }
    }

    public void ButtonSuspensionOn()
    {
        if (!carUpdateOn)
        {
            suspensionUpdateGRP.SetActive(true);
            carUpdateOn = true;
        }
    }

    public void ButtonSuspensionOff()
    {
        if (carUpdateOn)
        {
            suspensionUpdateGRP.SetActive(false);
            carUpdateOn = false;
        }
    }

    public void ButtonSpeedOn()
    {
        if (!carUpdateOn)
        {
            speedUpdateGRP.SetActive(true);
            carUpdateOn = true;
        }
    }

    public void ButtonSpeedOff()
    {
        if (carUpdateOn)
        {
            speedUpdateGRP.SetActive(false);
            carUpdateOn = false;
        }
    }
}
