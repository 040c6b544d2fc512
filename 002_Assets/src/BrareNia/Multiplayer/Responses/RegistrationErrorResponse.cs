// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{
    public class RegistrationErrorResponse : ResponseBase
    {
        /// <summary>
        /// Keeps the raw response only; ErrorMessage is not parsed from it and starts null.
        /// </summary>
        public RegistrationErrorResponse(object resp) : base(resp)
        {
        }

        public string ErrorMessage { get; set; }
    }
}
