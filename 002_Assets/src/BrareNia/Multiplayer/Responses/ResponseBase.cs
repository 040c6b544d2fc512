// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer.Responses
{
    public class ResponseBase
    {
        /// <summary>
        /// Stores the untyped payload unchanged; only derived types can read it, through the
        /// protected RawMessage field.
        /// </summary>
        public ResponseBase(object rawResponse)
        {
            RawMessage = rawResponse;
        }

        protected object RawMessage;
    }
}
