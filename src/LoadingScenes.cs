using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene switching from inside a level (on the object tagged GameController).
/// </summary>
public class LoadingScenes : MonoBehaviour
{
    /// <summary>
    /// Back to the main menu. timeScale survives scene loads and a pause leaves it at 0, so it is
    /// restored first.
    /// </summary>
    public void HomeMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
}
