/*
 * One frame after starting, converts the UI element's position, treated as screen coordinates, to
 * a world point at the ball's depth. After a one-second wait, it eases the ball toward that point
 * every frame until Space is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveToUI : MonoBehaviour
{
    [SerializeField]
    private Transform ball;
    [SerializeField]
    private RectTransform imageUI;

    private Vector3 uiWorldPos;

    private IEnumerator Start()
    {
        yield return null;

        uiWorldPos = Camera.main.ScreenToWorldPoint(imageUI.transform.position);
        uiWorldPos.z = ball.position.z;

        Debug.Log(uiWorldPos);

        yield return new WaitForSeconds(1f);

        while (!Input.GetKeyDown(KeyCode.Space))
        {
            // Each frame moves the ball by a deltaTime fraction of the distance that remains.
            ball.position = Vector3.Lerp(ball.position, uiWorldPos, Time.deltaTime);

            yield return null;
        }
    }
}
