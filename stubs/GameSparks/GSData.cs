// Stand-in for the GameSparks client SDK's GSData: a JSON object read by key.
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
}
