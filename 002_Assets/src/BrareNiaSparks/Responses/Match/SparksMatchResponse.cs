/*
 * Holds the invite code for a newly created match, read from the "code" value in the log-event
 * reply's script data.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Match
{
    public class SparksMatchResponse : MatchResponse
    {
        public SparksMatchResponse(LogEventResponse rawResponse) : base(rawResponse)
        {
            MatchInviteCode = rawResponse.ScriptData.GetString("code");
        }

        public string MatchInviteCode { get; set; }
    }
}
