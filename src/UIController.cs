/*
 * Handles in-game and pre-game menu buttons: movement flags, pause and resume, crash and fuel-out
 * screens, scene reload, menu tabs and an animated settings panel. Paused stops the game by
 * setting Time.timeScale to 0, and Resume, Retry and NextButton set it back to 1. Each of the four
 * tab methods activates one panel, deactivates the other three and recolors the tabs to match.
 * Settings opens its panel directly and closes it through a coroutine that lets the exit animation
 * play first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    //-----------------Main-GameObjects--------------------//
    public GameObject gamePlay;
    public GameObject pause;
    public GameObject crash;
    public GameObject gameOver, outofFuel, settings, adventure, shop,
        character, car;

    public bool isMovingForward, isMovingBackward;
    /// <summary>
    /// Reset to 0 each time a forward or backward press starts.
    /// </summary>
    public float t;

    /// <summary>
    /// True while the settings panel is open; Settings uses it to choose between opening and
    /// closing.
    /// </summary>
    bool enableSettings;

    //------------Images-On/Off----------//
    public Color switchOn;
    public Color switchOff;

    //---------------Images-----------------//
    public Image settingsButton, setting, themeTab, shopTab,
        characterTab, carTab;


    //-------------Check-If-Paused--------------//
    public bool pausedGame;
    public bool driverDown;

    GameObject playerCar;

    //-----------------Movement-Controllers---------------//
    #region Movement -Controllers

    public void MoveForward()
    {
        isMovingForward = true;
        t = 0;
    }

    public void MoveBackward()
    {
        isMovingBackward = true;
        t = 0;
    }

    public void StopForward()
    {
        isMovingForward = false;
    }

    public void StopBackward()
    {
        isMovingBackward = false;
    }

    #endregion


    //------------------Basic-Play-------------//
    #region Basic-Play
    
    public void Crashed()
    {
        crash.SetActive(false);
        gameOver.SetActive(true);
    }

    public void OutofFuel()
    {
        outofFuel.SetActive(false);
        gameOver.SetActive(true);
    }

    public void NextButton()
    {
        gameOver.SetActive(false);
        // Time.timeScale is global and survives a scene load, so it is restored before the current
        // scene is reloaded.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void Retry()
    {
        pausedGame = false;
        gameOver.SetActive(false);
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void FuelFinished()
    {
        outofFuel.SetActive(false);
        gameOver.SetActive(true);
    }

    public void Paused()
    {
        pausedGame = true;
        // A time scale of 0 halts physics and scaled-time updates until Resume or a reload resets
        // it.
        Time.timeScale = 0;
        gamePlay.SetActive(false);
        pause.SetActive(true);
    }

    public void Resume()
    {
        pausedGame = false;
        Time.timeScale = 1;
        pause.SetActive(false);
        gamePlay.SetActive(true);
        Debug.Log("Resume ()");
    }

    public void Quit()
    {
        Application.Quit();
    }
    #endregion


    //----------Before-Start-Controllers------------//
    #region Before-Start-Area
    //-------------Heading-Controllers----------//
    public void Themes()
    {
        adventure.SetActive(true);
        shop.SetActive(false);
        character.SetActive(false);
        car.SetActive(false);

        // The selected tab gets switchOff and the other three get switchOn.
        themeTab.color = switchOff;
        shopTab.color = switchOn;
        characterTab.color = switchOn;
        carTab.color = switchOn;
    }

    public void Shop()
    {
        adventure.SetActive(false);
        shop.SetActive(true);
        character.SetActive(false);
        car.SetActive(false);

        themeTab.color = switchOn;
        shopTab.color = switchOff;
        characterTab.color = switchOn;
        carTab.color = switchOn;
    }

    public void Character()
    {
        adventure.SetActive(false);
        shop.SetActive(false);
        character.SetActive(true);
        car.SetActive(false);

        themeTab.color = switchOn;
        shopTab.color = switchOn;
        characterTab.color = switchOff;
        carTab.color = switchOn;
    }

    public void Car()
    {
        adventure.SetActive(false);
        shop.SetActive(false);
        character.SetActive(false);
        car.SetActive(true);

        themeTab.color = switchOn;
        shopTab.color = switchOn;
        characterTab.color = switchOn;
        carTab.color = switchOff;
    }
    //----------------Settings-Features---------------//
    public void Settings()
    {
        if (!enableSettings)
        {
            // The animator is enabled before COME is set so the opening animation can play;
            // StopAnim disables it again.
            Animator anim = settings.GetComponent<Animator>();
            anim.enabled = true;
            enableSettings = true;
            settings.SetActive(true);
            anim.SetBool("COME", true);

            setting.color = switchOn;
            settingsButton.color = switchOn;
        }
        else
        {
            // Closing is deferred to StopAnim so the animator can play its exit state before the
            // panel is hidden.
            StartCoroutine(StopAnim());
        }

    }

    IEnumerator StopAnim()
    {
        while (enableSettings)
        {
            Animator settingAnim = settings.GetComponent<Animator>();
            settingAnim.SetBool("COME", false);

            // Gives the exit animation half a second before the animator and panel are turned off.
            yield return new WaitForSeconds(0.5f);


            settingAnim.enabled = false;
            // Clearing the flag ends the while loop after this single pass and lets the next
            // Settings call open the panel again.
            enableSettings = false;
            settings.SetActive(false);

            setting.color = switchOff;
            settingsButton.color = switchOff;
            StopCoroutine(StopAnim());
        }
    }
    #endregion
}
