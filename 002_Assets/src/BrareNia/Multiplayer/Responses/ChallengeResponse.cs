// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{
    public class ChallengeResponse : ResponseBase
    {
        /// <summary>
        /// Only stores the raw response; Id stays null until assigned.
        /// </summary>
        public ChallengeResponse(object rawResponse) : base(rawResponse)
        {
        }

        public string Id { get; set; }
    }

}
