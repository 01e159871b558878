using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu screen driven by keys or a remote: each time it shows, firstSelectedButton takes the
/// selection. GameManager.ShowWinUI points it at the home button when that is the only one shown.
/// </summary>
public class ScreenItem : MonoBehaviour
{
    public Button firstSelectedButton;

    void OnEnable()
    {
        if (firstSelectedButton != null)
        {
            firstSelectedButton.Select();
        }
    }
}
