// Stand-in for the GameSparks client SDK's GameSparksRTUnity, the behaviour that runs a realtime session; in the global
// namespace, as ServiceRegistrationBehaviour names it without a using. There is no server yet: Configure keeps the
// session's settings, Connect and SendData reach no one.
using System;
using GameSparks.Api.Responses;
using GameSparks.RT;
using UnityEngine;

public class GameSparksRTUnity : MonoBehaviour
{
    private FindMatchResponse _session;
    private Action<int> _onPlayerConnect;
    private Action<int> _onPlayerDisconnect;
    private Action<bool> _onReady;
    private Action<RTPacket> _onPacket;

    public void Configure(FindMatchResponse session, Action<int> onPlayerConnect, Action<int> onPlayerDisconnect, Action<bool> onReady, Action<RTPacket> onPacket)
    {
        _session = session;
        _onPlayerConnect = onPlayerConnect;
        _onPlayerDisconnect = onPlayerDisconnect;
        _onReady = onReady;
        _onPacket = onPacket;
    }

    public void Connect()
    {
    }

    public void Disconnect()
    {
    }

    /// <summary>
    /// Sends data under opCode to the players named, or to all others when none is.
    /// </summary>
    public void SendData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data, params int[] targetPlayers)
    {
    }
}
