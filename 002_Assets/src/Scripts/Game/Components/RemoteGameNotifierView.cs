/*
 * Shows the connection status of a remote game. On game start it hides itself when there is no
 * remote game. Otherwise it shows itself, subscribes to the remote game's state changes and
 * immediately renders the Connected state; on game end it unsubscribes. Each state change is
 * queued to Unity's main thread, where the label text is looked up by a resource key built from
 * the state name and the status image takes the matching colour.
 */
using System;
using Assets.BrareNia.Threading;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Views;
using Assets.Scripts.Model.Multiplayer;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Components
{
    public class RemoteGameNotifierView : IoView<GameViewModel>
    {
        public Text Text;
        public Image Status;
        /// <summary>
        /// Status image colours for the three handled states.
        /// </summary>
        public Color Connected;
        public Color Disconnected;
        public Color PlayerQuit;

        protected override void Start()
        {
            base.Start();
            DataContext.GameStart += DataContext_GameStart;
            DataContext.GameEnd += DataContext_GameEnd;
        }

        private void DataContext_GameEnd(object sender, EventArgs e)
        {
            // With no remote game at the end there is no handler to detach.
            if (DataContext.RemoteGame == null)
                return;

            DataContext.RemoteGame.RemoteGameStateChanged -= RemoteGame_RemoteGameStateChanged;
        }

        private void DataContext_GameStart(object sender, EventArgs e)
        {
            if (DataContext.RemoteGame == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            DataContext.RemoteGame.RemoteGameStateChanged += RemoteGame_RemoteGameStateChanged;
            // The Connected state is shown immediately, without waiting for the first event from
            // the remote game.
            RemoteGame_RemoteGameStateChanged(RemoteGameState.Connected);
        }

        private void RemoteGame_RemoteGameStateChanged(RemoteGameState state)
        {
            // Label and image are Unity objects, so the update is queued through
            // UnityThreadContext to run on the main thread.
            UnityThreadContext.Instance.QueueOnMainThread(() =>
            {
                Debug.Log(state);
                // The key is "RemoteGameState_" plus the enum name, for example
                // "RemoteGameState_Disconnected".
                Text.text = ResourceManager.GetString("RemoteGameState_" + state);
                // Any state not listed here updates the text but keeps the previous colour.
                switch(state)
                {
                    case RemoteGameState.Connected:
                        Status.color = Connected;
                        break;
                    case RemoteGameState.Disconnected:
                        Status.color = Disconnected;
                        break;
                    case RemoteGameState.OtherPlayerQuit:
                        Status.color = PlayerQuit;
                        break;
                }
            });
        }
    }
}
