/*
 * Wraps GameSparks challenge requests behind IChallengeService. Two overloads create a challenge
 * from a short code and an end time, and a third call joins one by sending a log event. Each
 * method builds a request, sends it and turns the raw reply into a project response object before
 * calling the matching callback. Nothing is kept between calls, so the callbacks run whenever the
 * SDK answers.
 */
using System;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNiaSparks.Responses.Challenge;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Challenge
{
    public class SparksChallengeService : IChallengeService
    {

        public void CreateCodeChallenge(string challengeName, DateTime expireDate, Action<ChallengeResponse> sucessCallback, Action<ChallengeErrorResponse> errorCallback)
        {
            var challengeRequest = new CreateChallengeRequest();
            // Both the minimum and the maximum are 2, so the challenge is strictly two-player, and
            // this overload always sends the access type "PUBLIC".
            challengeRequest.SetChallengeShortCode(challengeName)
                .SetEndTime(expireDate)
                .SetMaxPlayers(2)
                .SetMinPlayers(2)
                .SetAccessType("PUBLIC");


            challengeRequest.Send(responseSucess =>
            {
                var challengeResponse = new SparksChallengeResponse(responseSucess);
                sucessCallback(challengeResponse);
            }, responseError =>
            {
                var challengeErrorResponse = new SparksChallengeErrorResponse(responseError);
                errorCallback(challengeErrorResponse);
            });
        }

        public void CreateCodeChallenge(string challengeName, TypeChallenge type, DateTime expireDate, Action<ChallengeResponse> sucessCallback, Action<ChallengeErrorResponse> errorCallback)
        {
            var challengeRequest = new CreateChallengeRequest();
            challengeRequest.SetChallengeShortCode(challengeName)
                .SetEndTime(expireDate)
                .SetMaxPlayers(2)
                .SetMinPlayers(2)
                .SetAccessType(type.ToString());

            challengeRequest.Send(responseSucess =>
            {
                var challengeResponse = new SparksChallengeResponse(responseSucess);
                sucessCallback(challengeResponse);
            }, responseError =>
            {
                var challengeErrorResponse = new SparksChallengeErrorResponse(responseError);
                errorCallback(challengeErrorResponse);
            });
        }

        public void JoinChallenge(string challengeId, Action<ChallengeResponse> sucessCallback, Action<ChallengeErrorResponse> errorCallback)
        {
            // Joining does not use a challenge request: it sends the "RetrievePuzzleCode" event
            // with challengeId as its "code" attribute. Both outcomes are wrapped in the base
            // ChallengeResponse types, so the Id and Code reading done by SparksChallengeResponse
            // does not run here.
            var logEvent = new LogEventRequest();
            logEvent.SetEventKey("RetrievePuzzleCode");
            logEvent.SetEventAttribute("code", challengeId);

            logEvent.Send(responseSucess =>
            {

                var challengeResponse = new BrareNia.Multiplayer.Responses.ChallengeResponse(responseSucess);
                sucessCallback(challengeResponse);
            }, (responseError =>
            {
                var challengeErrorResponse = new BrareNia.Multiplayer.Responses.ChallengeErrorResponse(responseError);
                errorCallback(challengeErrorResponse);
            }));
        }
    }
}
