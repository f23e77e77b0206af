// Stand-in for the Appodeal ads plugin (AppodealAds.Unity.Api, AppodealAds.Unity.Common).
// No network: initialize and cache make an ad type loaded at once; show of a loaded ad prints
// what it shows, calls the listener's shown, finished and closed callbacks, then caches the next.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int NONE = 0;
        public const int INTERSTITIAL = 1;
        public const int SKIPPABLE_VIDEO = 2;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int BANNER_TOP = 16;
        public const int REWARDED_VIDEO = 128;
        public const int NON_SKIPPABLE_VIDEO = 256;

        // What a finished rewarded video pays, as the ad network would report it.
        public static int RewardAmount = 1;
        public static string RewardName = "gold";

        private static int loaded;
        private static INonSkippableVideoAdListener nonSkippableVideoListener;
        private static IRewardedVideoAdListener rewardedVideoListener;

        /// <summary>
        /// Has an empty body here, while the real plugin turns the named ad network off.
        /// </summary>
        public static void disableNetwork(string network)
        {
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void confirm(int adTypes)
        {
        }

        public static void initialize(string appKey, int adTypes)
        {
            cache(adTypes);
        }

        /// <summary>
        /// The real plugin fetches ads over the network, so its loaded callbacks come later, not
        /// inside cache or initialize.
        /// </summary>
        public static void cache(int adTypes)
        {
            loaded |= adTypes;
            if ((adTypes & NON_SKIPPABLE_VIDEO) != 0 && nonSkippableVideoListener != null)
            {
                nonSkippableVideoListener.onNonSkippableVideoLoaded();
            }
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedVideoListener != null)
            {
                rewardedVideoListener.onRewardedVideoLoaded();
            }
        }

        public static bool isLoaded(int adTypes)
        {
            return adTypes != NONE && (loaded & adTypes) == adTypes;
        }

        /// <summary>
        /// With the real plugin an ad plays, and its callbacks come during and after playback, not
        /// inside show.
        /// </summary>
        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                Debug.Log("Appodeal: no " + Name(adTypes) + " loaded");
                return false;
            }
            loaded &= ~adTypes;
            Debug.Log("Appodeal shows " + Name(adTypes));
            if ((adTypes & NON_SKIPPABLE_VIDEO) != 0 && nonSkippableVideoListener != null)
            {
                nonSkippableVideoListener.onNonSkippableVideoShown();
                nonSkippableVideoListener.onNonSkippableVideoFinished();
                nonSkippableVideoListener.onNonSkippableVideoClosed();
            }
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedVideoListener != null)
            {
                rewardedVideoListener.onRewardedVideoShown();
                rewardedVideoListener.onRewardedVideoFinished(RewardAmount, RewardName);
                rewardedVideoListener.onRewardedVideoClosed();
            }
            cache(adTypes);
            return true;
        }

        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            nonSkippableVideoListener = listener;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
        }

        private static string Name(int adTypes)
        {
            switch (adTypes)
            {
                case INTERSTITIAL: return "interstitial";
                case SKIPPABLE_VIDEO: return "skippable video";
                case BANNER: return "banner";
                case BANNER_BOTTOM: return "bottom banner";
                case BANNER_TOP: return "top banner";
                case REWARDED_VIDEO: return "rewarded video";
                case NON_SKIPPABLE_VIDEO: return "non-skippable video";
                default: return "ad types " + adTypes;
            }
        }
    }
}
