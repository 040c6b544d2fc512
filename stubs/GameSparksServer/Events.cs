// Stand-in for the GameSparks server's players, cloud code and matches, as the game's scripts call them: device
// authentication, registration and authentication, the coop events (CreateRandomCode, JoinCoopMatch,
// GetPendingPublicMatches, IsMatchActive, OnlineMatchHeartBeat, RemoveMatch), RetrievePuzzleCode, match details and
// challenges. Two different players waiting in a room make its match (peer 1 joined first, peer 2 second), and each is
// pushed a MatchFoundMessage; a later join by code takes a slot whose realtime peer is not connected.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameSparksServer
{
    public partial class Server
    {
        private const string RealtimeHost = "localhost";

        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
        private readonly Dictionary<string, Match> _matches = new Dictionary<string, Match>();
        private readonly Dictionary<string, Slot> _slots = new Dictionary<string, Slot>();
        private readonly Dictionary<string, Challenge> _challenges = new Dictionary<string, Challenge>();
        private readonly HashSet<string> _usedCodes = new HashSet<string>();
        private readonly Random _random = new Random();
        private int _playerCount;
        private long _objectCount;

        /// <summary>
        /// Answers a player session's request, then sends the messages it pushed.
        /// </summary>
        private void Request(Session session, JObject request)
        {
            lock (_lock)
            {
                var pushes = new List<KeyValuePair<Session, JObject>>();
                var requestClass = (string)request["@class"] ?? "";
                var answer = new JObject();
                answer["@class"] = ResponseClass(requestClass);
                answer["requestId"] = request["requestId"];
                answer.Merge(Answer(session, requestClass, request, pushes));
                session.Send(answer);
                foreach (var push in pushes)
                {
                    push.Key.Send(push.Value);
                }
            }
        }

        /// <summary>
        /// The answer's class: device authentication is answered as authentication, the rest by their own name.
        /// </summary>
        internal static string ResponseClass(string requestClass)
        {
            return requestClass == "DeviceAuthenticationRequest" ? "AuthenticationResponse" : requestClass.Replace("Request", "Response");
        }

        private JObject Answer(Session session, string requestClass, JObject request, List<KeyValuePair<Session, JObject>> pushes)
        {
            switch (requestClass)
            {
                case "DeviceAuthenticationRequest":
                    // Every device authentication creates a new player and answers newPlayer true,
                    // without reading any device id from the request. The GameSparks service
                    // instead gives a device it already knows its earlier player, with newPlayer
                    // false.
                    session.Player = NewPlayer(null);
                    return Authenticated(session.Player, true);
                case "RegistrationRequest":
                    return Register(session, (string)request["userName"], (string)request["password"], (string)request["displayName"]);
                case "AuthenticationRequest":
                    Account account;
                    if (!_accounts.TryGetValue((string)request["userName"] ?? "", out account) || account.Password != (string)request["password"])
                    {
                        return Error("DETAILS", "UNRECOGNISED", true);
                    }
                    session.Player = account.Player;
                    return Authenticated(account.Player, false);
                case "LogEventRequest":
                    return LogEvent(session, request, pushes);
                case "MatchDetailsRequest":
                    return MatchDetails(PlayerOf(session), (string)request["matchId"]);
                case "CreateChallengeRequest":
                    var challenge = new Challenge { Id = NewObjectId(), Code = NewCode(), ShortCode = (string)request["challengeShortCode"] };
                    _challenges[challenge.Code] = challenge;
                    return new JObject(new JProperty("challengeInstanceId", challenge.Id), new JProperty("scriptData", challenge.Json()));
                default:
                    return Error("@class", "UNKNOWN_REQUEST");
            }
        }

        private JObject LogEvent(Session session, JObject request, List<KeyValuePair<Session, JObject>> pushes)
        {
            var code = (string)request["matchCode"] ?? "";
            Room room;
            _rooms.TryGetValue(code, out room);
            if (room != null && room.Removed)
            {
                room = null;
            }
            switch ((string)request["eventKey"])
            {
                case "CreateRandomCode":
                    room = new Room
                    {
                        Id = NewObjectId(),
                        Code = NewCode(),
                        MatchName = (string)request["matchName"],
                        Public = (string)request["isPublic"] == "true",
                        Grading = (string)request["grading"],
                        CreationTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                        Creator = session
                    };
                    _rooms[room.Code] = room;
                    return Success(new JObject(new JProperty("code", room.Code)));
                case "JoinCoopMatch":
                    return room == null ? Error("matchCode", "NOT_FOUND") : Join(session, room, pushes);
                case "GetPendingPublicMatches":
                    var rooms = _rooms.Values.Where(r => r.Public && !r.Removed && r.Match == null && r.Waiting.Count == 1);
                    return Success(new JObject(new JProperty("rooms", new JArray(rooms.Select(r => r.Json()).ToArray()))));
                case "IsMatchActive":
                    return room == null ? Error("matchCode", "NOT_FOUND") : Success(null);
                case "OnlineMatchHeartBeat":
                    return Success(null);
                case "RemoveMatch":
                    Match match;
                    if (_matches.TryGetValue((string)request["matchId"] ?? "", out match) && !match.Removed)
                    {
                        Remove(match.Room, session);
                    }
                    if (room != null)
                    {
                        Remove(room, session);
                    }
                    return Success(null);
                case "RetrievePuzzleCode":
                    Challenge challenge;
                    return _challenges.TryGetValue((string)request["code"] ?? "", out challenge) ? Success(challenge.Json()) : Error("code", "NOT_FOUND");
                default:
                    return Error("eventKey", "UNKNOWN_EVENT");
            }
        }

        /// <summary>
        /// The player waits in the room; the second different player waiting makes the match. A room whose match
        /// exists gives the player its own slot, or else a slot whose realtime peer is not connected, when that slot's
        /// realtime peer is not connected.
        /// </summary>
        private JObject Join(Session session, Room room, List<KeyValuePair<Session, JObject>> pushes)
        {
            var player = PlayerOf(session);
            if (room.Match != null)
            {
                var own = room.Match.Slots.FirstOrDefault(s => s.Player == player);
                var slot = own ?? room.Match.Slots.FirstOrDefault(s => s.Connection == null);
                if (slot == null || slot.Connection != null)
                {
                    return Error("matchCode", own == null ? "MATCH_FULL" : "ALREADY_CONNECTED");
                }
                slot.Player = player;
                pushes.Add(new KeyValuePair<Session, JObject>(session, MatchFound(slot)));
                return Success(null);
            }
            room.Waiting.RemoveAll(s => s.Player == player);
            room.Waiting.Add(session);
            if (room.Waiting.Count >= 2)
            {
                var match = new Match { Id = NewObjectId(), Room = room };
                match.Slots = room.Waiting.Take(2).Select((s, i) => new Slot { Match = match, PeerId = i + 1, Token = Guid.NewGuid().ToString("N"), Player = s.Player }).ToArray();
                room.Match = match;
                _matches[match.Id] = match;
                for (var i = 0; i < 2; i++)
                {
                    _slots[match.Slots[i].Token] = match.Slots[i];
                    pushes.Add(new KeyValuePair<Session, JObject>(room.Waiting[i], MatchFound(match.Slots[i])));
                }
                room.Waiting.Clear();
            }
            return Success(null);
        }

        /// <summary>
        /// The room and its match are gone: their code, id and tokens no longer answer; players still waiting in it
        /// (but the one removing it) are told no match was found.
        /// </summary>
        private void Remove(Room room, Session by)
        {
            room.Removed = true;
            if (room.Match != null)
            {
                room.Match.Removed = true;
            }
            foreach (var waiting in room.Waiting.Where(s => by == null || s.Player != by.Player))
            {
                var message = new JObject(new JProperty("@class", "MatchNotFoundMessage"), new JProperty("matchShortCode", room.MatchName));
                waiting.Send(message);
            }
            room.Waiting.Clear();
        }

        private JObject MatchDetails(Player player, string matchId)
        {
            Match match;
            if (!_matches.TryGetValue(matchId ?? "", out match) || match.Removed)
            {
                return Error("matchId", "NOT_FOUND");
            }
            var opponents = match.Slots.Where(s => s.Player != player).OrderBy(s => s.Connection == null).Select(s => new JObject(
                new JProperty("id", s.Player.Id),
                new JProperty("displayName", s.Player.DisplayName),
                new JProperty("peerId", s.PeerId),
                new JProperty("online", s.Connection != null)));
            return new JObject(new JProperty("matchId", match.Id), new JProperty("opponents", new JArray(opponents.ToArray())));
        }

        /// <summary>
        /// The message telling a player its slot: the match, where its realtime session is, its token and peer id,
        /// and the participants, the player first.
        /// </summary>
        private JObject MatchFound(Slot slot)
        {
            var participants = new[] { slot }.Concat(slot.Match.Slots.Where(s => s != slot)).Select(s => new JObject(
                new JProperty("id", s.Player.Id),
                new JProperty("displayName", s.Player.DisplayName),
                new JProperty("peerId", s.PeerId)));
            var message = new JObject();
            message["@class"] = "MatchFoundMessage";
            message["matchId"] = slot.Match.Id;
            message["matchShortCode"] = slot.Match.Room.MatchName;
            message["host"] = RealtimeHost;
            message["port"] = Port;
            message["accessToken"] = slot.Token;
            message["peerId"] = slot.PeerId;
            message["participants"] = new JArray(participants.ToArray());
            return message;
        }

        private JObject Register(Session session, string userName, string password, string displayName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return Error("USERNAME", "REQUIRED", true);
            }
            if (_accounts.ContainsKey(userName))
            {
                return Error("USERNAME", "TAKEN", true);
            }
            var player = NewPlayer(string.IsNullOrEmpty(displayName) ? userName : displayName);
            _accounts[userName] = new Account { Password = password, Player = player };
            session.Player = player;
            return Authenticated(player, true);
        }

        /// <summary>
        /// The session's player; a session that never authenticated is given a new device player.
        /// </summary>
        private Player PlayerOf(Session session)
        {
            return session.Player ?? (session.Player = NewPlayer(null));
        }

        private Player NewPlayer(string displayName)
        {
            _playerCount++;
            return new Player
            {
                Id = NewObjectId(),
                DisplayName = displayName ?? "Player " + _playerCount,
                AuthToken = Guid.NewGuid().ToString("N")
            };
        }

        private static JObject Authenticated(Player player, bool newPlayer)
        {
            return new JObject(
                new JProperty("authToken", player.AuthToken),
                new JProperty("displayName", player.DisplayName),
                new JProperty("userId", player.Id),
                new JProperty("newPlayer", newPlayer));
        }

        /// <summary>
        /// An error answer: {"error":{key:value}}; shown adds the "error" entry the game's sign-in screens show.
        /// </summary>
        private static JObject Error(string key, string value, bool shown = false)
        {
            var error = new JObject(new JProperty(key, value));
            if (shown)
            {
                error["error"] = key + " " + value;
            }
            return new JObject(new JProperty("error", error));
        }

        private static JObject Success(JObject scriptData)
        {
            return new JObject(new JProperty("scriptData", scriptData ?? new JObject()));
        }

        /// <summary>
        /// A new code of six digits, never given before.
        /// </summary>
        private string NewCode()
        {
            string code;
            do
            {
                code = _random.Next(100000, 1000000).ToString();
            }
            while (!_usedCodes.Add(code));
            return code;
        }

        private string NewObjectId()
        {
            // The id has the 24 hex digits of a MongoDB ObjectId, and its first eight are the
            // current Unix seconds. Its last sixteen, though, are only this server's running
            // count, where a real ObjectId holds a random value and a counter. For example, the
            // third id made at second 0x5f000000 is "5f000000" followed by "0000000000000003".
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString("x8") + (++_objectCount).ToString("x16");
        }

        private sealed class Player
        {
            internal string Id;
            internal string DisplayName;
            internal string AuthToken;
        }

        private sealed class Account
        {
            internal string Password;
            internal Player Player;
        }

        private sealed class Room
        {
            internal string Id;
            internal string Code;
            internal string MatchName;
            internal bool Public;
            internal string Grading;
            internal long CreationTime;
            internal Session Creator;
            internal readonly List<Session> Waiting = new List<Session>();
            internal Match Match;
            internal bool Removed;

            internal JObject Json()
            {
                var room = new JObject();
                room["_id"] = new JObject(new JProperty("$oid", Id));
                room["code"] = Code;
                room["creationTime"] = CreationTime;
                room["matchName"] = MatchName;
                room["numberOfPlayers"] = Waiting.Count;
                room["Players"] = string.Join(",", Waiting.Select(s => s.Player.Id));
                room["Player1"] = Waiting.Count > 0 ? Waiting[0].Player.DisplayName : null;
                room["Player2"] = Waiting.Count > 1 ? Waiting[1].Player.DisplayName : null;
                room["Public"] = Public;
                room["Grading"] = Grading;
                return room;
            }
        }

        private sealed class Match
        {
            internal string Id;
            internal Room Room;
            internal Slot[] Slots;
            internal bool Removed;
        }

        /// <summary>
        /// A participant's place in a match: its peer id, realtime token, player and realtime connection.
        /// </summary>
        private sealed class Slot
        {
            internal Match Match;
            internal int PeerId;
            internal string Token;
            internal Player Player;
            internal Session Connection;
        }

        private sealed class Challenge
        {
            internal string Id;
            internal string Code;
            internal string ShortCode;

            internal JObject Json()
            {
                return new JObject(
                    new JProperty("challengeInstanceId", Id),
                    new JProperty("code", Code),
                    new JProperty("challengeShortCode", ShortCode));
            }
        }
    }
}
