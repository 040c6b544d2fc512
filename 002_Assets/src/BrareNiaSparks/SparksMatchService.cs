/*
 * Handles matches through GameSparks log events: creating an invite code, listing pending public
 * matches, joining by code, checking whether a match is alive, heartbeats and removal. Joining
 * works in two stages. Before the join event is sent, handlers are set on the SDK's static
 * MatchFoundMessage and MatchNotFoundMessage listeners, and the result arrives through those
 * messages rather than through the event's success callback. Because the listeners are static and
 * shared, each outcome clears both, and a second join started before the first settles replaces
 * the first join's handlers. The other methods send one request and map its reply.
 */
using System;
using System.Linq;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Player;
using Assets.BrareNia.Multiplayer.Requests;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNiaSparks.Responses.Match;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

namespace Assets.BrareNiaSparks
{

    public class SparksMatchService : IMatchService
    {
        public void CreateMatchCode(MatchRequest request,
            Action<MatchResponse> sucessResponse,
            Action<MatchErrorResponse> errorResponse)
        {
            var logEvent = new LogEventRequest();
            logEvent.SetEventKey(SparksContants.CreateCodeMatchEventName);
            logEvent.SetEventAttribute(SparksContants.MatchNameParameter, request.Name);
            // bool.ToString gives "True" or "False", which is lowered so the attribute is sent as
            // "true" or "false".
            logEvent.SetEventAttribute(SparksContants.IsPublicParameter, request.IsPublic.ToString().ToLower());
            logEvent.SetEventAttribute(SparksContants.GradingParameter, request.Grading);

            logEvent.Send(sucess =>
            {
                Debug.Log("Match Generate Code Sucess\n");
                var sparksResponse = new SparksMatchResponse(sucess);
                sucessResponse(sparksResponse);
            }, (error => {
                Debug.Log($"Match Generate Code Error: {error.Errors.JSON}\n");

                errorResponse(new SparksMatchErrorResponse(error));
            }));
        }

        public void JoinMatchByInvitationCode(MatchJoinRequest request,
            Action<P2PSession> sucessResponse,
            Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30)
        {
            // The listeners are installed before the request goes out, so a match message arriving
            // right after the send already has a handler.
            PrepareMatchFoundListener(sucessResponse);
            PrepareNotMatchFoundListener(errorResponse);

            var logEvent = new LogEventRequest();
            logEvent.SetEventKey(SparksContants.JoinCoopMatchEventName);
            logEvent.SetEventAttribute(SparksContants.MatchNameParameter, request.Name);
            logEvent.SetEventAttribute(SparksContants.JoinCoopMatchCodeParameter, request.InvitationCode);
            // Success only logs, because the session reaches the caller through the
            // MatchFoundMessage listener. The timeout is in milliseconds, so the default of 30
            // seconds becomes 30000.
            logEvent.Send(sucess =>
                {
                    Debug.Log("Sucess");
                }, error =>
                {
                    Debug.Log($"Match Join Error: {error.Errors.JSON} {timeoutSeconds}");
                    errorResponse(new SparksMatchErrorResponse(error));
                    // Clearing after a failure stops a later match message from calling this
                    // caller's callbacks.
                    ClearListeners();
                },
                timeoutSeconds*1000);
        }

