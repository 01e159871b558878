using RoadCrossing.Types;
using TMPro;
using UnityEngine;

/// <summary>
/// The in-game shop (the prefab GameManager instantiates). Each item's price label sits at the
/// same index in priceTXT.
/// </summary>
public class InAppPriceSet : MonoBehaviour
{
    public ShopItem[] items;
    public TextMeshProUGUI[] priceTXT;

    public void ShowPrice()
    {
        for (int i = 0; i < items.Length; i++)
        {
            priceTXT[i].text = string.Format("{0}", items[i].costToUnlock);
        }
    }
}
