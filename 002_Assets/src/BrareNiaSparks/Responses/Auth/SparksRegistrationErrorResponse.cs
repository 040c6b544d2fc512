using Assets.BrareNia.Multiplayer.Responses;

namespace Assets.BrareNiaSparks.Responses.Auth
{
    /// <summary>
    /// Resposta de erro do registro.
    /// </summary>
    public class SparksRegistrationErrorResponse: RegistrationErrorResponse
    {
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="resp">Resposta com erro do Spark Server</param>
        public SparksRegistrationErrorResponse(GameSparks.Api.Responses.RegistrationResponse resp) : base(resp)
        {
            this.ErrorMessage = resp.Errors.JSON;
        }
    }
}
