/*
 * Wraps a failed create-challenge reply and stores the server's errors JSON as its error message.
 */
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Challenge
{
    public class SparksChallengeErrorResponse:BrareNia.Multiplayer.Responses.ChallengeErrorResponse
    {
        public SparksChallengeErrorResponse(CreateChallengeResponse rawResponse) : base(rawResponse)
        {
            this.ErrorMessage = rawResponse.Errors.JSON;
        }
    }
}
