/*
 * Reports progression events to GA_Wrapper with one to three progression strings and an optional
 * score. Each of the six public overloads sets the unused strings to null and passes the score as
 * a nullable int to one private method. That method chooses between the scored and unscored
 * wrapper calls.
 */
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Progression
    {
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            CreateEvent(progressionStatus, progression01, null, null, null);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, null);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, null);
        }

        /// <summary>
        /// The score overloads fill levels in order, so with one string progression02 and
        /// progression03 are sent as null.
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }

        private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
        {
            // Only a missing score selects the unscored call, so a score of 0 is still sent. For
            // example, NewEvent(status, "w1", 0) reaches AddProgressionEventWithScore with "w1",
            // null, null, 0.
            if (score != null)
            {
                GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, (int)score);
            }
            else
            {
                GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
    }
}
