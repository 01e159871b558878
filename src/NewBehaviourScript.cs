using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    private string currTheme;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// SelectedLevel 0, 1 and 2 map to village, town and jungle, and any other value to hill. A
    /// missing key reads as 0.
    /// </summary>
    private void GetCurrentTheme()
    {
        int CurrLevel = PlayerPrefs.GetInt("SelectedLevel");
        if (CurrLevel == 0)
        {
            currTheme = "VILLAGE THEME";
        }
        else if (CurrLevel == 1)
        {
            currTheme = "TOWN THEME";
        }
        else if (CurrLevel == 2)
        {
            currTheme = "JUNGLE THEME";
        }
        else
        {
            currTheme = "HILL THEME";
        }  
    }
}
