using UnityEngine;

namespace SydaTec
{
    public class VideoCallback : AndroidJavaProxy
    {
        public VideoCallback() : base("com.beltarix.mopub.VideoCallback") {
            Debug.Log("VideoCallback constructor");
        }

        /// <summary>
        /// Called from the Java side when a rewarded video closes; rewarded is true when it was
        /// watched to the end. The result is kept in RewardData.willReward.
        /// </summary>
        public void onVideoClosed(bool rewarded) {
            RewardData.willReward = rewarded;
            Debug.Log("VideoCallback onVideoClosed rewarded " + rewarded);
        }
    }
}
