// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): CustomEvent prints the event instead of sending it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string pairs = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Debug.Print(("analytics: " + customEventName + " " + pairs).TrimEnd());
            // Always Ok; Unity's can report failures.
            return AnalyticsResult.Ok;
        }
    }
}
