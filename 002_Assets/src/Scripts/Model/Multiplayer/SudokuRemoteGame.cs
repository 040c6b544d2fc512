using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.BrareNia.Threading;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam;

namespace Assets.Scripts.Model.Multiplayer
{
    /// <summary>
    /// A coop session over a game: the other player's moves come to the game, this player's go to the other one, and
    /// the moves missed while the connection was down are asked for and sent again. Each move sent carries the
    /// session's next number, so the other side can tell a missed move from one it already has. Changes the game makes
    /// without a move of its own (undo, redo, hints, the last valid board) are sent as moves once the frame is over.
    /// </summary>
    public class SudokuRemoteGame
    {
        private readonly Action<SudokuMove> _onNewRemoteMove;
        private readonly MultiplayerController _controller;
        private readonly SudokuGame _game;
        private readonly bool _isPublic;
        private readonly List<SudokuMove> _sent = new List<SudokuMove>();
        private readonly HashSet<SudokuCell> _changed = new HashSet<SudokuCell>();

        // The board as the other player has it, from the moves sent and received.
        private readonly int[,] _values;
        private readonly int[,] _annotations;

        private int _lastSent;
        private int _lastReceived = -1;
        private bool _applyingRemoteMove;
        private bool _ended;
        private bool _otherPlayerQuit;

        public SudokuRemoteGame(Action<SudokuMove> onNewRemoteMove, MultiplayerController controller, SudokuGame game, bool created, bool isPublic)
        {
            _onNewRemoteMove = onNewRemoteMove;
            _controller = controller;
            _game = game;
            _isPublic = isPublic;
            _values = new int[game.Board.GetLength(0), game.Board.GetLength(1)];
            _annotations = new int[game.Board.GetLength(0), game.Board.GetLength(1)];
        }

        public event Action<RemoteGameState> RemoteGameStateChanged;

        public void Start()
        {
            _controller.NewRemoteMove += OnRemoteMove;
            _game.Board.ProcessBoard((cell, row, column) =>
            {
                Remember(cell);
                cell.PropertyChanged += OnCellChanged;
            });
        }

        public void Stop()
        {
            if (!_ended)
            {
                _controller.SendData(string.Empty, MultiplayerPackage.PackageType.Quit);
            }
            _controller.NewRemoteMove -= OnRemoteMove;
            _game.Board.ProcessBoard((cell, row, column) => cell.PropertyChanged -= OnCellChanged);
        }

        public void Connected()
        {
            OnRemoteGameStateChanged(RemoteGameState.Connected);
            _controller.SendData(new MoveRequestData { LastMoveId = _lastReceived }, MultiplayerPackage.PackageType.LastReceivedMove);
        }

        public void ConnectionLost()
        {
            if (!_otherPlayerQuit)
            {
                OnRemoteGameStateChanged(RemoteGameState.Disconnected);
            }
        }

        public void PlayerQuit()
        {
            _otherPlayerQuit = true;
            OnRemoteGameStateChanged(RemoteGameState.OtherPlayerQuit);
        }

        /// <summary>
        /// The board is complete here, or the other player completed it: each side tells the other and counts the coop
        /// game once. The game ends here only when this board is not full yet.
        /// </summary>
        public void GameComplete()
        {
            if (_ended)
            {
                return;
            }
            _ended = true;
            _controller.SendData(string.Empty, MultiplayerPackage.PackageType.GameEnded);
            Log.Instance.RemoteGameComplete(_game.Puzzle.Difficulty, _game.IsDailyChallenge);
            if (_isPublic)
            {
                Log.Instance.PublicRemoteGameEnd(_game.Puzzle.Difficulty);
            }
            if (!_game.IsFinished)
            {
                OnRemoteGameStateChanged(RemoteGameState.Ended);
            }
        }

        /// <summary>
        /// The other player (re)joined and asks for the game: it gets the game as it is now, and the moves are
        /// counted afresh from there.
        /// </summary>
        public void SudokuRequested()
        {
            _sent.Clear();
            _lastReceived = -1;
            _controller.SendData(_game);
        }

        public void SendMove(SudokuMove move)
        {
            Send(new SudokuMove
            {
                Row = move.Row,
                Column = move.Column,
                Value = move.Value,
                OldValue = move.OldValue,
                OldAnnotations = move.OldAnnotations,
                IsAnnotation = move.IsAnnotation,
                IsSystemGenerated = move.IsSystemGenerated
            });

            // The cell as the other side's game leaves it once it applies the move.
            _values[move.Row, move.Column] = move.IsAnnotation ? 0 : move.Value;
            _annotations[move.Row, move.Column] = !move.IsAnnotation || move.Value == 0 ? 0 : move.OldAnnotations ^ (1 << (move.Value - 1));
        }

        public void SendMovesAfter(MoveRequestData request)
        {
            foreach (var move in _sent.Where(m => m.MoveId > request.LastMoveId).ToList())
            {
                _controller.SendData(move);
            }
        }

        private void Send(SudokuMove move)
        {
            move.MoveId = ++_lastSent;
            _sent.Add(move);
            _controller.SendData(move);
        }

        private void OnRemoteMove(SudokuMove move)
        {
            if (_lastReceived >= 0 && move.MoveId <= _lastReceived)
            {
                return;
            }
            if (_lastReceived >= 0 && move.MoveId > _lastReceived + 1)
            {
                _controller.SendData(new MoveRequestData { LastMoveId = _lastReceived }, MultiplayerPackage.PackageType.LastReceivedMove);
                return;
            }

            _lastReceived = move.MoveId;
            _applyingRemoteMove = true;
            try
            {
                _onNewRemoteMove(move);
            }
            finally
            {
                _applyingRemoteMove = false;
            }
        }

        private void OnCellChanged(object sender, PropertyChangedEventArgs e)
        {
            var cell = (SudokuCell)sender;
            if (_applyingRemoteMove)
            {
                Remember(cell);
            }
            else if (_changed.Add(cell) && _changed.Count == 1)
            {
                UnityThreadContext.Instance.QueueOnMainThread(SendChanges);
            }
        }

        /// <summary>
        /// Sends, as moves, what changed in the cells since the other side last heard of them.
        /// </summary>
        private void SendChanges()
        {
            foreach (var cell in _changed.ToList())
            {
                int row = cell.Row, column = cell.Column;
                if (cell.Value != _values[row, column])
                {
                    Send(new SudokuMove { Row = row, Column = column, Value = cell.Value, OldValue = _values[row, column], OldAnnotations = _annotations[row, column] });
                    _values[row, column] = cell.Value;
                    _annotations[row, column] = 0;
                }
                for (var digit = 1; digit <= 9 && cell.IsEmpty; digit++)
                {
                    var bit = 1 << (digit - 1);
                    if ((cell.Annotations & bit) != (_annotations[row, column] & bit))
                    {
                        Send(new SudokuMove { Row = row, Column = column, Value = digit, IsAnnotation = true, OldAnnotations = _annotations[row, column] });
                        _annotations[row, column] ^= bit;
                    }
                }
            }
            _changed.Clear();
        }

        private void Remember(SudokuCell cell)
        {
            _values[cell.Row, cell.Column] = cell.Value;
            _annotations[cell.Row, cell.Column] = cell.Annotations;
        }

        private void OnRemoteGameStateChanged(RemoteGameState state)
        {
            var handler = RemoteGameStateChanged;
            if (handler != null) handler(state);
        }

        /// <summary>
        /// Asks the other player for its moves after the last one received (-1: none yet).
        /// </summary>
        public class MoveRequestData
        {
            public int LastMoveId { get; set; }
        }
    }
}
