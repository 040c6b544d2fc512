using System;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Player;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;

namespace Assets.BrareNiaSparks
{
    public class SparksP2PPService : IP2PService
    {
        private readonly GameSparksRTUnity _gameSparksRealTime;
        private bool _communicationReady = false;


        /// <summary>
        /// Instancia o serviço de comunicação de dados no estilo P2P através do SparksServer.
        /// </summary>
        public SparksP2PPService(GameSparksRTUnity gameSparksRealTime)
        {
            _gameSparksRealTime = gameSparksRealTime;
        }

        /// <summary>
        /// Incializa o serviço de comunicação de dados no estilo P2P. Use o evento ReceiveMessageHandler ou SendData para acessar os dados recebidos.
        /// </summary>
        /// <param name="session">São os dados da parida. Contém informacoes sobre a porta e o host que devem ser conectados.</param>
        public bool Initialize(P2PSession session, Action onReady)
        {
            var matchData = new GSRequestData().AddNumber("port", int.Parse(session.Port)).AddString("host", session.Host).AddString("accessToken", session.Player.AuthToken);
            var message = new FindMatchResponse(matchData);
            _gameSparksRealTime.Configure(message, OnPlayerConnectedToGame, OnPlayerDisconnected, (r) =>
            {
                OnRTReady(r);
                onReady();
            }, OnPacketReceived);
            _gameSparksRealTime.Connect();

            return true;
        }


        /// <summary>
        /// Envia uma mensagem de texto para o outro peer (celular) atravez do servidor GameSpark.
        /// A mensagem e enviada no formato JSON.
        /// </summary>
        /// <param name="data">Mensagem em formato JSON.</param>
        public void Broadcast(string data)
        {
            RTData rtData = RTData.Get();
            rtData.SetString(1, data);
            _gameSparksRealTime.SendData(1, GameSparksRT.DeliveryIntent.RELIABLE, rtData);
        }

        /// <summary>
        /// Envia uma mensagem de texto para o outro peer (celular) atravez do servidor GameSpark.
        /// A mensagem e enviada no formato JSON.
        /// </summary>
        /// <param name="data">Mensagem em formato JSON.</param>
        /// <param name="peer">Id do peer que deverá receber a mensagem.</param>
        public void SendData(string data, int peer)
        {
            RTData rtData = RTData.Get();
            rtData.SetString(1, data);
            _gameSparksRealTime.SendData(1, GameSparksRT.DeliveryIntent.RELIABLE, rtData, peer);
        }

        /// <summary>
        /// Finaliza o serviço de comunicação
        /// </summary>
        public bool Disconnect()
        {
            _gameSparksRealTime.Disconnect();
            return true;
        }

        private void OnPacketReceived(RTPacket packet)
        {
            var data = packet.Data.GetString(1);
            if (ReceiveMessageHandler != null)
                ReceiveMessageHandler(data);
        }

        private void OnRTReady(bool ready)
        {
            _communicationReady = ready;
        }

        private void OnPlayerDisconnected(int peerId)
        {
            if (PlayerDisconnectedHandler != null)
                PlayerDisconnectedHandler(peerId);
        }

        private void OnPlayerConnectedToGame(int peerId)
        {
            if (PlayerConnectedHandler != null)
                PlayerConnectedHandler(peerId);
        }


        public event MessageReceiveEventHandler ReceiveMessageHandler;

        public event PlayerDisconnectedEventHandler PlayerDisconnectedHandler;

        public event PlayerConnectedEventHandler PlayerConnectedHandler;
    }
}
