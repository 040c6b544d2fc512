/*
 * Contract for challenges: creating one with a name, a public or private type and an expiry date,
 * or joining one by its id. Each call reports its result through a success or an error callback.
 */
using Assets.BrareNia.Multiplayer.Responses;
using System;

namespace Assets.BrareNia.Multiplayer
{
    public interface IChallengeService
    {
        void CreateCodeChallenge(string challengeName, TypeChallenge type, DateTime expireDate, Action<ChallengeResponse> sucessCallback, Action<ChallengeErrorResponse> errorCallback);
        void JoinChallenge(string challengeId, Action<ChallengeResponse> sucessCallback, Action<ChallengeErrorResponse> errorCallback);
    }
}
