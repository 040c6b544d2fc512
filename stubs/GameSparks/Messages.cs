// Stand-in for the GameSparks client SDK's messages (pushed by the server): each wraps its JSON, and its static
// Listener is called, on the main thread, when one arrives.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage
    {
        private readonly JObject _message;

        protected GSMessage(string json)
        {
            _message = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
        }

        internal JObject Json
        {
            get { return _message; }
        }
    }

    /// <summary>
    /// A match was found: where its realtime session is and who takes part.
    /// </summary>
    public class MatchFoundMessage : GSMessage
    {
        public MatchFoundMessage(string json) : base(json)
        {
        }

        private static Action<MatchFoundMessage> _listener;

        /// <summary>
        /// Called on the main thread when one arrives; forgotten when the run ends.
        /// </summary>
        public static Action<MatchFoundMessage> Listener
        {
            get { return _listener; }
            set { _listener = value; }
        }

        internal static void Forget()
        {
            _listener = null;
        }

        public string MatchId
        {
            get { return (string)Json["matchId"]; }
        }

        public string Host
        {
            get { return (string)Json["host"]; }
        }

        public int? Port
        {
            get { return (int?)Json["port"]; }
        }

        public string AccessToken
        {
            get { return (string)Json["accessToken"]; }
        }

        public List<Participant> Participants
        {
            get
            {
                var participants = Json["participants"] as JArray;
                return participants == null ? new List<Participant>() : participants.Select(p => new Participant((string)p["displayName"])).ToList();
            }
        }

        public class Participant
        {
            internal Participant(string displayName)
            {
                DisplayName = displayName;
            }

            public string DisplayName { get; private set; }
        }
    }

    public class MatchNotFoundMessage : GSMessage
    {
        public MatchNotFoundMessage(string json) : base(json)
        {
        }

        private static Action<MatchNotFoundMessage> _listener;

        /// <summary>
        /// Called on the main thread when one arrives; forgotten when the run ends.
        /// </summary>
        public static Action<MatchNotFoundMessage> Listener
        {
            get { return _listener; }
            set { _listener = value; }
        }

        internal static void Forget()
        {
            _listener = null;
        }
    }
}
