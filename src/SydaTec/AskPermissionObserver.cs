using UnityEngine;

namespace SydaTec
{
    public class AskPermissionObserver : AndroidJavaProxy
    {
        public AskPermissionObserver() : base("com.beltarix.mopub.AskPermissionObserver") {
            Debug.Log("AskPermissionObserver constructor");
        }

        /// <summary>
        /// Called from the Java side with the user's answer. MoPubObject does not wait for it, so
        /// the answer is only logged.
        /// </summary>
        public void onPermissionResult(bool granted) {
            Debug.Log("AskPermissionObserver onPermissionResult " + granted);
        }
    }
}
