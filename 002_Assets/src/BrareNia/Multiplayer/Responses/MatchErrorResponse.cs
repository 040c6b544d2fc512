// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{
    public class MatchErrorResponse : ResponseBase
    {
        /// <summary>
        /// Passes the raw response to ResponseBase; ErrorMessage is filled only through its setter.
        /// </summary>
        public MatchErrorResponse(object rawResponse) : base(rawResponse)
        {
        }

        public string ErrorMessage { get; set; }
    }
}
