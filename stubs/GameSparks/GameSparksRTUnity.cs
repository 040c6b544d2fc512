// Stand-in for the GameSparks client SDK's GameSparksRTUnity, the behaviour that runs a realtime session; in the global
// namespace, as ServiceRegistrationBehaviour names it without a using. Connect opens a TCP connection, on a background
// thread, to the host and port of the session Configure was given, first sending its access token; the server accepts
// it (onReady(true), then onPlayerConnect for each other peer there), tells of peers that come and go, and relays
// SendData's packets. A connection that drops without Disconnect calls onReady(false) and is opened again about once a
// second with the same token. Every callback runs on the main thread, from this behaviour's Update. Disconnect, quitting
// and being destroyed (a player-loop reset included) close it for good.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class GameSparksRTUnity : MonoBehaviour
{
    private readonly object _lock = new object();
    private readonly List<Action> _work = new List<Action>();
    private FindMatchResponse _session;
    private Action<int> _onPlayerConnect;
    private Action<int> _onPlayerDisconnect;
    private Action<bool> _onReady;
    private Action<RTPacket> _onPacket;
    private Link _link;

    public void Configure(FindMatchResponse session, Action<int> onPlayerConnect, Action<int> onPlayerDisconnect, Action<bool> onReady, Action<RTPacket> onPacket)
    {
        _session = session;
        _onPlayerConnect = onPlayerConnect;
        _onPlayerDisconnect = onPlayerDisconnect;
        _onReady = onReady;
        _onPacket = onPacket;
    }

    /// <summary>
    /// Opens the configured session's connection (closing any open one) and keeps it open until Disconnect.
    /// </summary>
    public void Connect()
    {
        var json = _session == null ? new JObject() : _session.Json;
        string host;
        int port;
        Transport.ServerAddress(out host, out port);
        var link = new Link
        {
            Host = (string)json["host"] ?? host,
            Port = (int?)json["port"] ?? port,
            Token = (string)json["accessToken"]
        };
        lock (_lock)
        {
            Close();
            _link = link;
        }
        Transport.StartThread("GameSparks realtime", () => Keep(link));
    }

    public void Disconnect()
    {
        lock (_lock)
        {
            Close();
        }
    }

    /// <summary>
    /// Sends data under opCode to the players named, or to all others when none is; dropped while not connected.
    /// </summary>
    public void SendData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data, params int[] targetPlayers)
    {
        Connection connection;
        lock (_lock)
        {
            connection = _link == null ? null : _link.Connection;
        }
        if (connection == null)
        {
            return;
        }
        var values = new JObject();
        foreach (var value in data.Strings)
        {
            values[value.Key.ToString()] = value.Value;
        }
        var packet = new JObject();
        packet["event"] = "send";
        packet["opCode"] = opCode;
        packet["targets"] = new JArray((targetPlayers ?? new int[0]).Cast<object>().ToArray());
        packet["data"] = values;
        connection.Send(packet);
    }

    private void Update()
    {
        List<Action> work;
        lock (_lock)
        {
            work = _work.ToList();
            _work.Clear();
        }
        foreach (var action in work)
        {
            Transport.Run(action);
        }
    }

    private void OnApplicationQuit()
    {
        Disconnect();
    }

    private void OnDestroy()
    {
        Disconnect();
    }

    /// <summary>
    /// Under _lock: the open link is closed for good and its queued callbacks dropped.
    /// </summary>
    private void Close()
    {
        if (_link != null)
        {
            _link.Stopped = true;
            if (_link.Connection != null)
            {
                _link.Connection.Close();
            }
            _link = null;
        }
        _work.Clear();
    }

    /// <summary>
    /// The link's thread: connects, reads what the server tells, and connects again after a drop, until stopped.
    /// </summary>
    private void Keep(Link link)
    {
        while (!link.Stopped)
        {
            var hello = new JObject();
            hello["connection"] = "realtime";
            hello["accessToken"] = link.Token;
            var connection = Transport.Open(link.Host, link.Port, hello);
            var welcome = connection == null ? null : connection.Read();
            if (welcome != null && (bool?)welcome["ready"] == true)
            {
                lock (_lock)
                {
                    if (link.Stopped)
                    {
                        connection.Close();
                        return;
                    }
                    link.Connection = connection;
                    Post(link, () => { if (_onReady != null) _onReady(true); });
                    foreach (var peer in (welcome["peers"] as JArray ?? new JArray()).Select(p => (int)p))
                    {
                        Post(link, () => { if (_onPlayerConnect != null) _onPlayerConnect(peer); });
                    }
                }
                for (var message = connection.Read(); message != null; message = connection.Read())
                {
                    Received(link, message);
                }
                lock (_lock)
                {
                    link.Connection = null;
                    Post(link, () => { if (_onReady != null) _onReady(false); });
                }
            }
            else if (connection != null)
            {
                connection.Close();
            }
            Transport.Wait(Transport.RetryMillis, () => link.Stopped);
        }
    }

    private void Received(Link link, JObject message)
    {
        var peer = (int?)message["peerId"] ?? 0;
        lock (_lock)
        {
            switch ((string)message["event"])
            {
                case "connect":
                    Post(link, () => { if (_onPlayerConnect != null) _onPlayerConnect(peer); });
                    break;
                case "disconnect":
                    Post(link, () => { if (_onPlayerDisconnect != null) _onPlayerDisconnect(peer); });
                    break;
                case "packet":
                    var data = RTData.Get();
                    foreach (var value in (message["data"] as JObject ?? new JObject()).Properties())
                    {
                        uint index;
                        if (uint.TryParse(value.Name, out index))
                            data.SetString(index, (string)value.Value);
                    }
                    Post(link, () => { if (_onPacket != null) _onPacket(new RTPacket(data)); });
                    break;
            }
        }
    }

    /// <summary>
    /// Under _lock: queues a callback for the main thread, while the link is still the open one.
    /// </summary>
    private void Post(Link link, Action callback)
    {
        if (link.Stopped || link != _link)
        {
            return;
        }
        _work.Add(() =>
        {
            if (_link == link)
                callback();
        });
    }

    /// <summary>
    /// One Connect's connection, kept open across drops until stopped.
    /// </summary>
    private sealed class Link
    {
        internal string Host;
        internal int Port;
        internal string Token;
        internal volatile bool Stopped;
        internal Connection Connection;
    }
}
