// Stand-in for the Unity Analytics SDK (UnityEngine.Cloud.Analytics): events are printed, one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }
    public enum Gender { Male, Female, Unknown }

    public static class UnityAnalytics
    {
        static bool started;

        /// <summary>
        /// Writes the event to the console and sends nothing to the Unity Analytics service.
        /// </summary>
        static AnalyticsResult Send(string line)
        {
            if (!started) return AnalyticsResult.NotInitialized;
            Console.WriteLine("UnityAnalytics " + line);
            return AnalyticsResult.Ok;
        }

        static string Text(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);

        public static AnalyticsResult StartSDK(string appId)
        {
            started = true;
            return Send("StartSDK " + appId);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Send("CustomEvent " + customEventName + " {" + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + Text(p.Value))) + "}");

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) =>
            Send("Transaction " + productId + " " + Text(amount) + " " + currency);

        public static AnalyticsResult SetUserGender(Gender gender) => Send("SetUserGender " + gender);

        public static AnalyticsResult SetUserBirthYear(int birthYear) => Send("SetUserBirthYear " + birthYear);

        internal static void HostReset() => started = false;
    }
}
