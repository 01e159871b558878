/*
 * Moves a shared highlight behind this element when the event system selects it, using the
 * configured sprite, color and size multiplier, and can then hand selection on to a child button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectionHighlight : MonoBehaviour, ISelectHandler
{
    [SerializeField]
    private Sprite bgSprite;

    [SerializeField]
    private Color bgColor = Color.white;

    [SerializeField]
    private float sizeMultiplier = 1.1f;

    [Space]
    [SerializeField]
    private Button buttonToPressOnSelection;

    private RectTransform rectTransform;

    public void OnSelect(BaseEventData eventData)
    {
        MoveHighlight();
        if (buttonToPressOnSelection != null) StartCoroutine(SelectChild(buttonToPressOnSelection));
    }
    public void MoveHighlight() 
    {
        PointerControl.MoveTo(rectTransform, bgSprite, bgColor, sizeMultiplier);
    }


    System.Collections.IEnumerator SelectChild(Button button)
    {
        // Waiting until the end of the frame keeps the child's selection out of the event system's
        // current select call.
        yield return new WaitForEndOfFrame();
        button.Select();
        button.OnSelect(null);
        Debug.Log("Child button selected = " + button);
    }


    void Awake()
    {
        // Cached once here; MoveHighlight passes it to PointerControl on every selection.
        rectTransform = GetComponent<RectTransform>();
    }

}
