/*
 * Keeps this object active only while the Lean Localization current language is exactly "English".
 * This is checked in Awake and again on every call to SetMoreGamesVisibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageMoreGamesButton : MonoBehaviour
{
    public Image moreGamesButton;
    public Sprite moreGamesIMGforEnglish;
    public Sprite moreGamesIMGforOthers;

    private void Awake()
    {
        SetMoreGamesVisibility();
    }

    public void SetMoreGamesVisibility()
    {
        if (Lean.Localization.LeanLocalization.CurrentLanguage == "English")
            {
                this.gameObject.SetActive(true);
            }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
