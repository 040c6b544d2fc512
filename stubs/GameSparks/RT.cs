// Stand-in for the GameSparks client SDK's realtime types (GameSparks.RT): delivery intents, a packet and its data.
using System.Collections.Generic;

namespace GameSparks.RT
{
    public static class GameSparksRT
    {
        public enum DeliveryIntent
        {
            RELIABLE
        }
    }

    /// <summary>
    /// A packet's data: values by index.
    /// </summary>
    public class RTData
    {
        private readonly Dictionary<uint, string> _strings = new Dictionary<uint, string>();

        private RTData()
        {
        }

        public static RTData Get()
        {
            return new RTData();
        }

        public RTData SetString(uint index, string value)
        {
            _strings[index] = value;
            return this;
        }

        public string GetString(uint index)
        {
            string value;
            return _strings.TryGetValue(index, out value) ? value : null;
        }

        /// <summary>
        /// The values by index, as a realtime connection carries them.
        /// </summary>
        internal IEnumerable<KeyValuePair<uint, string>> Strings
        {
            get { return _strings; }
        }
    }

    public class RTPacket
    {
        internal RTPacket(RTData data)
        {
            Data = data;
        }

        public RTData Data { get; private set; }
    }
}
