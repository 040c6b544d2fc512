/*
 * Carries a registration reply: the raw response kept by ResponseBase, plus AuthToken and Name,
 * which start null until a caller sets them.
 */
using GameSparks.Api.Responses;

// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{

    public class RegistrationResponse : ResponseBase
    {
        public RegistrationResponse(object rawResponse) : base(rawResponse)
        {
        }

        public string AuthToken { get; set; }
        public string Name { get; set; }
    }
}
