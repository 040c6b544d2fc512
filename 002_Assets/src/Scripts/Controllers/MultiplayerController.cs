/*
 * Runs a cooperative Sudoku match through a match service and a peer-to-peer service. RequestCode
 * creates an invite code, and Join uses that code to open a match session and then initialize the
 * peer link on it. StartRemoteGame then registers the SudokuRemoteGame that hears about connection
 * changes, quits, completions and move requests. Outgoing data is serialized twice with Json.NET:
 * the payload goes into MultiplayerPackage.Data, then the package itself is serialized. Incoming
 * messages are unpacked in reverse order and routed by PackageType. The last match id and key live
 * in the player's data, where CheckIfLastMatchIsValid, EndRemoteGame and RemoveMatch read or clear
 * them.
 */
using System;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Player;
using Assets.BrareNia.Multiplayer.Requests;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNia.Threading;
using Assets.BrareNiaSparks.Responses.Match;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Multiplayer;
using Assets.Sudoku.Sudoku.Solver.Data;
using GameSparks.Core;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class MultiplayerController
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IMatchService _matchService;
        private readonly IP2PService _p2PService;
        private readonly PlayerController _playerController;
        /// <summary>
        /// Set when Join gets a session and cleared by Disconnect; SendData silently drops anything
        /// while it is null.
        /// </summary>
        private P2PSession _session;
        private const string Name = "SudokuCoopMatch";
        /// <summary>
        /// Token of the most recent Join call; a Ping received later is answered with Cancel
        /// instead of Pong once this token is cancelled.
        /// </summary>
        private CancellationTokenSlim _currentToken;
        /// <summary>
        /// Set by StartRemoteGame and cleared by RemoveMatch; while it is null, connection events
        /// and game-specific packages are ignored.
        /// </summary>
        private SudokuRemoteGame _currGame;

        public MultiplayerController(IAuthenticationService authenticationService, IMatchService matchService, IP2PService p2PService, PlayerController playerController)
        {
            _authenticationService = authenticationService;
            _matchService = matchService;
            _p2PService = p2PService;
            _playerController = playerController;
            _p2PService.PlayerConnectedHandler += _p2PService_PlayerConnectedHandler;
            _p2PService.PlayerDisconnectedHandler += _p2PService_PlayerDisconnectedHandler;
            _p2PService.ReceiveMessageHandler += _p2PService_ReceiveMessageHandler;
            // Heartbeats are on by default. Join's heartbeat loop reads this flag on every round,
            // so turning it off pauses server heartbeats without ending the loop.
            CanSendHeartBeats = true;
        }


        public event Action<SudokuMove> NewRemoteMove;
        public event Action<SudokuGame> NewRemoteGame;
        public event Action<MultiplayerPackage> NewPackage;

        public bool CanSendHeartBeats { get; set; }

        /// <summary>
        /// Subscribes to GameSparks availability changes. On loss, the current game is told the
        /// connection is gone. On recovery, the player re-authenticates and the game is told it is
        /// connected only after that succeeds; authentication errors are ignored. Each call adds
        /// another subscription.
        /// </summary>
        public void Load()
        {
            GS.GameSparksAvailable += available =>
            {
                if (!available)
                {
                    if (_currGame != null)
                        _currGame.ConnectionLost();
                    return;
                }


                _authenticationService.Authenticate(null, _ =>
                {
                    if (_currGame != null)
                        _currGame.Connected();
                },
                    _ =>
                    {
                    });
            };
        }

        /// <summary>
        /// The grading is sent as the enum's name. The response is cast to SparksMatchResponse, so
        /// any other response type throws InvalidCastException. The code is stored as LastMatchKey
        /// before onCode runs.
        /// </summary>
        public void RequestCode(Action<string> onCode, Action onError, bool isPublic, Grading g)
        {
            _matchService.CreateMatchCode(new MatchRequest
            {
                Name = Name,
                IsPublic = isPublic,
                Grading = g.ToString()
            }, mr =>
            {
                var code = ((SparksMatchResponse)mr).MatchInviteCode;
                _playerController.PlayerData.LastMatchKey = code;
                onCode(code);
            }, me =>
            {
                Debug.Log("RequestCode: " + me.ErrorMessage);
                onError();
            });
        }

        /// <summary>
        /// The initialized and connected flags belong to this one call, and each retry is a fresh
        /// call with its own flags. When heartBeepUntilConnection is set, the first attempt raises
        /// retryCount to 6. Retries pass retrying = true so the count is not reset again.
        /// </summary>
        public void Join(string code, Action onJoined, Action onError, CancellationTokenSlim token,
            int timeoutSeconds = 30, int retryCount = 3, bool heartBeepUntilConnection = false, bool retrying = false)
        {
            var initialized = false;
            var connected = false;
            _currentToken = token;
            if (heartBeepUntilConnection && !retrying)
                retryCount = 6;

            _matchService.JoinMatchByInvitationCode(new MatchJoinRequest
            {
                InvitationCode = code,
                Name = Name
            }, session =>
            {
                // Set on success and on error alike, so the heartbeat loop below stops after the
                // first response of either kind.
                connected = true;
                Debug.Log("New Session");
                _session = session;
                _playerController.PlayerData.LastMatchId = _session.MatchId;
                _playerController.PlayerData.LastMatchKey = code;

                _p2PService.Initialize(_session, () =>
                {
                    Debug.Log("_p2PService.Initialize");
                    // Guards against the Initialize callback firing more than once, so onJoined
                    // runs at most once per call.
                    if (initialized)
                        return;

                    initialized = true;
                    onJoined();
                });
            }, err =>
            {
                connected = true;
                Debug.Log("Join: " + err.ErrorMessage);
                // Pre-decrement: with retryCount 3, the first failure leaves 2 and retries, the
                // second leaves 1 and retries, and the third leaves 0 and calls onError, for three
                // attempts in all. onError is not called when the token was cancelled mid-way
                // either; cancellation just ends the retries.
                if (!token.IsCancellationRequested && --retryCount > 0)
                    ThreadPoolExtensions.QueueSaveUserWorkItem(() =>
                    {
                        // Waits one second on a worker thread and checks cancellation again. The
                        // retry itself is queued back onto Unity's main thread.
                        ThreadPoolExtensions.Sleep(1000);
                        if (token.IsCancellationRequested)
                            return;
                        UnityThreadContext.Instance.QueueOnMainThread(() =>
                        {
                            Debug.Log("Retrying");
                            Join(code, onJoined, onError, token, timeoutSeconds, retryCount, heartBeepUntilConnection, true);
                        });
                    });
                else
                    onError();
            }, timeoutSeconds);

            // Sends a heartbeat right away and then every 10 seconds until this call gets any
            // response or the token is cancelled. A retried call with this flag set starts its own
            // loop.
            if (heartBeepUntilConnection)
            {
                ThreadPoolExtensions.QueueUserWorkItem(() =>
                {
                    do
                    {
                        if (CanSendHeartBeats)
                            _matchService.ServerHeartBeat(code);

                        ThreadPoolExtensions.Sleep(10*1000);
                    } while (!connected && !token.IsCancellationRequested);

                });
            }
        }

        /// <summary>
        /// Without a stored match id, this answers false without asking the server. A "not found"
        /// answer or an error clears both the stored id and key.
        /// </summary>
        public void CheckIfLastMatchIsValid(Action<bool> result)
        {
            if (string.IsNullOrEmpty(_playerController.PlayerData.LastMatchId))
            {
                result(false);
                return;
            }

            _matchService.IsMatchStillProgressing(_playerController.PlayerData.LastMatchId, _playerController.PlayerData.LastMatchKey,
                matchFound =>
                {
                    if (!matchFound)
                    {
                        _playerController.PlayerData.LastMatchId = _playerController.PlayerData.LastMatchKey = null;
                    }

                    result(matchFound);
                }, r =>
                {
                    _playerController.PlayerData.LastMatchId = _playerController.PlayerData.LastMatchKey = null;
                    result(false);
                });
        }


        /// <summary>
        /// Adds a one-shot listener to NewPackage. NewPackage is raised only for types the receive
        /// switch does not handle itself, such as Pong and Cancel, so waiting here for Move,
        /// Sudoku, Ping or the game-specific types never fires. Cancelling the returned token only
        /// suppresses onResponse; the handler still stays attached until a matching package
        /// arrives.
        /// </summary>
        public CancellationTokenSlim CallOnReceivedPackageType(Action onResponse, MultiplayerPackage.PackageType type)
        {
            Action<MultiplayerPackage> handler = null;

            var token = new CancellationTokenSlim();

            handler = p =>
            {
                if (p.MessageType != type)
                    return;

                if (!token.IsCancellationRequested)
                    onResponse();
                NewPackage -= handler;
            };

            NewPackage += handler;
            return token;
        }

        /// <summary>
        /// Same one-shot listener without cancellation; it passes the package's raw Data string,
        /// still JSON-encoded, to onResponse.
        /// </summary>
        public void CallOnReceivedPackageType(Action<string> onResponse, MultiplayerPackage.PackageType type)
        {
            Action<MultiplayerPackage> handler = null;

            handler = p =>
            {
                if (p.MessageType != type)
                    return;

                onResponse(p.Data);
                NewPackage -= handler;
            };

            NewPackage += handler;
        }

        public void SendData(SudokuMove data)
        {
            SendData(data, MultiplayerPackage.PackageType.Move);
        }
        public void SendData(SudokuGame game)
        {
            SendData(game, MultiplayerPackage.PackageType.Sudoku);
        }

        /// <summary>
        /// Both layers are serialized, so an empty string payload becomes the JSON text "" inside
        /// Data. The data is broadcast to every peer rather than sent to one player.
        /// </summary>
        public void SendData(object data, MultiplayerPackage.PackageType type)
        {
            if (_session == null)
                return;

            var package = new MultiplayerPackage
            {
                Data = JsonConvert.SerializeObject(data),
                MessageType = type
            };
            _p2PService.Broadcast(JsonConvert.SerializeObject(package));
        }

        public void Disconnect()
        {
            // The session is cleared before disconnecting, so SendData stops at once; _currGame is
            // left as it is.
            _session = null;
            _p2PService.Disconnect();
        }

        private void _p2PService_ReceiveMessageHandler(object message)
        {
            // Expects the message text to be a serialized MultiplayerPackage whose Data holds the
            // JSON of the typed payload.
            var package = JsonConvert.DeserializeObject<MultiplayerPackage>(message.ToString());
            switch (package.MessageType)
            {
                case MultiplayerPackage.PackageType.Move:
                    OnNewRemoveMove(JsonConvert.DeserializeObject<SudokuMove>(package.Data));
                    break;
                case MultiplayerPackage.PackageType.Sudoku:
                    OnNewRemoteGame(JsonConvert.DeserializeObject<SudokuGame>(package.Data));
                    break;
                case MultiplayerPackage.PackageType.Ping:
                    // Answers Cancel instead of Pong after the local Join token has been
                    // cancelled, so the pinging side learns that this player stopped waiting.
                    if (_currentToken != null && _currentToken.IsCancellationRequested)
                        SendData(string.Empty, MultiplayerPackage.PackageType.Cancel);
                    else
                        SendData(string.Empty, MultiplayerPackage.PackageType.Pong);
                    break;
                case MultiplayerPackage.PackageType.LastReceivedMove:
                    if (_currGame != null)
                        _currGame.SendMovesAfter(JsonConvert.DeserializeObject<SudokuRemoteGame.MoveRequestData>(package.Data));
                    break;
                case MultiplayerPackage.PackageType.Quit:
                    if (_currGame != null)
                        _currGame.PlayerQuit();
                    break;
                case MultiplayerPackage.PackageType.GameEnded:
                    if (_currGame != null)
                        _currGame.GameComplete();
                    break;
                case MultiplayerPackage.PackageType.SudokuRequest:
                    if (_currGame != null)
                        _currGame.SudokuRequested();
                    break;
                default:
                    // Every type without a case of its own, such as Pong and Cancel, goes out
                    // through NewPackage.
                    OnOnNewPackage(package);
                    break;
            }
        }

        private void _p2PService_PlayerDisconnectedHandler(object message)
        {
            Debug.Log("_p2PService_PlayerDisconnectedHandler\n " + message);
            if (_currGame != null)
                _currGame.ConnectionLost();
        }

        private void _p2PService_PlayerConnectedHandler(object message)
        {
            Debug.Log("_p2PService_PlayerConnectedHandler\n " + message);
            if (_currGame != null)
                _currGame.Connected();
        }

        /// <summary>
        /// Copies the delegate to a local so an unsubscribe between the null check and the call
        /// cannot cause a null invocation.
        /// </summary>
        protected virtual void OnNewRemoveMove(SudokuMove obj)
        {
            var handler = NewRemoteMove;
            if (handler != null) handler(obj);
        }

        protected virtual void OnNewRemoteGame(SudokuGame obj)
        {
            var handler = NewRemoteGame;
            if (handler != null) handler(obj);
        }

        protected virtual void OnOnNewPackage(MultiplayerPackage obj)
        {
            var handler = NewPackage;
            if (handler != null) handler(obj);
        }

        /// <summary>
        /// Start runs before the game becomes _currGame, so packages and connection events reach it
        /// only after Start returns.
        /// </summary>
        public SudokuRemoteGame StartRemoteGame(Action<SudokuMove> onNewRemoteMove, SudokuGame sudokuGame, bool created,
            bool isPublic)
        {
            var g = new SudokuRemoteGame(onNewRemoteMove, this, sudokuGame, created, isPublic);
            g.Start();
            _currGame = g;
            return g;
        }

        /// <summary>
        /// Captures the stored id and key and clears them at once, then stops the game on a worker
        /// thread with 100 ms pauses around Stop. If the game is still current, RemoveMatch also
        /// disconnects the peer link and clears _currGame. Otherwise only the server-side match is
        /// removed, leaving the newer game and its link alone.
        /// </summary>
        public void EndRemoteGame(SudokuRemoteGame remoteGame)
        {
            var lastId = _playerController.PlayerData.LastMatchId;
            var lastKey = _playerController.PlayerData.LastMatchKey;
            _playerController.PlayerData.LastMatchKey = _playerController.PlayerData.LastMatchId = null;
            ThreadPoolExtensions.QueueSaveUserWorkItem(() =>
            {
                ThreadPoolExtensions.Sleep(100);
                remoteGame.Stop();
                ThreadPoolExtensions.Sleep(100);
                if (_currGame == remoteGame)
                    RemoveMatch(lastId, lastKey);
                else
                    _matchService.RemoveMatch(lastId, lastKey);
            });
        }

        /// <summary>
        /// Null arguments fall back to the stored last match id and key.
        /// </summary>
        public void RemoveMatch(string id = null, string key = null)
        {
            _matchService.RemoveMatch(id ?? _playerController.PlayerData.LastMatchId, key ?? _playerController.PlayerData.LastMatchKey);
            _p2PService.Disconnect();
            _currGame = null;
        }

        /// <summary>
        /// Errors are turned into an empty array, so the callback always receives an array.
        /// </summary>
        public void GetPendingMatches(Action<SudokuRoom[]> callback)
        {
            _matchService.GetMatches(res =>
            {
                callback(res);
            }, err =>
            {
                callback(new SudokuRoom[0]);
            });
        }
    }

    public class MultiplayerPackage
    {

        public MultiplayerPackage()
        {

        }
        /// <summary>
        /// The values are powers of two, but every check in this code compares MessageType by
        /// equality, so a package carries exactly one type.
        /// </summary>
        public enum PackageType
        {
            Sudoku = 1,
            Move = 2,
            Ping = 4,
            Pong = 8,
            Cancel = 16,
            LastReceivedMove = 32,
            Quit = 64,
            GameEnded = 128,
            SudokuRequest = 256
        }
        public PackageType MessageType { get; set; }
        /// <summary>
        /// JSON text of the payload, which is decoded according to MessageType.
        /// </summary>
        public string Data { get; set; }
    }
}
