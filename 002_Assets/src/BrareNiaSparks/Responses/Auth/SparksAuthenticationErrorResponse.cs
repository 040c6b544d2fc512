/*
 * Adapts a failed GameSparks authentication reply to AuthResponseError, keeping the raw errors
 * JSON as ErrorMessage.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Auth
{
    public class SparksAuthenticationErrorResponse: AuthResponseError
    {
        public SparksAuthenticationErrorResponse(AuthenticationResponse resp) : base(resp)
        {
            
            this.ErrorMessage = resp.Errors.JSON;
        }

        
    }
}
