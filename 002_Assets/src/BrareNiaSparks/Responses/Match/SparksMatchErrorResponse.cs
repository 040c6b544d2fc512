/*
 * Wraps a failed log-event reply from the match calls and copies its errors JSON into
 * ErrorMessage.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Match
{
    public class SparksMatchErrorResponse : MatchErrorResponse
    {
        public SparksMatchErrorResponse(LogEventResponse rawResponse) : base(rawResponse)
        {
            ErrorMessage = rawResponse.Errors.JSON;
        }
    }
}
