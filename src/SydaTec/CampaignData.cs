/*
 * Stores campaign availability reported from Java. The observer proxy's onCampaignAvailable writes
 * a success flag and JSON into one static CampaignData. Each new observer replaces that with a
 * fresh empty one. WinnerResponse is a separate holder that defaults to not-winner with empty
 * JSON.
 */
using UnityEngine;

namespace SydaTec
{
    public class CampaignData
    {
        public bool isCampaignAvailable;
        public string campaignJSON = string.Empty;
    }

    public class CampaignAvailabilityObserver : AndroidJavaProxy
    {
        public static CampaignData campaignData;

        public CampaignAvailabilityObserver() : base("com.beltarix.rewardsmodule.CampaignAvailabilityObserver") {
            campaignData = new CampaignData();
            Debug.Log("CampaignAvailabilityObserver constructor");
        }

        /// <summary>
        /// Java calls this method by its name, so renaming it breaks the callback.
        /// </summary>
        public void onCampaignAvailable(bool success, string json) {
            campaignData.isCampaignAvailable = success;
            campaignData.campaignJSON = json;
            Debug.Log("isCampaignAvailable" + success + "CampaignAvailabilityObserver onCampaignAvailable " + json);
        }
    }

    public class WinnerResponse {
        public bool isUserWinner;
        public string jsonString;

        public WinnerResponse() {
            isUserWinner = false;
            jsonString = string.Empty;
        }
    }
}
