/*
 * Adapts a create-challenge reply. Id comes from the challenge instance id, and Code from the
 * "code" string that the reply carries in its ScriptData.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Challenge
{
    public class SparksChallengeResponse:ChallengeResponse
    {
   
        public SparksChallengeResponse(CreateChallengeResponse rawResponse):base(rawResponse)
        {
            Id = rawResponse.ChallengeInstanceId;
            Code = rawResponse.ScriptData.GetString("code");
        }

        public string Code { get; set; }
    }
}
