// Stand-in for the GameSparks server the game talks to, run on loopback: it accepts the GameSparks client stand-in's
// connections on one port. Each connection sends a JSON object per line, the first saying what it is:
//   {"connection":"api"}: a player session; the server answers {"connection":"api"}, then each request (its class
//     under "@class", a "requestId") gets one answer echoing the requestId, and pushed messages carry their "@class".
//   {"connection":"realtime","accessToken":...}: a peer of a match's realtime session; the server answers
//     {"ready":true,"peerId":n,"peers":[the other peers connected]} (or {"ready":false} for an unknown token), then
//     tells {"event":"connect"|"disconnect","peerId":n} and relays {"event":"send","opCode","targets":[...],"data":{}}
//     as {"event":"packet","opCode","sender","data"} to the targets (all other peers when none) connected now.
// The answers to requests are in Events.cs. All shared state is kept under one lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparksServer
{
    public partial class Server : IDisposable
    {
        private readonly object _lock = new object();
        private readonly int _requestedPort;
        private readonly List<Session> _sessions = new List<Session>();
        private TcpListener _listener;
        private bool _stopped;

        public Server(int port = 0)
        {
            _requestedPort = port;
        }

        /// <summary>
        /// The port it listens on, once started.
        /// </summary>
        public int Port { get; private set; }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _requestedPort);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Name = "GameSparksServer accept";
            accept.Start();
        }

        public void Stop()
        {
            List<Session> sessions;
            lock (_lock)
            {
                if (_stopped)
                {
                    return;
                }
                _stopped = true;
                sessions = _sessions.ToList();
            }
            if (_listener != null)
            {
                _listener.Stop();
            }
            foreach (var session in sessions)
            {
                session.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Closes the server's side of a peer's realtime connection, as a network loss would.
        /// </summary>
        public void DropRealtime(string matchId, int peerId)
        {
            lock (_lock)
            {
                Match match;
                if (!_matches.TryGetValue(matchId ?? "", out match))
                {
                    return;
                }
                var slot = match.Slots.FirstOrDefault(s => s.PeerId == peerId);
                if (slot == null || slot.Connection == null)
                {
                    return;
                }
                var session = slot.Connection;
                Closed(session);
                session.Close();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new Session(client);
                lock (_lock)
                {
                    if (_stopped)
                    {
                        session.Close();
                        return;
                    }
                    _sessions.Add(session);
                }
                var serve = new Thread(() => Serve(session));
                serve.IsBackground = true;
                serve.Name = "GameSparksServer connection";
                serve.Start();
            }
        }

        private void Serve(Session session)
        {
            try
            {
                var hello = session.Read();
                var kind = hello == null ? null : (string)hello["connection"];
                if (kind == "api")
                {
                    session.IsApi = true;
                    session.Send(new JObject(new JProperty("connection", "api")));
                    for (var request = session.Read(); request != null; request = session.Read())
                    {
                        Request(session, request);
                    }
                }
                else if (kind == "realtime" && Attach(session, (string)hello["accessToken"]))
                {
                    for (var packet = session.Read(); packet != null; packet = session.Read())
                    {
                        Relay(session, packet);
                    }
                }
            }
            finally
            {
                lock (_lock)
                {
                    Closed(session);
                    _sessions.Remove(session);
                }
                session.Close();
            }
        }

        /// <summary>
        /// A realtime connection presents its token: it becomes its slot's connection (one still open for that slot
        /// is closed), and the other peers hear of it.
        /// </summary>
        private bool Attach(Session session, string token)
        {
            lock (_lock)
            {
                Slot slot;
                if (token == null || !_slots.TryGetValue(token, out slot) || slot.Match.Removed)
                {
                    session.Send(new JObject(new JProperty("ready", false), new JProperty("error", "UNKNOWN_TOKEN")));
                    return false;
                }
                if (slot.Connection != null)
                {
                    var old = slot.Connection;
                    Closed(old);
                    old.Close();
                }
                slot.Connection = session;
                session.Slot = slot;
                var others = slot.Match.Slots.Where(s => s != slot && s.Connection != null).ToList();
                var ready = new JObject();
                ready["ready"] = true;
                ready["peerId"] = slot.PeerId;
                ready["peers"] = new JArray(others.Select(s => (object)s.PeerId).ToArray());
                session.Send(ready);
                foreach (var other in others)
                {
                    other.Connection.Send(PeerEvent("connect", slot.PeerId));
                }
                return true;
            }
        }

        private void Relay(Session session, JObject packet)
        {
            lock (_lock)
            {
                var from = session.Slot;
                if (from == null || from.Connection != session || (string)packet["event"] != "send")
                {
                    return;
                }
                var targets = (packet["targets"] as JArray ?? new JArray()).Select(t => (int)t).ToList();
                var relayed = new JObject();
                relayed["event"] = "packet";
                relayed["opCode"] = packet["opCode"];
                relayed["sender"] = from.PeerId;
                relayed["data"] = packet["data"] ?? new JObject();
                foreach (var to in from.Match.Slots)
                {
                    var wanted = targets.Count == 0 ? to != from : targets.Contains(to.PeerId);
                    if (wanted && to.Connection != null)
                    {
                        to.Connection.Send(relayed);
                    }
                }
            }
        }

        /// <summary>
        /// Under _lock, once per connection: a realtime peer leaves its slot and the others hear of it; a player
        /// session stops waiting in rooms, and a room it created that has no match yet is dropped.
        /// </summary>
        private void Closed(Session session)
        {
            if (session.Ended)
            {
                return;
            }
            session.Ended = true;
            var slot = session.Slot;
            if (slot != null && slot.Connection == session)
            {
                slot.Connection = null;
                foreach (var other in slot.Match.Slots.Where(s => s.Connection != null))
                {
                    other.Connection.Send(PeerEvent("disconnect", slot.PeerId));
                }
            }
            if (session.IsApi)
            {
                foreach (var room in _rooms.Values.Where(r => !r.Removed && r.Match == null).ToList())
                {
                    room.Waiting.Remove(session);
                    if (room.Creator == session)
                    {
                        Remove(room, null);
                    }
                }
            }
        }

        private static JObject PeerEvent(string name, int peerId)
        {
            return new JObject(new JProperty("event", name), new JProperty("peerId", peerId));
        }

        /// <summary>
        /// One connection: a player session (API) or a realtime peer.
        /// </summary>
        private sealed class Session
        {
            private readonly TcpClient _client;
            private readonly StreamReader _reader;
            private readonly StreamWriter _writer;

            internal Session(TcpClient client)
            {
                _client = client;
                _client.NoDelay = true;
                _client.SendTimeout = 5000;
                var stream = client.GetStream();
                _reader = new StreamReader(stream, new UTF8Encoding(false));
                _writer = new StreamWriter(stream, new UTF8Encoding(false));
            }

            internal bool IsApi;
            internal bool Ended;
            internal Player Player;
            internal Slot Slot;

            internal JObject Read()
            {
                try
                {
                    var line = _reader.ReadLine();
                    return line == null ? null : JObject.Parse(line);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            internal void Send(JObject message)
            {
                lock (_writer)
                {
                    try
                    {
                        _writer.Write(message.ToString(Formatting.None) + "\n");
                        _writer.Flush();
                    }
                    catch (Exception)
                    {
                        _client.Close();
                    }
                }
            }

            internal void Close()
            {
                _client.Close();
            }
        }
    }
}
