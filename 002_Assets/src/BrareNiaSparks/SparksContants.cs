/*
 * Holds the event keys and attribute names that SparksMatchService sends verbatim. They are static
 * fields, not const, so code can reassign them at runtime.
 */
namespace Assets.BrareNiaSparks
{
    public static class SparksContants
    {
        public static string CreateCodeMatchEventName = "CreateRandomCode";

        public static string GetPendingPublicMatchesEventName = "GetPendingPublicMatches";

        public static string JoinCoopMatchEventName = "JoinCoopMatch";

        public static string RemoveMatchEventName = "RemoveMatch";

        public static string IsMatchActiveEventName = "IsMatchActive";

        public static string HeartBeatEventName = "OnlineMatchHeartBeat";

        /// <summary>
        /// Despite its name, this is the code attribute for several events, including the activity
        /// check, removal and heartbeat, not only for joining.
        /// </summary>
        public static string JoinCoopMatchCodeParameter = "matchCode";

        public static string MatchIdParameter = "matchId";

        public static string MatchNameParameter = "matchName";

        public static string IsPublicParameter = "isPublic";

        public static string GradingParameter = "grading";
    }
}
