/*
 * Adapts a successful GameSparks authentication reply to AuthResponse, copying the auth token and
 * display name after the base constructor runs.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Auth
{
    public class SparksAuthenticationResponse:AuthResponse
    {
        public SparksAuthenticationResponse(AuthenticationResponse response):base(response)
        {
            this.AuthToken = response.AuthToken;
            this.Name = response.DisplayName;

        }
    }
}
