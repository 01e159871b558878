/*
 * Lets callers set a player's displayed name on a TextMeshPro label and picture on a UI image.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class SetPlayersName : MonoBehaviour
{
    public TextMeshProUGUI playerName;
    public Image playerImage;
    public void PlayerNameSet(string name)
    {
        playerName.text = string.Format("{0}", name);
    }

    public void PlayerImageSet(Sprite img)
    {
        playerImage.sprite = img;
    }
}
