/*
 * Receives upcoming-campaign JSON from Java through a proxy and keeps only the latest in a static
 * string; constructing a new observer clears it to empty.
 */
using UnityEngine;

namespace SydaTec
{
    public class UpcomingCampaignsObserver : AndroidJavaProxy
    {
        public static string upcomingJSON = string.Empty;

        public UpcomingCampaignsObserver() : base("com.beltarix.rewardsmodule.UpcomingCampaignsObserver") {            
            upcomingJSON = string.Empty;
            Debug.Log("UpcomingCampaignsObserver constructor");
        }

        public void onResponse(string json) {
            upcomingJSON = json;
            Debug.Log("UpcomingCampaignsObserver onResponse " + json);
        }
    }
}
