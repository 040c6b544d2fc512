// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{

    public class AuthResponse : ResponseBase
    {
        /// <summary>
        /// Both constructors only hand the raw response to ResponseBase, and nothing is parsed from
        /// it here. AuthToken, Name and ErrorMessage stay null until assigned.
        /// </summary>
        public AuthResponse(object response) : base(response)
        {
        }

        public string AuthToken { get; set; }
        public string Name { get; set; }
    }

    public class AuthResponseError : ResponseBase
    {
        public AuthResponseError(object rawResponse) : base(rawResponse)
        {
        }

        public string ErrorMessage { get; set; }
    }
}
