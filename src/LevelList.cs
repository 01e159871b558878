using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level list of one theme. Levels are numbered across themes, six to a theme as
/// GameManager.LevelComplete counts them (theme 1 holds levels 6 to 11); it opens a level by
/// writing 1 to "SelectedLevel" + level + theme. The very first level is always open.
/// </summary>
public class LevelList : MonoBehaviour
{
    /// <summary>
    /// One button per level of a theme, in order; the same buttons serve every theme.
    /// </summary>
    public Button[] levelButtons;
    /// <summary>
    /// Lock shown over the button at the same index while that level is closed.
    /// </summary>
    public GameObject[] lockIcons;

    const int levelsPerTheme = 6;

    public void SetCurrentLevelList(int theme)
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            int level = theme * levelsPerTheme + i;
            bool open = level == 0 || PlayerPrefs.GetInt("SelectedLevel" + level + theme) == 1;
            levelButtons[i].interactable = open;
            if (i < lockIcons.Length)
            {
                lockIcons[i].SetActive(!open);
            }
        }
    }
}
