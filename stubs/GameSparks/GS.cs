// Stand-in for the GameSparks client SDK's GS: the connection to the server (the loopback stand-in server, at the
// address the GAMESPARKS_SERVER setting names), its state, and the one point every request is sent through.
// GS connects by itself on a background thread as soon as the game subscribes to GameSparksAvailable or sends a
// request, retrying about once a second while no server answers, and again after a drop (each connection is a new
// player session on the server). Answers and pushed messages are queued and run on the main thread, during a frame,
// by a hidden "[GameSparks]" runner. When the run ends (the runner quits or is destroyed) GS closes its connection and forgets the run's queued work and listeners; a later use in a new
// run connects afresh.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        private const int DefaultTimeoutMillis = 10000;

        private static readonly object Lock = new object();
        private static Run _run;
        private static Action<bool> _gameSparksAvailable;
        private static int _lastRequestId;

        /// <summary>
        /// Raised, on the main thread, when the connection to the server comes (true) or goes (false).
        /// </summary>
        public static event Action<bool> GameSparksAvailable
        {
            add
            {
                lock (Lock)
                {
                    Current();
                    _gameSparksAvailable += value;
                }
            }
            remove
            {
                lock (Lock)
                {
                    _gameSparksAvailable -= value;
                }
            }
        }

        public static bool Available
        {
            get
            {
                lock (Lock)
                {
                    return _run != null && !_run.Ended && _run.Connection != null;
                }
            }
        }

        /// <summary>
        /// Sends a request (a JSON object, its class name under "@class") and calls answer, on the main thread, with
        /// the response's JSON (an "error" object in it when the request failed). A request sent while not connected
        /// waits for the connection; one unanswered after timeoutMillis (0: ten seconds) is answered with a timeout
        /// error, one whose connection drops before its answer with a disconnected error.
        /// </summary>
        internal static void Send(string requestJson, int timeoutMillis, Action<string> answer)
        {
            lock (Lock)
            {
                var run = Current();
                if (run == null)
                {
                    return;
                }
                var request = JObject.Parse(requestJson);
                var id = (++_lastRequestId).ToString();
                request["requestId"] = id;
                var pending = new Pending
                {
                    Id = id,
                    Request = request,
                    Answer = answer,
                    Deadline = DateTime.UtcNow.AddMilliseconds(timeoutMillis > 0 ? timeoutMillis : DefaultTimeoutMillis)
                };
                run.Pending.Add(pending);
                if (run.Connection != null)
                {
                    pending.Sent = true;
                    run.Connection.Send(request);
                }
            }
        }

        /// <summary>
        /// The current run (started if there is none), under Lock; null when the calling thread belongs to a run
        /// that has ended, or the player is quitting. The runner is made only from the main thread.
        /// </summary>
        private static Run Current()
        {
            var onMainThread = Transport.OnMainThread();
            if (_run == null || _run.Ended)
            {
                if ((_run != null && !onMainThread) || Application.Quitting)
                {
                    return null;
                }
                _run = new Run();
                var run = _run;
                Transport.StartThread("GameSparks connection", () => Connect(run));
            }
            if (ReferenceEquals(_run.Runner, null) && onMainThread && !Application.Quitting)
            {
                _run.Runner = new GameObject("[GameSparks]").AddComponent<GSRunner>();
            }
            return _run;
        }

        private static void End(Run run)
        {
            run.Ended = true;
            if (run.Connection != null)
            {
                run.Connection.Close();
                run.Connection = null;
            }
            run.Pending.Clear();
            run.Work.Clear();
            _gameSparksAvailable = null;
            MatchFoundMessage.Forget();
            MatchNotFoundMessage.Forget();
        }

        internal static void RunnerEnded(GSRunner runner)
        {
            lock (Lock)
            {
                if (_run != null && !_run.Ended && ReferenceEquals(_run.Runner, runner))
                {
                    End(_run);
                }
            }
        }

        /// <summary>
        /// The runner's frame: answers requests that timed out, then runs the queued work.
        /// </summary>
        internal static void Update(GSRunner runner)
        {
            var work = new List<Action>();
            lock (Lock)
            {
                var run = _run;
                if (run == null || run.Ended || !ReferenceEquals(run.Runner, runner))
                {
                    return;
                }
                var now = DateTime.UtcNow;
                foreach (var pending in run.Pending.Where(p => p.Deadline <= now).ToList())
                {
                    run.Pending.Remove(pending);
                    work.Add(Failed(pending, "timeout"));
                }
                work.AddRange(run.Work);
                run.Work.Clear();
            }
            foreach (var action in work)
            {
                Transport.Run(action);
            }
        }

        private static Action Failed(Pending pending, string why)
        {
            var answer = new JObject();
            var requestClass = (string)pending.Request["@class"] ?? "";
            answer["@class"] = requestClass == "DeviceAuthenticationRequest" ? "AuthenticationResponse" : requestClass.Replace("Request", "Response");
            answer["requestId"] = pending.Id;
            answer["error"] = new JObject(new JProperty("error", why));
            var json = answer.ToString(Formatting.None);
            return () => pending.Answer(json);
        }

        /// <summary>
        /// The run's connection thread: connects, sends the requests waiting, reads answers and messages, and after a
        /// drop connects again, until the run ends.
        /// </summary>
        private static void Connect(Run run)
        {
            while (!run.Ended)
            {
                string host;
                int port;
                Transport.ServerAddress(out host, out port);
                var connection = Transport.Open(host, port, new JObject(new JProperty("connection", "api")));
                var welcome = connection == null ? null : connection.Read();
                if (welcome == null || (string)welcome["connection"] != "api")
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                    Transport.Wait(Transport.RetryMillis, () => run.Ended);
                    continue;
                }
                lock (Lock)
                {
                    if (run.Ended)
                    {
                        connection.Close();
                        return;
                    }
                    run.Connection = connection;
                    foreach (var pending in run.Pending.Where(p => !p.Sent))
                    {
                        pending.Sent = true;
                        connection.Send(pending.Request);
                    }
                    run.Work.Add(() => RaiseAvailable(true));
                }
                for (var message = connection.Read(); message != null; message = connection.Read())
                {
                    Received(run, message);
                }
                lock (Lock)
                {
                    if (run.Ended)
                    {
                        return;
                    }
                    run.Connection = null;
                    foreach (var lost in run.Pending.Where(p => p.Sent).ToList())
                    {
                        run.Pending.Remove(lost);
                        run.Work.Add(Failed(lost, "disconnected"));
                    }
                    run.Work.Add(() => RaiseAvailable(false));
                }
                Transport.Wait(Transport.RetryMillis, () => run.Ended);
            }
        }

        private static void Received(Run run, JObject message)
        {
            var json = message.ToString(Formatting.None);
            lock (Lock)
            {
                if (run.Ended)
                {
                    return;
                }
                var id = (string)message["requestId"];
                if (id != null)
                {
                    var pending = run.Pending.FirstOrDefault(p => p.Id == id);
                    if (pending != null)
                    {
                        run.Pending.Remove(pending);
                        run.Work.Add(() => pending.Answer(json));
                    }
                    return;
                }
                switch ((string)message["@class"])
                {
                    case "MatchFoundMessage":
                        run.Work.Add(() =>
                        {
                            var listener = MatchFoundMessage.Listener;
                            if (listener != null)
                                listener(new MatchFoundMessage(json));
                        });
                        break;
                    case "MatchNotFoundMessage":
                        run.Work.Add(() =>
                        {
                            var listener = MatchNotFoundMessage.Listener;
                            if (listener != null)
                                listener(new MatchNotFoundMessage(json));
                        });
                        break;
                }
            }
        }

        private static void RaiseAvailable(bool available)
        {
            Action<bool> handler;
            lock (Lock)
            {
                handler = _gameSparksAvailable;
            }
            if (handler != null)
                handler(available);
        }

        /// <summary>
        /// One run of the player: its runner, connection, requests waiting for an answer and work for the main thread.
        /// </summary>
        private sealed class Run
        {
            internal GSRunner Runner;
            internal Connection Connection;
            internal volatile bool Ended;
            internal readonly List<Pending> Pending = new List<Pending>();
            internal readonly List<Action> Work = new List<Action>();
        }

        private sealed class Pending
        {
            internal string Id;
            internal JObject Request;
            internal Action<string> Answer;
            internal DateTime Deadline;
            internal bool Sent;
        }
    }

    /// <summary>
    /// The hidden object's script: runs GS's main-thread work in its Update; quitting or being destroyed ends the run.
    /// </summary>
    internal sealed class GSRunner : MonoBehaviour
    {
        private void Update()
        {
            GS.Update(this);
        }

        private void OnApplicationQuit()
        {
            GS.RunnerEnded(this);
        }

        private void OnDestroy()
        {
            GS.RunnerEnded(this);
        }
    }
}
