/*
 * Peer-to-peer messaging contract. Initialize takes a P2PSession and an onReady action and returns
 * a bool. Broadcast sends a string to all peers, SendData sends one to a single peer id, and
 * Disconnect returns a bool. Received messages, connecting peers and disconnecting peers each
 * raise an event that carries an object payload.
 */
using Assets.BrareNia.Multiplayer.Player;
using System;

namespace Assets.BrareNia.Multiplayer
{
    public delegate void MessageReceiveEventHandler(object message);
    public delegate void PlayerConnectedEventHandler(object message);
    public delegate void PlayerDisconnectedEventHandler(object message);

    public interface IP2PService
    {
        event MessageReceiveEventHandler ReceiveMessageHandler;
        event PlayerDisconnectedEventHandler PlayerDisconnectedHandler;
        event PlayerConnectedEventHandler PlayerConnectedHandler;

        bool Initialize(P2PSession session, Action onReady);
        void Broadcast(string data);
        void SendData(string data, int peerId);
        bool Disconnect();
    }
}
