// Stand-in for the GameAnalytics and Google Analytics plug-ins: events are printed.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Business
        {
            public static void NewEvent(string eventId, string currency, int amount)
            {
                // Only prints the event; nothing is sent to GameAnalytics servers.
                Debug.Log("Analytics: business " + eventId + ", " + currency + ", " + amount);
            }
        }

        public static class Design
        {
            public static void NewEvent(string eventId)
            {
                Debug.Log("Analytics: design " + eventId);
            }
        }
    }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
}
