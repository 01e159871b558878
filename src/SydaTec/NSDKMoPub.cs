/*
 * Thin C# wrappers forward calls over JNI to static methods of three Java classes: the outer
 * class, its MoPubMediation nested class and its Util nested class. Each class is reached through
 * its own AndroidJavaClass handle, created when the C# class is first used. Each wrapper calls
 * CallStatic with a method name string, so a Java method that is missing or has other parameter
 * types shows up only at runtime. Methods taking an AndroidJavaObject expect the current activity,
 * which is what MoPubObject passes.
 */
using UnityEngine;

namespace SydaTec
{
	public static class NSDKMoPub
	{
        /// <summary>
        /// The outer class handle, separate from the nested classes' handles that share the field
        /// name.
        /// </summary>
        private static AndroidJavaClass jcNz = new AndroidJavaClass("com.beltarix.mopub.NSDKMoPub");

        public static void init(AndroidJavaObject c) {

            if(jcNz!=null) {
                jcNz.CallStatic("init", c);
            }
        }

        public static class MoPubMediation {
		    private static AndroidJavaClass jcNz = new AndroidJavaClass("com.beltarix.mopub.NSDKMoPub$MoPubMediation");
		    /// <summary>
		    /// Ad type codes meant for the ad_type argument of logSpotIndex.
		    /// </summary>
		    public static int INTERSTITIAL = 0;
		    public static int VIDEO = 1;

            /// <summary>
            /// Hands the activity and both callback objects to Java as listeners for video and
            /// interstitial events.
            /// </summary>
            public static void init(AndroidJavaObject a, VideoCallback vlistener, InterstitialCallback ilistener) {
			    Debug.Log("===== NSDKMoPub :: MoPub init");
			    jcNz.CallStatic("init",a,vlistener, ilistener);
                Debug.Log("===== NSDKMoPub :: MoPub init 11111");
		    }

		    public static bool isMoPubInitialized() {
			    return jcNz.CallStatic<bool>("isMoPubInitialized");
		    }

		    public static bool isInterstitialAdAvailable() {
			    Debug.Log("===== isInterstitialAdAvailable");
			    return jcNz.CallStatic<bool>("isInterstitialAdAvailable");
		    }

		    public static void loadMoPubInterstitial() {
			    Debug.Log("===== NSDKMoPub Load Interstitial");
			    jcNz.CallStatic("loadMoPubInterstitial");
			    Debug.Log("===== NSDKMoPub Load Interstitial 1111");
		    }

		    /// <summary>
		    /// No availability check here; isInterstitialAdAvailable is the separate query for
		    /// that.
		    /// </summary>
		    public static void showMoPubInterstitial() {
			    Debug.Log("===== NSDKMoPub Interstitial Show");
			    jcNz.CallStatic("showMoPubInterstitial");
			    Debug.Log("===== NSDKMoPub Interstitial 1111");
		    }

		    public static bool isVideoAdAvailable() {
			    return jcNz.CallStatic<bool>("isVideoAdAvailable");
		    }

		    public static void loadMoPubRewardedVideo() {
			    Debug.Log("===== NSDKMoPub Load Video");
			    jcNz.CallStatic("loadMoPubRewardedVideo");
			    Debug.Log("===== NSDKMoPub Load Video 1111");
		    }

		    /// <summary>
		    /// As with the interstitial, showing and checking availability are separate calls.
		    /// </summary>
		    public static void showMoPubRewardedVideo() {
			    Debug.Log("===== NSDKMoPub Video Show");
			    jcNz.CallStatic("showMoPubRewardedVideo");
			    Debug.Log("===== NSDKMoPub Video 1111");
		    }

		    /// <summary>
		    /// Lifecycle forwarders: each passes the given activity to the Java method of the same
		    /// name.
		    /// </summary>
		    public static void onDestroy(AndroidJavaObject a) {
			    Debug.Log("===== NSDKMoPub onDestroy");
			    jcNz.CallStatic("onDestroy",a);
		    }

		    public static void onPause(AndroidJavaObject a) {
			    Debug.Log("===== NSDKMoPub onPause");
			    jcNz.CallStatic("onPause",a);
		    }

		    public static void onResume(AndroidJavaObject a) {
			    Debug.Log("===== NSDKMoPub onResume");
			    jcNz.CallStatic("onResume",a);
		    }

		    public static void onStop(AndroidJavaObject a) {
			    Debug.Log("===== NSDKMoPub onStop");
			    jcNz.CallStatic("onStop",a);
		    }

		    public static void onBackPressed(AndroidJavaObject a) {
			    Debug.Log("===== NSDKMoPub onBackPressed");
			    jcNz.CallStatic("onBackPressed",a);
		    }

		    /// <summary>
		    /// ad_type is passed unchecked; INTERSTITIAL is 0 and VIDEO is 1, so a video spot sends
		    /// 1.
		    /// </summary>
		    public static void logSpotIndex(string spot_name, int ad_type)
		    {
			    Debug.Log("logSpotIndex name: " + spot_name + " type " + ad_type);
			    jcNz.CallStatic("logSpotIndex",spot_name, ad_type);
		    }
		}  // MoPubMediation

		public static class Util
		{
		    private static AndroidJavaClass jcNz = new AndroidJavaClass("com.beltarix.mopub.NSDKMoPub$Util");

            public static int getAndroidAPILevel() {
			    return jcNz.CallStatic<int>("getAndroidAPILevel");
		    }

            public static void setPermissionDialog(bool state) {
                jcNz.CallStatic("setPermissionDialog", state);
            }

            public static void askPermission(AndroidJavaObject a, AskPermissionObserver listner) {
                jcNz.CallStatic("askPermission", a, listner);
            }

            /// <summary>
            /// The permission name is passed to Java as given.
            /// </summary>
            public static bool hasPermissionGranted(string permission) {
                return jcNz.CallStatic<bool>("hasPermissionGranted",permission);
            }

            public static string getUserId() {
                return jcNz.CallStatic<string>("getUserId");
            }
		}  // Util
	}  // NSDKMoPub
}
