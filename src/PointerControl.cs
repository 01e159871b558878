/*
 * Moves a shared highlight and cursor onto any UI element through a static call on the instance
 * recorded in Awake. MoveTo copies the target's anchors and position, scales the highlight's size,
 * and layers it behind and the cursor in front.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so calling MoveTo earlier throws a null reference.
    /// </summary>
    static PointerControl instance;

    [SerializeField] RectTransform pointer;
    [SerializeField] RectTransform cursor;

    RectTransform pointerRect;
    Image pointerImage;

    public static void MoveTo(RectTransform rectTransform, Sprite bgSprite, Color bgColor, float sizeMultiplier)
    {
        instance.pointer.anchorMin = rectTransform.anchorMin;
        instance.pointer.anchorMax = rectTransform.anchorMax;
        instance.pointer.pivot = rectTransform.pivot;

        instance.pointer.SetParent(rectTransform.parent);
        instance.pointer.position = rectTransform.position;
        instance.pointer.anchoredPosition = rectTransform.anchoredPosition;
        // A 100x40 target with multiplier 1.2 gives a 120x48 highlight.
        instance.pointerRect.sizeDelta = rectTransform.sizeDelta * sizeMultiplier;
        // Resetting scale under the target, then reparenting with world position kept, leaves the
        // highlight with the target's scale.
        instance.pointer.SetParent(rectTransform);
        instance.pointer.localScale = Vector3.one;
        instance.pointer.SetParent(rectTransform.parent);
        // The first sibling draws first, so the highlight sits behind the target.
        instance.pointer.SetAsFirstSibling();

        instance.pointerImage.sprite = bgSprite;
        instance.pointerImage.color = bgColor;
        if (rectTransform.GetComponent<Image>() && rectTransform.GetComponent<Image>().preserveAspect)
        {
            instance.pointerImage.preserveAspect = true;
        }
        else
        {
            instance.pointerImage.preserveAspect = false;
        }

        instance.cursor.anchorMin = rectTransform.anchorMin;
        instance.cursor.anchorMax = rectTransform.anchorMax;
        instance.cursor.SetParent(rectTransform.parent);
        instance.cursor.position = rectTransform.position;
        instance.cursor.localScale = Vector3.one;
        instance.cursor.anchoredPosition = rectTransform.anchoredPosition;
        // The last sibling draws on top of everything else under the parent.
        instance.cursor.SetAsLastSibling();
    }

    private void Awake()
    {
        instance = this;

        pointerRect = pointer.GetComponent<RectTransform>();
        pointerImage = pointer.GetComponent<Image>();
    }
}
