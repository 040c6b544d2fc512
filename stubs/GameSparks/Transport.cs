// Stand-in for the GameSparks client SDK's network plumbing: where the server is (the GAMESPARKS_SERVER setting,
// "host:port", read at each connect), opening a line-based TCP connection to it, the SDK's own background threads,
// and whether a call comes from the thread that drives the player loop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    internal static class Transport
    {
        internal const string AddressSetting = "GAMESPARKS_SERVER";
        private const string DefaultHost = "localhost";
        private const int DefaultPort = 7350;
        private const int ConnectTimeoutMillis = 3000;
        internal const int RetryMillis = 1000;

        [ThreadStatic]
        private static bool _ownThread;

        internal static void ServerAddress(out string host, out int port)
        {
            host = DefaultHost;
            port = DefaultPort;
            var setting = Environment.GetEnvironmentVariable(AddressSetting);
            if (string.IsNullOrEmpty(setting))
            {
                return;
            }
            var colon = setting.LastIndexOf(':');
            int parsed;
            if (colon > 0 && int.TryParse(setting.Substring(colon + 1), out parsed))
            {
                host = setting.Substring(0, colon).Trim('[', ']');
                port = parsed;
            }
            else
            {
                host = setting;
            }
        }

        /// <summary>
        /// Opens a connection and sends its first line; null when no server answers.
        /// </summary>
        internal static Connection Open(string host, int port, JObject hello)
        {
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(host, port).Wait(ConnectTimeoutMillis))
                {
                    client.Close();
                    return null;
                }
                var connection = new Connection(client);
                return connection.Send(hello) ? connection : null;
            }
            catch (Exception)
            {
                client.Close();
                return null;
            }
        }

        /// <summary>
        /// Starts one of the SDK's own background threads.
        /// </summary>
        internal static void StartThread(string name, Action body)
        {
            var thread = new Thread(() =>
            {
                _ownThread = true;
                body();
            });
            thread.IsBackground = true;
            thread.Name = name;
            thread.Start();
        }

        /// <summary>
        /// Sleeps a while, waking early when stop says so; true when stopped.
        /// </summary>
        internal static bool Wait(int millis, Func<bool> stop)
        {
            for (var waited = 0; waited < millis && !stop(); waited += 50)
            {
                Thread.Sleep(50);
            }
            return stop();
        }

        /// <summary>
        /// True for the thread that drives the player loop: a call made inside a frame or a scene load, or from a
        /// thread that is no pool thread, or from a task or async method (as a test framework runs a test). False for
        /// the SDK's own threads and for plain pool work items and timer callbacks, the way the game runs its
        /// background work.
        /// </summary>
        internal static bool OnMainThread()
        {
            if (_ownThread)
            {
                return false;
            }
            if (!Thread.CurrentThread.IsThreadPoolThread)
            {
                return true;
            }
            foreach (var frame in new StackTrace().GetFrames())
            {
                var method = frame.GetMethod();
                var type = method == null ? null : method.DeclaringType;
                if (type != null && (type == typeof(PlayerLoop) || type.Namespace == "System.Threading.Tasks" || type.Namespace == "System.Runtime.CompilerServices"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shown on the main thread as Unity logs an exception a script threw, and kept as the player loop keeps them.
        /// </summary>
        internal static void Run(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                PlayerLoop.Exceptions.Add(e);
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// One TCP connection carrying a JSON object per line.
    /// </summary>
    internal sealed class Connection
    {
        private readonly TcpClient _client;
        private readonly StreamReader _reader;
        private readonly StreamWriter _writer;
        private bool _closed;

        internal Connection(TcpClient client)
        {
            _client = client;
            _client.NoDelay = true;
            var stream = client.GetStream();
            _reader = new StreamReader(stream, new UTF8Encoding(false));
            _writer = new StreamWriter(stream, new UTF8Encoding(false));
        }

        /// <summary>
        /// The next object, or null once the connection is closed.
        /// </summary>
        internal JObject Read()
        {
            try
            {
                var line = _reader.ReadLine();
                return line == null ? null : JObject.Parse(line);
            }
            catch (Exception)
            {
                Close();
                return null;
            }
        }

        internal bool Send(JObject message)
        {
            lock (_writer)
            {
                if (_closed)
                {
                    return false;
                }
                try
                {
                    _writer.Write(message.ToString(Formatting.None) + "\n");
                    _writer.Flush();
                    return true;
                }
                catch (Exception)
                {
                    Close();
                    return false;
                }
            }
        }

        internal void Close()
        {
            _closed = true;
            _client.Close();
        }
    }
}
