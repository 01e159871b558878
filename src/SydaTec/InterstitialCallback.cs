using UnityEngine;

namespace SydaTec
{
    public class InterstitialCallback : AndroidJavaProxy
    {
        public InterstitialCallback() : base("com.beltarix.mopub.InterstitialCallback") {
            Debug.Log("InterstitialCallback constructor");
        }

        /// <summary>
        /// Called from the Java side when an interstitial is dismissed; nothing in the game waits
        /// for it.
        /// </summary>
        public void onInterstitialClosed() {
            Debug.Log("InterstitialCallback onInterstitialClosed");
        }
    }
}
