// Stand-in for the GameSparks client SDK's GSData and GSRequestData: a JSON object read by key, and one built by
// adding keys.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        private readonly JObject _data;

        public GSData()
        {
            _data = new JObject();
        }

        internal GSData(JObject data)
        {
            _data = data ?? new JObject();
        }

        internal JObject JsonObject
        {
            get { return _data; }
        }

        public string JSON
        {
            get { return _data.ToString(Formatting.None); }
        }

        public bool ContainsKey(string key)
        {
            return _data[key] != null;
        }

        public string GetString(string key)
        {
            var token = _data[key];
            return token == null || token.Type == JTokenType.Null ? null : token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public override string ToString()
        {
            return JSON;
        }
    }

    public class GSRequestData : GSData
    {
        public GSRequestData AddNumber(string key, long value)
        {
            JsonObject[key] = value;
            return this;
        }

        public GSRequestData AddString(string key, string value)
        {
            JsonObject[key] = value;
            return this;
        }
    }
}
