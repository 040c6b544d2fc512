/*
 * Turns the pending public matches reply into an array of SudokuRoom objects. It does not read the
 * SDK's ScriptData accessor. Instead it deserializes the whole raw JSON string with Newtonsoft
 * into PendingMatchesReturn, whose nested classes mirror the reply: scriptData.rooms holds the
 * room list.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Api.Responses;

namespace Assets.BrareNiaSparks.Responses.Match
{
    public class SparksPendingMatchesResponse : MatchResponse
    {
        public SparksPendingMatchesResponse(LogEventResponse rawResponse) : base(rawResponse)
        {
            // Expects the reply to contain scriptData. Without it, ret.ScriptData is null and the
            // next line throws. A scriptData with no rooms key leaves SudokuRooms null rather than
            // empty.
            var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<PendingMatchesReturn>(rawResponse.JSONString);

            SudokuRooms = ret.ScriptData.SudokuRooms;
        }

        public SudokuRoom[] SudokuRooms { get; set; }
    }

    public class PendingMatchesReturn
    {
        [Newtonsoft.Json.JsonProperty("@class")]
        public string Class { get; set; }
        [Newtonsoft.Json.JsonProperty("requestId")]
        public string RequestId { get; set; }
        [Newtonsoft.Json.JsonProperty("scriptData")]
        public ScriptData ScriptData { get; set; }

    }

    public class ScriptData
    {

        [Newtonsoft.Json.JsonProperty("rooms")]
        public SudokuRoom[] SudokuRooms { get; set; }
    }

    public class SudokuRoom
    {
        /// <summary>
        /// "_id" arrives as an object whose "$oid" field holds the id text, so it maps to the Id
        /// class rather than to a string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("_id")]
        public Id Id { get; set; }
        [Newtonsoft.Json.JsonProperty("code")]
        public string Code { get; set; }
        [Newtonsoft.Json.JsonProperty("creationTime")]
        public long CreationTime { get; set; }
        [Newtonsoft.Json.JsonProperty("matchName")]
        public string MatchName { get; set; }
        [Newtonsoft.Json.JsonProperty("numberOfPlayers")]
        public long NumberOfPlayers { get; set; }
        [Newtonsoft.Json.JsonProperty("Players")]
        public string Players { get; set; }
        [Newtonsoft.Json.JsonProperty("Player1")]
        public string Player1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Player2")]
        public string Player2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Public")]
        public bool Public { get; set; }
        [Newtonsoft.Json.JsonProperty("Grading")]
        public string Grading { get; set; }


    }

    public class Id
    {
        [Newtonsoft.Json.JsonProperty("$oid")]
        public string Oid { get; set; }
    }
}
