/*
 * Forwards design events to GA_Wrapper, by name with or without a value; both public overloads go
 * through one private method, which picks the wrapper call based on whether a value was given.
 */
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Design
    {
        public static void NewEvent(string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName, null);
        }

        private static void CreateNewEvent(string eventName, float? eventValue)
        {
            if (eventValue != null)
            {
                GA_Wrapper.AddDesignEvent(eventName, (float)eventValue);
            }
            else
            {
                GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }
}
