using System;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Model.Multiplayer
{
    /// <summary>
    /// A coop session over a game: local moves go to the other player, theirs come back to the game.
    /// </summary>
    public class SudokuRemoteGame
    {
        private readonly Action<SudokuMove> _onNewRemoteMove;
        private readonly MultiplayerController _controller;
        private readonly SudokuGame _game;
        private readonly bool _created;
        private readonly bool _isPublic;

        public SudokuRemoteGame(Action<SudokuMove> onNewRemoteMove, MultiplayerController controller, SudokuGame game, bool created, bool isPublic)
        {
            _onNewRemoteMove = onNewRemoteMove;
            _controller = controller;
            _game = game;
            _created = created;
            _isPublic = isPublic;
        }

        public event Action<RemoteGameState> RemoteGameStateChanged;

        public RemoteGameState State { get; private set; }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Connected()
        {
            OnRemoteGameStateChanged(RemoteGameState.Connected);
        }

        public void ConnectionLost()
        {
            OnRemoteGameStateChanged(RemoteGameState.Disconnected);
        }

        public void PlayerQuit()
        {
            OnRemoteGameStateChanged(RemoteGameState.OtherPlayerQuit);
        }

        public void GameComplete()
        {
            OnRemoteGameStateChanged(RemoteGameState.Ended);
        }

        public void SudokuRequested()
        {
            _controller.SendData(_game);
        }

        public void SendMove(SudokuMove move)
        {
            _controller.SendData(move);
        }

        public void SendMovesAfter(MoveRequestData request)
        {
        }

        private void OnRemoteGameStateChanged(RemoteGameState state)
        {
            State = state;
            var handler = RemoteGameStateChanged;
            if (handler != null) handler(state);
        }

        /// <summary>
        /// Asks the other player for the moves after the last one received.
        /// </summary>
        public class MoveRequestData
        {
            public int LastMoveId { get; set; }
        }
    }
}
