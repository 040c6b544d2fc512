/*
 * Drives coop play between this game, run in-process through Play, and a Peer that talks to a
 * local Server over its port. The peer exchanges text commands such as join, set, board and stats
 * and waits for named replies. The constructor starts the server and points GAMESPARKS_SERVER at
 * it before Play.Start, and Dispose quits the application before clearing the variable and
 * disposing the server. Create runs MultiplayerViewModel through the callback chain the screens
 * use, Match joins the resulting code from the peer and checks that both boards agree, and remote
 * state changes are stored in _state for tests to poll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Player;
using Assets.BrareNia.Multiplayer.Requests;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNia.Threading;
using Assets.BrareNiaSparks.Authentication;
using Assets.BrareNiaSparks.Challenge;
using Assets.BrareNiaSparks.Responses.Challenge;
using Assets.BrareNiaSparks.Responses.Match;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Multiplayer;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using GameSparksServer;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Assets.Tests.Game
{
    /// <summary>
    /// Coop between this copy of the game and a second one in its own process, through the server stand-in. This copy
    /// creates the matches, as the coop screens do.
    /// </summary>
    public class CoopTests : IDisposable
    {
        /// <summary>
        /// Started in the constructor and disposed last, after the game has quit.
        /// </summary>
        private readonly Server _server = new Server();
        /// <summary>
        /// Null until a remote game started by Create subscribes; after that it holds the latest
        /// state that game reported.
        /// </summary>
        private RemoteGameState? _state;

        public CoopTests()
        {
            _server.Start();
            // Set before Play.Start so the game's services pick up the local server's port.
            Environment.SetEnvironmentVariable("GAMESPARKS_SERVER", "localhost:" + _server.Port);
            Play.NewPlayer();
            Play.Start();
        }

        public void Dispose()
        {
            PlayerLoop.ApplicationQuit();
            Environment.SetEnvironmentVariable("GAMESPARKS_SERVER", null);
            _server.Dispose();
        }

        /// <summary>
        /// Requests a match code and, inside that callback, waits for a player. When the other copy
        /// joins, it either sends switched as an offline game or generates a new puzzle and starts
        /// it as a public or private remote game. The method blocks until the first callback has
        /// stored the code.
        /// </summary>
        private string Create(Grading grading, bool isPublic, SudokuGame switched = null)
        {
            var coop = Play.Get<MultiplayerViewModel>();
            coop.IsPublic = isPublic;
            coop.LevelSelected = grading;
            string code = null;
            coop.RequestMatchCode(() =>
            {
                code = coop.MatchCode;
                coop.WaitForPlayer(() =>
                {
                    if (switched != null)
                    {
                        // ContinueOffline is true only while the game is sent, so the joining copy
                        // answers offline and the local game is left with the flag cleared.
                        switched.ContinueOffline = true;
                        coop.SendGame(switched);
                        switched.ContinueOffline = false;
                        return;
                    }
                    var game = coop.GenerateAndSendSudoku();
                    // The remote game starts with hints set to zero.
                    game.Hints = 0;
                    Play.Get<GameViewModel>().InitRemoteGame(game, true, isPublic);
                    Play.Get<GameViewModel>().RemoteGame.RemoteGameStateChanged += state => _state = state;
                    Log.Instance.RemoteGameStart(SudokuRemoteGameType.CreatedCoop, grading);
                }, () => { });
            }, () => { }, grading);
            // The code is assigned inside the callback, so this blocks until the server has
            // answered the request.
            Peer.WaitFor(() => code != null);
            return code;
        }

        private Peer Match(Grading grading, bool isPublic = false)
        {
            var code = Create(grading, isPublic);
            var peer = new Peer(_server.Port);
            // The peer's reply to the join carries its board, which must equal this side's board
            // as Board renders it.
            var board = peer.Ask("join " + code, "started");
            Assert.Equal(Board(), board);
            return peer;
        }

        internal static string Board()
        {
            // One character per cell in the row-major order of the two-dimensional board, with
            // empty cells showing as 0 (Shows asserts a 0 after an undo); Shows relies on this
            // layout.
            return string.Concat(Play.Get<GameViewModel>().CurrentGame.Board.Cast<SudokuCell>().Select(c => c.Value));
        }

        private static void Shows(Peer peer, SudokuCell cell, int digit)
        {
            // The peer's board string is indexed by row*9+column, so row 2, column 4 reads
            // character 22, and subtracting '0' turns that character into its digit. The check
            // polls because moves arrive asynchronously.
            Peer.WaitFor(() => peer.Ask("board", "board")[cell.Row * 9 + cell.Column] - '0' == digit);
        }

        [Fact]
        public void APrivateMatchCodeLetsTheOtherCopyJoinTheSamePuzzleAndQuittingTellsIt()
        {
            using (var peer = Match(Grading.Easy))
            {
                var game = Play.Get<GameViewModel>();
                Assert.NotNull(game.RemoteGame);
                Assert.True(game.GameOngoing);

                // Ending the game locally has to reach the peer as the OtherPlayerQuit state.
                game.EndGame();

                peer.Expect("state OtherPlayerQuit");
            }
        }

        [Fact]
        public void TheOtherPlayerQuittingStaysShownAsQuitWhenItLeavesTheSession()
        {
            using (var peer = Match(Grading.Easy))
            {
                var dropped = false;
                // The test waits for the session's disconnect event and then checks that the state
                // set by the earlier quit is not replaced by the disconnect.
                Play.Get<IP2PService>().PlayerDisconnectedHandler += message => dropped = true;
                peer.Ask("quit", "ok");

                Peer.WaitFor(() => dropped);
                Assert.Equal(RemoteGameState.OtherPlayerQuit, _state);
            }
        }

        [Fact]
        public void MovesAreKeptInStepUndoIncludedAndAMoveMissedWhileDisconnectedComesAfterReconnection()
        {
            using (var peer = Match(Grading.Easy))
            {
                var game = Play.Get<GameViewModel>();
                var cells = Play.Empty(game);
                // A local move, a move made by the peer and a local undo each have to show on the
                // other side.
                Play.Set(game, cells[0], Play.Answer(game, cells[0]));
                Shows(peer, cells[0], Play.Answer(game, cells[0]));

                peer.Ask($"set {cells[1].Row} {cells[1].Column} {Play.Answer(game, cells[1])}", "ok");
                Peer.WaitFor(() => cells[1].Value == Play.Answer(game, cells[1]));

                game.ApplyPrevState();
                Shows(peer, cells[0], 0);

                // Cuts the realtime connection of the current match. The move made while _state is
                // Disconnected must reach the peer once the state is Connected again.
                _server.DropRealtime(Play.Get<PlayerController>().PlayerData.LastMatchId, 2);
                Peer.WaitFor(() => _state == RemoteGameState.Disconnected);
                Play.Set(game, cells[2], Play.Answer(game, cells[2]));
                Peer.WaitFor(() => _state == RemoteGameState.Connected);
                Shows(peer, cells[2], Play.Answer(game, cells[2]));
            }
        }

        [Fact]
        public void APublicMatchIsJoinedFromTheLobbyAndFinishingItEndsTheGameOnBothSides()
        {
            var code = Create(Grading.VeryEasy, true);
            using (var peer = new Peer(_server.Port))
            {
                // The lobby reply lists public match codes separated by spaces; this polls until
                // the new code appears.
                Peer.WaitFor(() => peer.Ask("lobby", "rooms").Split(' ').Contains(code));
                peer.Ask("join " + code, "started");
                var game = Play.Get<GameViewModel>();
                // The remote game starts in the join callback, so it may not exist yet when the
                // peer's join reply arrives.
                Peer.WaitFor(() => game.RemoteGame != null);

                Play.Solve(game);

                Assert.False(game.GameOngoing);
                peer.Expect("ended");
                // The stats reply has two fields; here, after the finish, they read 1 and False,
                // unlike the "0 True" asserted while a game is still going in the next test.
                Assert.Equal("1 False", peer.Ask("stats", "stats"));
                Assert.Equal(1, Play.Get<MetricsController>().Metrics.RemoteGamesCompleted);
                Assert.Contains("CompleteACoopGameForXDifAchievementVeryEasy", Play.Get<PlayerController>().PlayerData.Achievements);
            }
        }

        [Fact]
        public void AFullBoardWithTheOtherPlayersWrongDigitEndsNeitherSideUntilTheDigitIsCorrected()
        {
            using (var peer = Match(Grading.VeryEasy))
            {
                var game = Play.Get<GameViewModel>();
                var cell = Play.Empty(game)[0];
                // The peer places a wrong digit, so once Solve fills every other empty cell the
                // board is full but not valid.
                peer.Ask($"set {cell.Row} {cell.Column} {Play.Wrong(game, cell)}", "ok");
                Peer.WaitFor(() => cell.Value == Play.Wrong(game, cell));

                // Taken before Solve, while the cell is still empty; seeing its answer on the peer
                // proves the solve reached it.
                var last = Play.Empty(game).Last();
                Play.Solve(game);
                Shows(peer, last, Play.Answer(game, last));
                Assert.True(game.GameOngoing);
                Assert.Equal("0 True", peer.Ask("stats", "stats"));

                // Correcting the digit from the peer ends the game on both sides: the peer replies
                // ended and the local game stops.
                peer.Ask($"set {cell.Row} {cell.Column} {Play.Answer(game, cell)}", "ended");
                Peer.WaitFor(() => !game.GameOngoing);
            }
        }

        [Fact]
        public void AGameSentToAnotherDeviceGoesOnOfflineAndALastMatchIsOfferedOnlyWhileActive()
        {
            var game = Play.Get<GameViewModel>();
            // Create sends this offline game, with its one move, when the peer joins.
            game.StartGame(Grading.Easy);
            Play.Set(game, Play.Empty(game)[0], Play.Answer(game, Play.Empty(game)[0]));
            var code = Create(Grading.Easy, false, game.CurrentGame);
            using (var peer = new Peer(_server.Port))
            {
                // The peer answers offline with the same board, so the game it received includes
                // the move.
                Assert.Equal(Board(), peer.Ask("join " + code, "offline"));
            }

            string folder;
            using (var peer = Match(Grading.Moderate))
            {
                // The peer's data folder is kept so that a later Peer can start from the same
                // saved state and ask to continue the Moderate match.
                folder = peer.DataFolder;
            }
            // While the Moderate match is still running locally, a peer restarted from that folder
            // is told the match is valid and gets the current board, including this move. After
            // EndGame, the same request is answered as not valid.
            Play.Set(game, Play.Empty(game)[0], Play.Answer(game, Play.Empty(game)[0]));
            using (var peer = new Peer(_server.Port, folder))
            {
                peer.Send("continue");
                Assert.Equal("True", peer.Expect("valid"));
                Assert.Equal(Board(), peer.Expect("started"));
            }
            game.EndGame();
            using (var peer = new Peer(_server.Port, folder))
            {
                peer.Send("continue");
                Assert.Equal("False", peer.Expect("valid"));
            }
        }

        [Fact]
        public void AfterASwitchOfDeviceTheNextRoomCreatedStartsAMatch()
        {
            var game = Play.Get<GameViewModel>();
            var coop = Play.Get<MultiplayerViewModel>();
            var pause = Play.Get<PageNavigationService>().GetPage<PausePage>();
            game.StartGame(Grading.Easy);
            // Switching device from the pause page creates a code for the running game; the wait
            // polls because the code arrives asynchronously.
            pause.SwitchDevice();
            Peer.WaitFor(() => !string.IsNullOrEmpty(coop.MatchCode));
            using (var peer = new Peer(_server.Port))
            {
                peer.Ask("join " + coop.MatchCode, "offline");
                PlayerLoop.Run(2); // the switch ends a second after it sent the game

                // The next room is created from the pause page's coop view, and it must start a
                // normal match with the same board on both sides.
                pause.CoopCreatorView.LaunchCoopGame(Grading.Moderate);
                Peer.WaitFor(() => !string.IsNullOrEmpty(coop.MatchCode));
                var board = peer.Ask("join " + coop.MatchCode, "started");
                Assert.NotNull(game.RemoteGame);
                Assert.Equal(board, Board());
            }
        }

        [Fact]
        public void AWrongCodeAnswersNotFoundWithoutStartingAGame()
        {
            using (var peer = new Peer(_server.Port))
            {
                // An unknown code is answered with error and leaves the stats at 0 with no game
                // running.
                peer.Ask("join 000000", "error");
                Assert.Equal("0 False", peer.Ask("stats", "stats"));
            }
        }

        [Fact]
        public void AJoinSendingHeartbeatsThatKeepsFailingEndsInAnErrorAfterItsRetries()
        {
            var failed = false;
            // Joins an unknown code directly through the controller, and only the error callback
            // is awaited.
            Play.Get<MultiplayerController>().Join("000000", () => { }, () => failed = true, new CancellationTokenSlim(), 30, 3, true);
            Peer.WaitFor(() => failed, 30);
        }

        [Fact]
        public void AWaitRestartedWhenTheOtherPlayerBacksOutStartsOnceAndStopsWithItsFirstToken()
        {
            // InstantMatch serves as both the match service and the P2P service, so the controller
            // joins at once and every package the test hands in reaches the wait.
            var match = new InstantMatch();
            var coop = new MultiplayerViewModel(new MultiplayerController(Play.Get<IAuthenticationService>(), match, match, Play.Get<PlayerController>()), Play.Get<SudokuController>());
            var started = 0;
            // A Cancel from the other player restarts the wait, and the Pong that follows starts
            // it exactly once.
            coop.WaitForPlayer(() => started++, () => { });
            match.Receive(MultiplayerPackage.PackageType.Cancel);
            match.Receive(MultiplayerPackage.PackageType.Pong);
            Assert.Equal(1, started);

            // Cancelling the token returned by this wait after the other player's Cancel restarted
            // it must still stop the restarted wait, so the Pong starts nothing more.
            var token = coop.WaitForPlayer(() => started++, () => { });
            match.Receive(MultiplayerPackage.PackageType.Cancel);
            token.Cancel();
            match.Receive(MultiplayerPackage.PackageType.Pong);
            Assert.Equal(1, started);
        }

        /// <summary>
        /// A match found as soon as it is joined, over a session ready at once; the other player's packages are the
        /// ones the test hands in.
        /// </summary>
        private sealed class InstantMatch : IMatchService, IP2PService
        {
            public event MessageReceiveEventHandler ReceiveMessageHandler;
            /// <summary>
            /// Add and remove do nothing, so these two events never fire here.
            /// </summary>
            public event PlayerDisconnectedEventHandler PlayerDisconnectedHandler { add { } remove { } }
            public event PlayerConnectedEventHandler PlayerConnectedHandler { add { } remove { } }

            public void Receive(MultiplayerPackage.PackageType type)
            {
                // Wraps the type in a serialized MultiplayerPackage, as the other side would send
                // it. A subscriber must exist first because the handler is invoked directly.
                ReceiveMessageHandler(JsonConvert.SerializeObject(new MultiplayerPackage { MessageType = type }));
            }

            public void JoinMatchByInvitationCode(MatchJoinRequest request, Action<P2PSession> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30)
            {
                // Every join succeeds at once with an empty session, whatever the code.
                sucessResponse(new P2PSession());
            }

            public bool Initialize(P2PSession session, Action onReady)
            {
                // The session is ready synchronously, before Initialize returns.
                onReady();
                return true;
            }

            public void Broadcast(string data) { }

            public void SendData(string data, int peerId) { }

            public bool Disconnect()
            {
                return true;
            }

            /// <summary>
            /// Creating codes, checking progress, removing matches, listing matches and heartbeats
            /// are not used in these tests and never answer.
            /// </summary>
            public void CreateMatchCode(MatchRequest request, Action<MatchResponse> sucessResponse, Action<MatchErrorResponse> errorResponse) { }

            public void IsMatchStillProgressing(string id, string code, Action<bool> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30) { }

            public void RemoveMatch(string matchId, string code) { }

            public void GetMatches(Action<SudokuRoom[]> sucessResponse, Action<MatchErrorResponse> errorResponse, int timeoutSeconds = 30) { }

            public void ServerHeartBeat(string code) { }
        }
    
        [Fact]
        public void TheReliableSessionCarriesMessagesBothWays()
        {
            using (var peer = Match(Grading.Easy))
            {
                // The session shares the channel with the game's packages: the last answers to the join go by first.
                var quiet = DateTime.UtcNow.AddSeconds(2);
                Peer.WaitFor(() => DateTime.UtcNow > quiet);
                var received = new List<string>();
                // Wraps the game's own P2P service in a reliable session for strings. The peer's
                // p2p-prefixed lines arrive without the prefix and in the order they were sent.
                var session = new P2PSessionService<string>(Play.Get<IP2PService>(), null);
                session.MessageReceived += received.Add;
                peer.Send("p2p first");
                peer.Send("p2p second");
                Peer.WaitFor(() => received.Count >= 2);
                Assert.Equal(new[] { "first", "second" }, received);

                session.Send("back");
                peer.Expect("p2p back");
                // The session is stopped before the peer is disposed.
                session.Stop();
            }
        }

        [Fact]
        public void ARegisteredPlayerSignsInAndAWrongPasswordIsRefusedWithItsReason()
        {
            string registered = null, token = null, refused = null;
            // Registers through the local server; any outcome other than the error callback counts
            // as success.
            new SparksRegistrationService().Register("ana", "secret", r => registered = "ok", e => registered = "refused");
            Peer.WaitFor(() => registered != null);
            Assert.NotEqual("refused", registered);

            var authentication = new SparksAuthenticationService();
            authentication.Authenticate("ana", "secret", r => token = r.AuthToken, e => token = string.Empty);
            // Both sign-ins run at the same time, and the wrong password must reach the error
            // callback with a non-empty message.
            authentication.Authenticate("ana", "wrong", r => refused = string.Empty, e => refused = e.ErrorMessage);
            Peer.WaitFor(() => token != null && refused != null);

            Assert.False(string.IsNullOrEmpty(token));
            Assert.False(string.IsNullOrEmpty(refused));
        }

        [Fact]
        public void AChallengeIsCreatedWithACodeThatCanBeJoined()
        {
            var challenges = new SparksChallengeService();
            SparksChallengeResponse created = null;
            // The expiry is one day ahead, and the response is cast to SparksChallengeResponse to
            // read its code.
            challenges.CreateCodeChallenge("coop", DateTime.Now.AddDays(1), r => created = (SparksChallengeResponse)r, e => { });
            Peer.WaitFor(() => created != null);
            Assert.False(string.IsNullOrEmpty(created.Code));

            bool? joined = null, wrong = null;
            challenges.JoinChallenge(created.Code, r => joined = true, e => joined = false);
            // An unknown code must end in the error callback.
            challenges.JoinChallenge("nothing", r => wrong = true, e => wrong = false);
            Peer.WaitFor(() => joined.HasValue && wrong.HasValue);

            Assert.True(joined);
            Assert.False(wrong);
        }
    }
}
