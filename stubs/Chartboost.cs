// Stand-in for the Chartboost ad service: no rewarded video is ever cached.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        public static Action<CBLocation, int> didCompleteRewardedVideo;
        public static Action<CBLocation> didCacheRewardedVideo;

        /// <summary>
        /// Nothing is requested here, so didCacheRewardedVideo is never raised, unlike the SDK,
        /// which fetches a video and then raises it.
        /// </summary>
        public static void cacheRewardedVideo(CBLocation location)
        {
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return false;
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Ads: there is no rewarded video to show");
        }
    }
}
