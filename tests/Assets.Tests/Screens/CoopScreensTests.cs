using System;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.Tests.Game;
using GameSparksServer;
using Host;
using UnityEngine;
using Xunit;

namespace Assets.Tests.Screens
{
    /// <summary>
    /// The coop screens from the terminal, against the server stand-in; a second copy of the game joins or hosts.
    /// </summary>
    public class CoopScreensTests : IDisposable
    {
        private readonly Server _server = new Server();

        public CoopScreensTests()
        {
            _server.Start();
            // Points this process's game at the server's port; each Peer gets the address through
            // its own environment instead.
            Environment.SetEnvironmentVariable("GAMESPARKS_SERVER", "localhost:" + _server.Port);
            Play.NewPlayer();
            Play.Start();
            Terminal.Do("click Online");
            Terminal.Do("click Coop");
        }

        public void Dispose()
        {
            // Teardown runs in reverse order of setup: the game quits, the variable is cleared,
            // and only then does the server stop.
            PlayerLoop.ApplicationQuit();
            Environment.SetEnvironmentVariable("GAMESPARKS_SERVER", null);
            _server.Dispose();
        }

        /// <summary>
        /// Plays the command, then lets real time pass (the server answers meanwhile) until the page shows what is awaited.
        /// </summary>
        private static string Until(string command, Func<string, bool> shown)
        {
            var page = Terminal.Do(command);
            var end = DateTime.UtcNow.AddSeconds(60);
            while (!shown(page))
            {
                if (DateTime.UtcNow > end)
                {
                    // The page last seen becomes the exception message, so a failing test shows
                    // where the screen stopped.
                    throw new TimeoutException(page);
                }
                Thread.Sleep(20);
                // Each pass sleeps 20 ms of real time and lets the game run 0.05 s before reading
                // the page again.
                page = Terminal.Do("wait 0.05");
            }
            return page;
        }

        [Fact]
        public void CreatingShowsTheCodeAndWaitsForTheOtherPlayer()
        {
            Terminal.Do("click PrivateRoom");
            Terminal.Do("click CreateCoop");
            // The room code is any six digits alone on a line of the page.
            var page = Until("click Easy", p => Regex.IsMatch(p, "\n[0-9]{6}\n"));
            Assert.Contains("Waiting for the other player", page);

            using (var peer = new Peer(_server.Port))
            {
                // The peer joins with that code; the rest of its "started" line is the board it
                // received.
                var board = peer.Ask("join " + Regex.Match(page, "\n([0-9]{6})\n").Groups[1].Value, "started");
                Until("page", p => p.StartsWith("== GamePage ==", StringComparison.Ordinal));
                // Both players must show the same board.
                Assert.Equal(board, CoopTests.Board());
            }
        }

        [Fact]
        public void TheJoinPadTakesDigitsAndShowsTheErrorOfAWrongCode()
        {
            Terminal.Do("click PrivateRoom");
            Terminal.Do("click JoinCoop");
            foreach (var digit in "1234567")
            {
                Terminal.Do("click " + digit);
            }
            // After seven digit clicks and one delete, the pad shows 123456.
            Assert.Contains("\n123456\n", Terminal.Do("click DeleteDigit"));

            // No room has that code, so the error should appear, and the "Joining..." text should
            // be gone by then.
            var page = Until("click Join", p => p.Contains("Could not join the room"));
            Assert.DoesNotContain("Joining...", page);
        }

        [Fact]
        public void TheLobbyListsPublicRoomsAndJoinsOne()
        {
            using (var peer = new Peer(_server.Port))
            {
                peer.Send("create Hard public");
                // Waiting for the code confirms that the room exists before the lobby is opened.
                peer.Expect("code");
                Terminal.Do("click PublicRoom");
                Until("click JoinCoop", p => p.Contains("[Hard]"));

                // The "Hard" entry in the lobby is the peer's room; clicking it should open the
                // game page.
                Until("click Hard", p => p.StartsWith("== GamePage ==", StringComparison.Ordinal));
                Assert.Equal(CoopTests.Board(), peer.Expect("started"));
            }
        }
    }
}
