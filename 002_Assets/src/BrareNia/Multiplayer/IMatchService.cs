/*
 * Contract for multiplayer matches: creating a match from a MatchRequest, joining by invitation
 * code to get a P2PSession, checking whether a match is still in progress, listing SudokuRoom
 * entries, removing a match and sending a heartbeat for a code. Failures arrive as
 * MatchErrorResponse. The join, progress and list calls take a timeout in seconds that defaults to
 * 30.
 */
using UnityEngine;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNia.Multiplayer.Player;
using Assets.BrareNiaSparks.Responses.Match;
using Assets.BrareNia.Multiplayer.Requests;
using System;

namespace Assets.BrareNia.Multiplayer
{
    public interface IMatchService
    {
        void CreateMatchCode(MatchRequest request, Action<MatchResponse> sucessResponse, Action<MatchErrorResponse> errorResponse);
        /// <summary>
        /// The P2PSession passed to the success callback is the type that IP2PService.Initialize
        /// takes.
        /// </summary>
        void JoinMatchByInvitationCode(MatchJoinRequest request, Action<P2PSession> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30);

        void IsMatchStillProgressing(string id, string code, Action<bool> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30);
        void RemoveMatch(string matchId, string code);
        void GetMatches(Action<SudokuRoom[]> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30);
        void ServerHeartBeat(string code);
    }
}