        /// <summary>
        /// Makes two chained requests. The first is the IsMatchActive event for the fixed match
        /// name "SudokuCoopMatch", with its own 5000 ms timeout. Only if that succeeds does a
        /// MatchDetailsRequest for matchId run, and its answer decides the result.
        /// </summary>
        public void IsMatchStillProgressing(string matchId, string code, Action<bool> sucessResponse,
            Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 10)
        {

            var logEvent = new LogEventRequest();
            logEvent.SetEventKey(SparksContants.IsMatchActiveEventName);
            logEvent.SetEventAttribute(SparksContants.MatchNameParameter, "SudokuCoopMatch");
            logEvent.SetEventAttribute(SparksContants.JoinCoopMatchCodeParameter, code);
            logEvent.Send(_ =>
            {
                var request = new MatchDetailsRequest();
                request.SetMatchId(matchId);
                request.SetRealtimeEnabled(true);
                request.Send(sucess =>
                    {
                        bool result;
                        try
                        {
                            // First() throws when there are no opponents, and .Value throws when
                            // Online is null. Both are caught below, so either case yields false.
                            result = sucess.Opponents.First().Online.Value;
                        }
                        catch (Exception)
                        {
                            result = false;
                        }
                        sucessResponse(result);
                    }, error =>
                    {
                        Debug.Log($"Match Join Error: {error.Errors.JSON}\n");
                        // This error uses the base MatchErrorResponse, not the Sparks subclass, so
                        // its ErrorMessage is not filled from Errors.JSON here.
                        errorResponse(new MatchErrorResponse(error));
                    },
                    timeoutSeconds * 1000);
            }, (err =>
            {
                // Any failure of the activity event, including its timeout, is reported as "not
                // progressing" through the success callback, never through errorResponse.
                sucessResponse(false);
            }), 5000);
        }

        /// <summary>
        /// Fire-and-forget with a 10000 ms timeout. A null matchId is sent as an empty string, and
        /// both outcomes are only logged.
        /// </summary>
        public void RemoveMatch(string matchId, string code)
        {
            var logEvent = new LogEventRequest();
            logEvent.SetEventKey(SparksContants.RemoveMatchEventName);
            logEvent.SetEventAttribute(SparksContants.JoinCoopMatchCodeParameter, code);
            logEvent.SetEventAttribute(SparksContants.MatchIdParameter, matchId ?? string.Empty);
            logEvent.Send(sucess =>
                {
                    Debug.Log("Removed Match");
                },
                error =>
                {

                    Debug.Log($"Error removing Match {error.JSONString}");
                }, 10000);
        }

        public void GetMatches(Action<SudokuRoom[]> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30)
        {

            var logEvent = new LogEventRequest();
            logEvent.SetEventKey(SparksContants.GetPendingPublicMatchesEventName);
            logEvent.Send(sucess =>
            {
                // May pass a null array to the caller when the reply has no rooms list.
                var matches = new SparksPendingMatchesResponse(sucess);
                sucessResponse(matches.SudokuRooms);
            }, error =>
            {
                errorResponse(new SparksMatchErrorResponse(error));
            }, timeoutSeconds * 1000);
        }

        /// <summary>
        /// Both callbacks are empty, so a failed or timed-out heartbeat goes unnoticed by the
        /// caller.
        /// </summary>
        public void ServerHeartBeat(string code)
        {
            var logEvent = new LogEventRequest();
            logEvent.SetEventKey(SparksContants.HeartBeatEventName);
            logEvent.SetEventAttribute(SparksContants.JoinCoopMatchCodeParameter, code);
            logEvent.Send(sucess =>
            {
            }, error =>
            {
            }, 10000);
        }

        private void PrepareMatchFoundListener(Action<P2PSession> sucessAction)
        {
            MatchFoundMessage.Listener = (message) =>
            {
                // Port is stored as text, and the player name is taken from the first participant.
                // ElementAt(0) throws if the participant list is empty.
                var session = new P2PSession() {Host = message.Host, Player = new Player() {AuthToken = message.AccessToken, Name = message.Participants.ElementAt(0).DisplayName}, Port = message.Port.ToString(), MatchId = message.MatchId};
                sucessAction(session);
                // Runs after the callback, so if sucessAction throws, both listeners stay
                // installed.
                ClearListeners();
            };
        }

        private void PrepareNotMatchFoundListener(Action<MatchErrorResponse> errorAction)
        {
            MatchNotFoundMessage.Listener = (errorMessage) =>
            {
                errorAction(new MatchErrorResponse(errorMessage));
                ClearListeners();
            };
        }

        /// <summary>
        /// Nulling both listeners means that a single join call reports at most one outcome through
        /// them.
        /// </summary>
        private void ClearListeners()
        {
            MatchFoundMessage.Listener = null;
            MatchNotFoundMessage.Listener = null;
        }
    }
}
