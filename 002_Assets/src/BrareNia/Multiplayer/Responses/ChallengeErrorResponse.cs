// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{
    public class ChallengeErrorResponse : ResponseBase
    {
        /// <summary>
        /// Only stores the raw response in ResponseBase; ErrorMessage stays null until assigned.
        /// </summary>
        public ChallengeErrorResponse(object rawResponse) : base(rawResponse)
        {
        }

        public string ErrorMessage { get; set; }
    }
}
