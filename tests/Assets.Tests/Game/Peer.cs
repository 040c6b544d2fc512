using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Assets.Tests.Game
{
    /// <summary>
    /// The other copy of the game in a coop test: tests/CoopPeer in a process of its own, with a data folder of its
    /// own, pointed at the test's server. While a test waits for its answers, this copy's player loop runs in real time.
    /// </summary>
    internal sealed class Peer : IDisposable
    {
        private readonly Process _process;
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();

        public Peer(int serverPort, string dataFolder = null)
        {
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "sudoku-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CoopPeer.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.Environment["GAMESPARKS_SERVER"] = "localhost:" + serverPort;
            start.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataFolder;
            _process = Process.Start(start);
            _process.OutputDataReceived += (s, e) =>
            {
                if (e.Data != null) _lines.Add(e.Data);
            };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public string DataFolder { get; private set; }

        public void Send(string command)
        {
            _process.StandardInput.WriteLine(command);
            _process.StandardInput.Flush();
        }

        /// <summary>
        /// The rest of the first line the peer says that starts with the word given; other lines are passed over.
        /// </summary>
        public string Expect(string word, int seconds = 60)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                string line;
                if (_lines.TryTake(out line, 10))
                {
                    if (line == word || line.StartsWith(word + " ", StringComparison.Ordinal))
                    {
                        return line.Substring(word.Length).Trim();
                    }
                }
                else
                {
                    PlayerLoop.Frame();
                }
            }
            throw new TimeoutException("The peer did not say " + word);
        }

        public string Ask(string command, string word)
        {
            Send(command);
            return Expect(word);
        }

        /// <summary>
        /// Runs this copy's player loop in real time until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException();
                }
                PlayerLoop.Frame();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Quits the peer's game as the player does (its data is saved) and ends its process.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Send("exit");
                _process.WaitForExit(10000);
            }
            catch (IOException)
            {
            }
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.Dispose();
        }
    }
}
