/*
 * Wraps a raw match response and adds no typed fields to what ResponseBase keeps.
 */
using GameSparks.Api.Responses;
using Assets.BrareNia.Multiplayer.Player;
namespace Assets.BrareNia.Multiplayer.Responses
{
    public class MatchResponse : ResponseBase
    {
        public MatchResponse(object rawResponse) : base(rawResponse)
        {
        }
    }
}
