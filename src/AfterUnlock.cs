/*
 * When this object's button is clicked, selection is handed back to the parent button at the end
 * of the frame. When this object is itself selected, the parent's SelectionHighlight is told to
 * move its highlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AfterUnlock : MonoBehaviour, ISelectHandler
{
    private Button button;

    private void SelectParent()
    {
        StartCoroutine(DelaySelection());
    }

    private IEnumerator DelaySelection()
    {
        // Waiting until the end of the frame lets the current click handling finish before
        // selection moves.
        yield return new WaitForEndOfFrame();
        var parentButton = transform.parent.GetComponent<Button>();
        parentButton.Select();
        // OnSelect(null) runs the parent button's own select handling directly, with no event
        // data.
        parentButton.OnSelect(null);
        Debug.Log("Parent selected = " + parentButton);
    }

    private void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(()=> {
            SelectParent();
        });
    }

    public void OnSelect(BaseEventData eventData)
    {
        transform.parent.GetComponent<SelectionHighlight>().MoveHighlight();
    }
}
