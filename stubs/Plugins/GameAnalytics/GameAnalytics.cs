// Stand-in for the GameAnalytics SDK: design events are kept in memory and logged, never sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>Every design event id sent so far, oldest first.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void Initialize()
        {
        }

        public static void NewDesignEvent(string eventId)
        {
            Events.Add(eventId);
            Debug.Log("[GameAnalytics] design event: " + eventId);
        }
    }
}
