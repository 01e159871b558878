// Stand-in for Unity's service front-ends the game calls: Social (sign-in, not signed in) and
// UnityEngine.Analytics. Nothing is sent anywhere; what they get is kept for tests to read.
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The signed-in player: nobody until something signs in.</summary>
    public class LocalUser
    {
        public bool authenticated;
        public string userName = "";
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every custom event sent, oldest first.</summary>
        public static readonly List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) => events.Add((customEventName, eventData));
    }
}
