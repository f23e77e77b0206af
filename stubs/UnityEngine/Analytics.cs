// Stand-in for Unity Analytics (UnityEngine.Analytics): a custom event is printed, not sent.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    public static class Analytics
    {
        // Prints "Analytics event <name>: key=value, ...".
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            StringBuilder line = new StringBuilder("Analytics event " + customEventName);
            if (eventData != null)
            {
                string separator = ": ";
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    line.Append(separator).Append(pair.Key).Append('=').Append(pair.Value);
                    separator = ", ";
                }
            }
            Debug.Log(line.ToString());
            // Ok for any non-empty name; Unity Analytics also enforces parameter count and size
            // limits, which are never checked here.
            return AnalyticsResult.Ok;
        }
    }
}
