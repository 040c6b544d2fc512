// Stand-in for the GameSparks client SDK's GS: the connection state, and the one point every request is sent
// through. There is no server yet: GS is not available and every request is answered with an "unavailable" error.
using System;

namespace GameSparks.Core
{
    public static class GS
    {
        private const string UnavailableAnswer = "{\"error\":{\"error\":\"unavailable\"}}";

        /// <summary>
        /// Raised when the connection to the server comes (true) or goes (false).
        /// </summary>
#pragma warning disable CS0067 // raised by a transport, once there is one
        public static event Action<bool> GameSparksAvailable;
#pragma warning restore CS0067

        public static bool Available
        {
            get { return false; }
        }

        /// <summary>
        /// Sends a request (a JSON object, its class name under "@class") and calls answer with the response's JSON
        /// (an "error" object in it when the request failed). A transport to the server goes here.
        /// </summary>
        internal static void Send(string requestJson, int timeoutMillis, Action<string> answer)
        {
            answer(UnavailableAnswer);
        }
    }
}
