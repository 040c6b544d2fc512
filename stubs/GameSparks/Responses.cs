// Stand-in for the GameSparks client SDK's responses: each wraps the JSON the server answered.
using GameSparks.Core;
using Newtonsoft.Json.Linq;

namespace GameSparks.Api.Responses
{
    public class GSTypedResponse
    {
        private readonly JObject _response;

        public GSTypedResponse(string json)
        {
            _response = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
        }

        public string JSONString
        {
            get { return _response.ToString(Newtonsoft.Json.Formatting.None); }
        }

        public GSData Errors
        {
            get { return new GSData(_response["error"] as JObject); }
        }

        public GSData ScriptData
        {
            get { return new GSData(_response["scriptData"] as JObject); }
        }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(string json) : base(json)
        {
        }
    }
}
