// Stand-in for the publisher's SDK (SydaTec.NAZARASDK): TreasureData event logging, the Util
// device/session helpers and the NSDK object. Nothing is sent; logged events are kept for tests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTec.NAZARASDK
{
    public static class Analytics
    {
        /// <summary>Every event logged, oldest first.</summary>
        public static readonly List<(string action, Dictionary<string, string> param)> events = new List<(string, Dictionary<string, string>)>();

        public static void TDLogEvent(string action, Dictionary<string, string> param) => events.Add((action, param));

        public static class TreasureData
        {
            /// <summary>There is no analytics server; events stay in the list.</summary>
            public static void uploadEventsTD() { }
        }
    }

    /// <summary>Session and device facts; there is no device account or session service, so ids are empty and counts 0.</summary>
    public static class Util
    {
        public static string getCurrentDate() => DateTime.Now.ToString("yyyy-MM-dd");
        public static string getCurrentTime() => DateTime.Now.ToString("HH:mm:ss");
        public static string getAppVersion() => Application.version;
        public static string getUserId() => "";
        public static string getSessionID() => "";
        public static int getLifeTimeSessionNumber() => 0;
        public static int getLifeTimeDay() => 0;
    }

    /// <summary>The SDK's scene object.</summary>
    public class NSDK : MonoBehaviour
    {
        public static NSDK instance;

        void Awake() => instance = this;
    }
}
