// Stand-in for the GameSparks client SDK's responses: each wraps the JSON the server answered.
using System.Collections.Generic;
using System.Linq;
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

        protected GSTypedResponse(GSData data)
        {
            _response = data.JsonObject;
        }

        internal JObject Json
        {
            get { return _response; }
        }

        /// <summary>
        /// Internal in this stub, unlike the SDK, where HasErrors is public; true whenever an
        /// "error" key exists, even one holding JSON null.
        /// </summary>
        internal bool HasErrors
        {
            get { return _response["error"] != null; }
        }

        public string JSONString
        {
            get { return _response.ToString(Newtonsoft.Json.Formatting.None); }
        }

        /// <summary>
        /// With no "error" key this stub gives an empty GSData, where the SDK gives null;
        /// ScriptData below does the same for "scriptData".
        /// </summary>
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

    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(string json) : base(json)
        {
        }

        public string AuthToken
        {
            get { return (string)Json["authToken"]; }
        }

        public string DisplayName
        {
            get { return (string)Json["displayName"]; }
        }
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(string json) : base(json)
        {
        }

        public string AuthToken
        {
            get { return (string)Json["authToken"]; }
        }

        public string DisplayName
        {
            get { return (string)Json["displayName"]; }
        }
    }

    public class CreateChallengeResponse : GSTypedResponse
    {
        public CreateChallengeResponse(string json) : base(json)
        {
        }

        public string ChallengeInstanceId
        {
            get { return (string)Json["challengeInstanceId"]; }
        }
    }

    public class MatchDetailsResponse : GSTypedResponse
    {
        public MatchDetailsResponse(string json) : base(json)
        {
        }

        public List<Player> Opponents
        {
            get
            {
                var opponents = Json["opponents"] as JArray;
                return opponents == null ? new List<Player>() : opponents.Select(o => new Player((bool?)o["online"])).ToList();
            }
        }

        public class Player
        {
            internal Player(bool? online)
            {
                Online = online;
            }

            public bool? Online { get; private set; }
        }
    }

    /// <summary>
    /// Where a realtime session is: host, port and access token.
    /// </summary>
    public class FindMatchResponse : GSTypedResponse
    {
        public FindMatchResponse(GSData data) : base(data)
        {
        }
    }
}
