namespace Assets.BrareNiaSparks.Responses.Auth
{
    /// <summary>
    /// Classe que encapsula a resposta do registro.
    /// </summary>
    public class SparksRegistrationResponse: Assets.BrareNia.Multiplayer.Responses.RegistrationResponse
    {
        /// <summary>
        ///  Construtor da classe.
        /// </summary>
        /// <param name="rawResponse">Resposta do servidor GameSparks.</param>
        public SparksRegistrationResponse(GameSparks.Api.Responses.RegistrationResponse rawResponse) : base(rawResponse)
        {
            this.AuthToken = rawResponse.AuthToken;
            this.Name = rawResponse.DisplayName;
        }
    }
}
