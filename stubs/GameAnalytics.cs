// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics and its native wrapper
// GameAnalyticsSDK.Wrapper.GA_Wrapper): records each event with its fields in GA_Wrapper.Events
// and prints it; nothing is sent anywhere.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, null, null);
        }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    // One recorded event: its kind ("design", "progression", "resource") and named fields in order.
    public class GA_Event
    {
        public readonly string Kind;
        public readonly List<KeyValuePair<string, object>> Fields = new List<KeyValuePair<string, object>>();

        public GA_Event(string kind)
        {
            Kind = kind;
        }

        // The field's value, or null when the event has no such field.
        public object this[string field]
        {
            get
            {
                foreach (KeyValuePair<string, object> pair in Fields)
                {
                    if (pair.Key == field)
                        return pair.Value;
                }
                return null;
            }
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder(Kind);
            foreach (KeyValuePair<string, object> pair in Fields)
                text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            return text.ToString();
        }
    }

    public static class GA_Wrapper
    {
        // Host API: every event received, oldest first.
        public static readonly List<GA_Event> Events = new List<GA_Event>();

        public static void AddDesignEvent(string eventName)
        {
            Record("design", "eventName", eventName);
        }

        public static void AddDesignEvent(string eventName, float eventValue)
        {
            Record("design", "eventName", eventName, "value", eventValue);
        }

        // Unused tiers arrive as null and are left out.
        public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Record("progression", "status", progressionStatus, "progression01", progression01,
                "progression02", progression02, "progression03", progression03);
        }

        public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Record("progression", "status", progressionStatus, "progression01", progression01,
                "progression02", progression02, "progression03", progression03, "score", score);
        }

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource", "flowType", flowType, "currency", currency, "amount", amount,
                "itemType", itemType, "itemId", itemId);
        }

        // Takes name, value pairs; null values are not recorded.
        private static void Record(string kind, params object[] namesAndValues)
        {
            GA_Event ev = new GA_Event(kind);
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                if (namesAndValues[i + 1] != null)
                    ev.Fields.Add(new KeyValuePair<string, object>((string)namesAndValues[i], namesAndValues[i + 1]));
            }
            Events.Add(ev);
            Debug.Log("[GameAnalytics] " + ev);
        }
    }
}
