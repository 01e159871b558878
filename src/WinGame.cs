using TMPro;
using UnityEngine;

/// <summary>
/// The win window (child "WinMenuGRP" of GameManager.youWinMenu). GameManager.ShowWinUI calls
/// SetWinWindow after it has saved the level's star count.
/// </summary>
public class WinGame : MonoBehaviour
{
    public TextMeshProUGUI distanceTXT;
    public TextMeshProUGUI coinsTXT;
    public TextMeshProUGUI trickBonusTXT;
    public TextMeshProUGUI totalTXT;
    /// <summary>
    /// One object per star, first to third; as many are shown as the level earned.
    /// </summary>
    public GameObject[] stars;

    public void SetWinWindow()
    {
        GameManager manager = GameManager.instance;
        distanceTXT.text = string.Format("{0}", Mathf.Floor(manager.DistanceTemp));
        // As on the game over window: coinsCollection holds the trick awards too.
        coinsTXT.text = string.Format("{0}", manager.coinsCollection - manager.tricksCollection);
        trickBonusTXT.text = string.Format("{0}", manager.tricksCollection);
        totalTXT.text = string.Format("{0}", manager.coinsCollection);

        // The same key ShowWinUI has just written for the level played.
        int starCount = PlayerPrefs.GetInt(GameManager.PlayedLevelStarKey());
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starCount);
        }
    }
}
