/*
 * Visibility type of a challenge, as passed to IChallengeService.CreateCodeChallenge. PUBLIC is 0
 * and so the default.
 */
using Assets.BrareNia.Multiplayer.Responses;

namespace Assets.BrareNia.Multiplayer
{
    public enum TypeChallenge
    {
        PUBLIC, PRIVATE
    }
}
