/*
 * Sends values of T to peers as JSON through an IP2PService and hands received values to
 * MessageReceived. Send stamps each value with a rising id and places it in the single
 * next-to-send slot, or in the outbox queue if the slot is taken. The constructor starts a
 * thread-pool loop that broadcasts whatever the slot holds and then refills it from the outbox.
 * Incoming text is deserialized, ack messages are ignored, and other messages are delivered only
 * when their id is above the highest already delivered. Stop ends the loop and detaches from the
 * service.
 */
using System.Collections.Concurrent;
using Assets.BrareNia.Helpers;
using GameSparks.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Multiplayer
{
    public class P2PSessionService<T>
    {
        #region Members

        private readonly IP2PService _p2PService;
        /// <summary>
        /// Volatile because Stop writes it on the caller's thread while PushThread reads it in its
        /// loop.
        /// </summary>
        private volatile bool _running;
        private class Message
        {
            public T Data { get; set; }
            public long Id { get; set; }
            public bool IsAckMessage { get; set; }
        }




        #endregion

        public P2PSessionService(IP2PService  p2PService, Player.P2PSession session)
        {
            _p2PService = p2PService;
            _running = true;
            ThreadPoolExtensions.QueueSaveUserWorkItem(PushThread);
            _p2PService.ReceiveMessageHandler += _p2PService_ReceiveMessageHandler;
        }

        private void _p2PService_ReceiveMessageHandler(object message)
        {
            var msg = JsonConvert.DeserializeObject<Message>(message.ToString());
            if (!msg.IsAckMessage)
            {
                Debug.LogFormat("Received Message with id:{0} , sending ack", msg.Id);
                // Drops repeats and stale messages: with ids arriving 0, 1, 1, 3, 2, only 0, 1 and
                // 3 are delivered, and _receiveId ends at 3.
                if (_receiveId < msg.Id)
                {
                    OnMessageReceived(msg.Data);
                    _receiveId = msg.Id;
                }
            }
        }



        private void SetNextMessage()
        {
            // Under the lock Send takes, so a message Send queues meanwhile is not left behind.
            lock (_sendLock)
            {
                Message msg;
                // On an empty outbox TryDequeue leaves msg null, which empties the slot so the
                // next Send fills it directly.
                _outbox.TryDequeue(out msg);
                _nextMessageToSend = msg;
            }
        }

        #region Sender
        private long _id;
        /// <summary>
        /// Volatile since PushThread reads it outside _sendLock.
        /// </summary>
        private volatile Message _nextMessageToSend;
        private readonly ConcurrentQueue<Message> _outbox = new ConcurrentQueue<Message>();
        private readonly ConcurrentQueue<Message> _acks = new ConcurrentQueue<Message>();
        private readonly object _sendLock = new object();

        private void PushThread()
        {
            // Starts at -1 so the first message, id 0, is serialized.
            long lastSentMsgId = -1;
            var lastMsg = string.Empty;
            while (_running)
            {
                Message msg;
                
                while (_acks.TryDequeue(out msg))
                {
                    _p2PService.Broadcast(JsonConvert.SerializeObject(msg));
                }

                if (_nextMessageToSend != null)
                {
                    // The JSON is rebuilt only when the slot holds a different id from the one
                    // last serialized.
                    if (lastSentMsgId != _nextMessageToSend.Id)
                    {
                        lastSentMsgId = _nextMessageToSend.Id;
                        lastMsg = JsonConvert.SerializeObject(_nextMessageToSend);
                    }
                    Debug.LogFormat("Sending with id:{0}", _nextMessageToSend.Id);
                    _p2PService.Broadcast(lastMsg);
                    SetNextMessage();
                }
            }
        }

        public event System.Action<T> MessageReceived;

        public void Send(T data)
        {
            // Ids start at 0 and rise by one per call, just above the receiver's starting value of
            // -1.
            var msg = new Message {Data = data, Id = _id++, IsAckMessage = false};
            SendInternal(msg);
        }

        private void SendInternal(Message msg)
        {
            lock (_sendLock)
            {
                if (_nextMessageToSend == null)
                {
                    _nextMessageToSend = msg;
                }
                else
                {
                    _outbox.Enqueue(msg);
                }
            }
        }

        #endregion

        #region Receiver

        long _receiveId = -1;

        #endregion

        public void Stop()
        {
            _running = false;
            _p2PService.ReceiveMessageHandler -= _p2PService_ReceiveMessageHandler;
            _p2PService.Disconnect();
        }


        protected virtual void OnMessageReceived(T obj)
        {
            var handler = MessageReceived;
            if (handler != null) handler(obj);
        }
    }
}
