/*
 * Drives co-op matchmaking. A host requests a match code, then WaitForPlayer joins and pings once
 * a second until a Pong or Cancel package arrives. A guest uses Join, which asks for the sudoku
 * once a second until NewRemoteGame delivers it. Each of these returns a CancellationTokenSlim;
 * once it is cancelled, the background loops stop and completion callbacks are suppressed.
 */
using System;
using Assets.BrareNia.ComponentModel;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Threading;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;
using Assets.BrareNiaSparks.Responses.Match;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;

namespace Assets.Scripts.ViewModels
{
    public class MultiplayerViewModel : ObservableObject
    {
        private readonly MultiplayerController _multiplayerController;

        private readonly SudokuController _sudokuController;

        private string _matchCode;

        public const string MatchCodePropertyName = "MatchCode";

        public MultiplayerViewModel(MultiplayerController multiplayerController, SudokuController sudokuController)
        {
            _multiplayerController = multiplayerController;
            _sudokuController = sudokuController;
        }

        public string MatchCode
        {
            get => _matchCode;
            set => Set(ref _matchCode, value, MatchCodePropertyName);
        }

        public bool IsPublic { get; set; }

        /// <summary>
        /// Clears MatchCode first so a stale code is never shown while waiting, then stores the
        /// controller's code before calling onComplete.
        /// </summary>
        public void RequestMatchCode(Action onComplete, Action onError, Grading g)
        {
            MatchCode = string.Empty;
            _multiplayerController.RequestCode(c =>
            {
                MatchCode = c;
                onComplete();
                
            }, onError, IsPublic, g);
        }

        /// <summary>
        /// The caller's token is reused across restarts after a Cancel package, so one token stops
        /// the whole wait. IsPublic is read once up front, which means the async callbacks see the
        /// value from the moment of the call.
        /// </summary>
        public CancellationTokenSlim WaitForPlayer(Action onComplete, Action onError, CancellationTokenSlim token = null)
        {
            var isPublic = IsPublic;
            token = token ?? new CancellationTokenSlim();
            _multiplayerController.Join(MatchCode, () =>
            {
                var matchUnderWay = false;
                // Assigned after the Pong subscription is made, and the closure reads it only when
                // a Pong arrives.
                CancellationTokenSlim cancel = null;
                var pong = _multiplayerController.CallOnReceivedPackageType(() =>
                    {
                        // Setting matchUnderWay ends the ping loop, and cancelling the Cancel
                        // subscription stops it from restarting the wait.
                        matchUnderWay = true;
                        cancel.Cancel();
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        onComplete();
                    },
                    MultiplayerPackage.PackageType.Pong);

                //cancel
                cancel = _multiplayerController.CallOnReceivedPackageType(() =>
                    {
                        // A Cancel package drops the Pong listener, ends this ping loop and starts
                        // a new wait with the same callbacks and token.
                        pong.Cancel();
                        matchUnderWay = true;
                        WaitForPlayer(onComplete, onError, token);
                    },
                    MultiplayerPackage.PackageType.Cancel);

                ThreadPoolExtensions.QueueSaveUserWorkItem(() =>
                {
                    // Pings once per second, at least once, until the match starts or the token is
                    // cancelled.
                    do
                    {
                        Debug.Log("Ping for match start");
                        _multiplayerController.SendData(string.Empty, MultiplayerPackage.PackageType.Ping);
                        ThreadPoolExtensions.Sleep(1000);
                    } while (!matchUnderWay && !token.IsCancellationRequested);
                }
                );
                Log.Instance.PublicRemoteGameStart(LevelSelected);
            }, onError, token, 300, 3, isPublic);

            // Logged right after the join request is made, without waiting for it to succeed.
            if (IsPublic)
            {
                Log.Instance.PublicRemoteGamePublished(LevelSelected);
            }

            return token;
        }

        /// <summary>
        /// Joins as guest. The handler removes itself on the first game received, and onComplete is
        /// skipped if the returned token was cancelled first.
        /// </summary>
        public CancellationTokenSlim Join(string matchCodeText, Action<SudokuGame> onComplete, Action onError)
        {
            var cancellationToken = new CancellationTokenSlim();
            Action<SudokuGame> handler = null;
            var remoteGame = false;
            handler = g =>
            {
                remoteGame = true;
                _multiplayerController.NewRemoteGame -= handler;
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                onComplete(g);
            };
            _multiplayerController.NewRemoteGame += handler;
            _multiplayerController.Join(matchCodeText, () =>
            {
                // After joining, a SudokuRequest is sent every second until a game arrives or the
                // token is cancelled. Both conditions are checked again after each sleep.
                ThreadPoolExtensions.QueueSaveUserWorkItem(() =>
                {
                    while (true & !cancellationToken.IsCancellationRequested)
                    {
                        ThreadPoolExtensions.Sleep(1000);
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        if (remoteGame)
                        {
                            break;
                        }

                        Debug.Log("Requesting Sudoku");
                        _multiplayerController.SendData(string.Empty, MultiplayerPackage.PackageType.SudokuRequest);
                    }
                });
            }, () =>
            {
                // On join failure the game handler is detached, and onError is raised only if the
                // join was not cancelled.
                _multiplayerController.NewRemoteGame -= handler;
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                onError();
            }, cancellationToken, 30, 3, false);
            return cancellationToken;
        }

        public Grading LevelSelected { get; set; }

        public SudokuGame GenerateAndSendSudoku()
        {
            // The host builds the puzzle at LevelSelected and sends it, and the same game object
            // is returned for the local side.
            var game = _sudokuController.CreateGame(LevelSelected);
            _multiplayerController.SendData(game);
            return game;
        }

        public void CancelMatch()
        {
            _multiplayerController.RemoveMatch(null, null);
        }

        public void GetMatches(Action<SudokuRoom[]> callback)
        {
            _multiplayerController.GetPendingMatches(callback);
        }

        public void SendGame(SudokuGame currGame)
        {
            _multiplayerController.SendData(currGame);
        }
    }
}
