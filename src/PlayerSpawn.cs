/*
 * Holds inspector references to car prefabs, level lock images, level toggles and UI groups; the
 * only behaviour is Awake caching the AudioSource of the object tagged "BackgroundAudio".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSpawn:MonoBehaviour
{
	public Transform playerTransform;
	public Transform carTransform;

	GameObject control;

	[Header("Car List")]
	public GameObject monsterTruck;
	public GameObject scooter;
	public GameObject jip;

	public Image jungleLock;
	public Image hillLock;
	public Image townLock;

	bool jungleUnlocked;
	bool hillUnlocked;
	bool townUnlocked;

	public Toggle village;
	public Toggle jungle;
	public Toggle town;
	public Toggle hill;

	public GameObject gamePlayGRP;
	public GameObject startGRP;

	Animator lockAnimator;

	public Transform startPosition;

	GameObject bgAudio;
	AudioSource backgroundScore;

	void Awake(){
		bgAudio = GameObject.FindGameObjectWithTag ("BackgroundAudio");
		// Needs an object with that tag in the scene, since bgAudio is used without a check.
		backgroundScore = bgAudio.GetComponent<AudioSource>();
	}
}
