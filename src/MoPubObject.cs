/*
 * Sets up ads on Android at start. It records itself as the static instance and takes the current
 * activity from UnityPlayer. It then enables the permission dialog and requests permissions, and
 * initializes mediation with video and interstitial callbacks straight away, without waiting for
 * the permission answer.
 */
using UnityEngine;
using SydaTec;

public class MoPubObject : MonoBehaviour {

    private Rect rect1 = new Rect(50, 50, 100, 50);
    private Rect rect2 = new Rect(200, 50, 100, 50);
    private Rect rect3 = new Rect(350, 50, 100, 50);
    private Rect rect4 = new Rect(500, 50, 100, 50);

    public static MoPubObject instance;
    public static AndroidJavaObject context = null;
    public static bool draw = false;
    public static int callCount = 0;

    // Use this for initialization
    void Awake () {
        // Survives scene loads, so the static instance stays a live object.
        DontDestroyOnLoad (this);
	}

    void Start() {
        instance = this;
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        context = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        NSDKMoPub.Util.setPermissionDialog (true);
        NSDKMoPub.Util.askPermission(context, new AskPermissionObserver());
        onAskPermission();
    }

    public void onAskPermission() {
        NSDKMoPub.MoPubMediation.init (context, new VideoCallback(), new InterstitialCallback());
    }
}
