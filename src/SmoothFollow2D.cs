/*
 * Each LateUpdate, drives a 2D camera that keeps a tagged target at a chosen viewport point, and
 * offers per-call helpers that ease the orthographic size and the scale of listed transforms
 * toward zoom values. Start finds the target once the first frame ends. ReleaseCam drops the
 * target to stop following, and ResetCam runs Start again to find it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
public class SmoothFollow2D : MonoBehaviour
{
	// The target we are following
	Transform target;
	float zoomOut;

	public GameObject[] collectableObjects;
	public Transform[] collectedTransforms;
	GameObject camPositionChecker;
	CameraOffset camOffset;
	
	[Space(3)]
	public float startDelay = 0.03f;  
	public string targetTag = "Player";
	public Vector2 position = new Vector2(0.3f, 0.5f);
	public float zoomInValue = 22.0f;
	public float zoomInSpeed = 0.07f;
	public float zoomOutValue = 12.0f;
	public float specialZoomOutValue = 25.0f;
	public float zoomOutSpeed = 0.015f;
	Vector3 velocity = Vector3.zero;
	public Color32[] themeColors;
	IEnumerator Start(){
		yield return new WaitForEndOfFrame (); // wait a little bit before following the target to get the camera into a better position 
		target = GameObject.FindGameObjectWithTag(targetTag).transform;
		collectableObjects = GameObject.FindGameObjectsWithTag("Collectable");
		zoomOut = zoomOutValue;
		// SelectedLevel, default 0, must be a valid index into themeColors.
		GetComponent<Camera>().backgroundColor = themeColors[PlayerPrefs.GetInt("SelectedLevel",0)];
			}
	
	public void ResetCam(){
		StartCoroutine(Start());
	}

	/// <summary>
	/// Despite its name, moves the camera so the target sits at viewport point position, 30% across
	/// and halfway up by default; with a smooth time of 0 it practically jumps there.
	/// </summary>
	public void UpdateCollectableObjects() {
		if (target) {
			Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position); // viewport space
			Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(position.x, position.y, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, 0.0f);

		}



		}
	public void ZoomIn(){
		// Meant to be called repeatedly: each call closes zoomInSpeed of the gap, so size 12
		// heading to 22 at 0.07 becomes 12.7.
		Camera.main.orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, zoomInValue, zoomInSpeed);
		for (int i = 0; i < collectedTransforms.Length; i++)
		{
			// Scale follows the zoom: 22 / 30 gives about 0.73 on each axis.
			collectedTransforms[i].localScale = Vector3.Lerp(collectedTransforms[i].localScale, new Vector3(zoomInValue / 30f, zoomInValue / 30f, zoomInValue / 30f), zoomInSpeed);
		}
	}
	public void ZoomOut(){
		
		Camera.main.orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, zoomOut, zoomOutSpeed);
		for (int i = 0; i < collectedTransforms.Length; i++)
		{
			collectedTransforms[i].localScale = Vector3.Lerp(collectedTransforms[i].localScale, new Vector3(0.4f, 0.4f, 0.4f), zoomOutSpeed);
		}
	}

	public void ReleaseCam(){
		if (target) {
			target = null;
		}
	}

	void LateUpdate() {
		UpdateCollectableObjects();
	}
}
