/*
 * Switches a button and its five graphics between a usable state and a dimmed state. Awake records
 * each graphic's color as set in the scene. MakeActive enables the button and restores those
 * colors. MakeInActive disables the button and multiplies each recorded color by 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyRentButtonControl : MonoBehaviour {

    public string identifier;

    public Button button;

    public Image imageGreen;
    public Image imageCoin;
    public Text textPrice;
    public TextMeshProUGUI textQuantity;
    public Image imageStarCoin;

    public void MakeActive()
    {
        button.interactable = true;
        imageGreen.color = imageGreenColorActive;
        imageCoin.color = imageCoinColorActive;
        textPrice.color = textPriceColorActive;
        textQuantity.color = textQuantityColorActive;
        imageStarCoin.color = imageStarCoinColorActive;
    }

    public void MakeInActive()
    {
        button.interactable = false;
        // Scaling a Color by 0.5 halves all four channels, alpha included, so (1, 1, 1, 1) becomes
        // (0.5, 0.5, 0.5, 0.5).
        imageGreen.color = imageGreenColorActive * 0.5f;
        imageCoin.color = imageCoinColorActive * 0.5f;
        textPrice.color = textPriceColorActive * 0.5f;
        textQuantity.color = textQuantityColorActive * 0.5f;
        imageStarCoin.color = imageStarCoinColorActive * 0.5f;
    }

    private Color colorActive = new Color(1,1,1,1);
    private Color colorInactive = new Color(1, 1, 1,0.5f);

    private Color imageGreenColorActive;
    private Color imageCoinColorActive;
    private Color textPriceColorActive;
    private Color textQuantityColorActive;
    private Color imageStarCoinColorActive;

     /// <summary>
     /// This has to run before either Make method; until then the recorded colors hold the default
     /// (0, 0, 0, 0).
     /// </summary>
     void Awake()
    {
        imageGreenColorActive = imageGreen.color;
        imageCoinColorActive = imageCoin.color;
        textPriceColorActive = textPrice.color;
        textQuantityColorActive = textQuantity.color;
        imageStarCoinColorActive = imageStarCoin.color;
    }
}
