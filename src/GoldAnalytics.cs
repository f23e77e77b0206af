/*
 * Sends custom Unity Analytics events for reward videos, ads and gold purchases through the
 * instance Awake stores; each event carries at most one value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GoldAnalytics : MonoBehaviour
{
    public static GoldAnalytics Instance;

    void Awake()
    {
        Instance = this;
    }

    public void LogOpenWatchRewardVideo(int Count)
    {
        Analytics.CustomEvent("OpenWatchRewardVideo", new Dictionary<string, object> { { "count", Count } });
    }

    public void LogStartAD()
    {
        Analytics.CustomEvent("StartAD", null);
    }

    public void SendTotalWatchRewards()
    {
        // Reports the running count kept in GameInfo.WatchedRewards, not a value passed in.
        Analytics.CustomEvent("TotalWatchRewards", new Dictionary<string, object> { { "total", GameInfo.WatchedRewards } });
    }

    public void LogByGold(int Gold)
    {
        Analytics.CustomEvent("ByGold", new Dictionary<string, object> { { "gold", Gold } });
    }
}
