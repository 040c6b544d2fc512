/*
 * Sends game analytics events to a REST event endpoint, signing each JSON body with HMAC-SHA256
 * under the secret key. Init posts a handshake first; until its answer arrives and enables the
 * client, SendRequest parks every request in _pendingEvents, and the answer then flushes that
 * queue or drops it. StartSession builds the shared GameAnalyticsData whose fields, refreshed per
 * send, are merged into each category request, so StartSession must run before events are sent.
 * The Model types map to the API's JSON field names through JsonProperty, and CategoryRequest
 * marks a body that needs that merge.
 */
using Assets.BrareNia.Analytics.GameAnalytics.Model;
using Assets.BrareNia.Core;
using Assets.BrareNia.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using HttpMethod = Assets.BrareNia.Http.HttpMethod;

namespace Assets.BrareNia.Analytics.GameAnalytics
{
    // http://support.gameanalytics.com/hc/en-us/articles/200841666-REST-API-Event-API
    public class GameAnalyticsClient
    {
        /// <summary>
        /// Base URL for every call: domain, then API version, then game key, each followed by a
        /// slash, so "init" and "events" are simply appended.
        /// </summary>
        private readonly string _apiUrl;
        private readonly string _gameKey;
        private readonly string _secretKey;
        private readonly string _gameVersion;
        /// <summary>
        /// Stays false until the init answer says otherwise; while false, SendRequest queues or
        /// drops everything except the init call itself.
        /// </summary>
        private bool _clientEnabled;
        /// <summary>
        /// Seconds to add to local Unix time to match the server clock; zero until the init answer
        /// arrives.
        /// </summary>
        private long _timeOffset;
        private DateTime _sessionStart;
        private bool _initialized;

        /// <summary>
        /// Holds requests made before the init answer. It is set to null once the client is known
        /// to be disabled or init failed, which turns later queueing into silent dropping.
        /// </summary>
        private List<PendingEvent> _pendingEvents = new List<PendingEvent>();

        /// <summary>
        /// In sandbox mode, the keys passed in are replaced by the fixed sandbox keys and the
        /// sandbox domain is used. A null gameVersion becomes "1.0".
        /// </summary>
        public GameAnalyticsClient(string version, bool sandbox, string gameKey = null, string secretKey = null, string gameVersion = null)
        {
            var domain = "http://api.gameanalytics.com/";

            if (sandbox)
            {
                gameKey = "YOUR_SANDBOX_GAME_KEY";
                secretKey = "YOUR_SANDBOX_SECRET_KEY";
                domain = "http://sandbox-api.gameanalytics.com/";
            }

            _apiUrl = string.Format("{0}{1}/{2}/", domain, version, gameKey);
            _gameKey = gameKey;
            _secretKey = secretKey;
            _gameVersion = gameVersion ?? "1.0";
        }

        public GameAnalyticsClient(bool sandbox, string gamekey = null, string secretKey = null, string gameVersion = null) :
           this("v2", sandbox, gamekey, secretKey, gameVersion)
        {
        }

        /// <summary>
        /// Iterates over a copy because SendRequest may add to _pendingEvents during the loop. If
        /// the client is disabled, each event is queued again into the same list, and the Clear
        /// that follows drops those events.
        /// </summary>
        private void SendPendingEvents()
        {
            foreach (var ev in _pendingEvents.ToList())
            {
                // Each queued CategoryRequest is merged with the shared annotations now, so its
                // client_ts is the flush time, not the time it was first sent.
                SendRequest<EmptyResponse>(ev.Url, HttpMethod.Post, ev.Data);
            }

            _pendingEvents.Clear();
        }

        /// <summary>
        /// Only the first call posts the handshake; later calls return at once, even before the
        /// answer has arrived.
        /// </summary>
        public void Init()
        {
            if (_initialized)
                return;

            _initialized = true;

            var request = new InitRequest()
            {
                SdkVersion = "rest api v2",
                OsVersion = GameAnalyticsData.GetOsVersion(),
                Platform = GameAnalyticsData.GetPlatform(),
            };

            // ignoreEnable lets this request through while _clientEnabled is still false;
            // otherwise it would queue itself.
            SendRequest<InitResponse>(_apiUrl + "init", HttpMethod.Post, request,
                    (InitResponse initData, string _) =>
                    {
                        // A failed request calls back with default(T), which is null here, so this
                        // branch means a successful answer.
                        if (initData != null)
                        {
                            _clientEnabled = initData.Enabled;
                            // Seconds between the server's Unix time and the local clock.
                            // RefreshProps adds them to local Unix time to form client_ts.
                            _timeOffset = initData.ServerTimestamp - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                            // A session started before this answer takes the offset now, keeping its id.
                            if (SharedAnotations != null)
                                SharedAnotations.SetTimestampOffset(_timeOffset);
                            // The flush runs before the disabled check so that an enabled client
                            // sends the backlog. When the client is disabled, the flush re-queues
                            // the events and they are discarded.
                            SendPendingEvents();
                            // A disabled client sends nothing: later requests are dropped, not queued.
                            if (!_clientEnabled)
                                _pendingEvents = null;
                        }
                        else
                        {
                            // A failed init leaves _clientEnabled false for good; nulling the
                            // queue means every later request completes as sent without going
                            // anywhere.
                            _pendingEvents.Clear();
                            _pendingEvents = null;
                        }   
                    },
                    ignoreEnable: true);
        }

        /// <summary>
        /// Init is only started here; its answer arrives later. The session therefore takes the
        /// current offset, which may still be zero, and the init callback corrects it.
        /// </summary>
        public void StartSession(int sessionNr)
        {
            Init();

            // Each call replaces the shared annotations, so every session gets a new session id.
            SharedAnotations = new GameAnalyticsData();
            SharedAnotations.InitProps(_timeOffset, sessionNr, _gameVersion);
            // The session start event is merged with the annotations created just above, so it
            // carries the new session id.
            SendRequest<EmptyResponse>(_apiUrl + "events", HttpMethod.Post, new SessionStartRequest());
            _sessionStart = DateTime.Now;
        }

        /// <summary>
        /// Length is whole seconds since the last StartSession, truncated. The returned source
        /// completes when the request finishes, which lets a caller wait for it, for example before
        /// quitting.
        /// </summary>
        public IoTaskCompletionSource EndSession()
        {
            var length = (long)(DateTime.Now - _sessionStart).TotalSeconds;

            return SendRequest<EmptyResponse>(_apiUrl + "events", HttpMethod.Post, new SessionEndRequest()
            {
                Length = length
            });
        }

        public void SendEvent(string name, float value)
        {
            SendRequest<EmptyResponse>(_apiUrl + "events", HttpMethod.Post, new DesignEventRequest()
            {
                EventId = name,
                Value = value
            });
        }

        /// <summary>
        /// Sends all pairs in one POST, one design event per pair, instead of one request each.
        /// </summary>
        public void SendEvents(params KeyValuePair<string, float>[] events)
        {
            SendEvents(events.ToList());
        }

        public void SendEvents(IEnumerable<KeyValuePair<string, float>> events)
        {
            // Merged here at call time, because an array is not a CategoryRequest and SendRequest
            // sends it unchanged. This also gives every event in the batch the same client_ts.
            var eventsData = events.Select(ev => MergeAnotationsWithRequest(new DesignEventRequest()
            {
                EventId = ev.Key,
                Value = ev.Value
            })).ToArray(); ;

            SendRequest<EmptyResponse>(_apiUrl + "events", HttpMethod.Post, eventsData);
        }

        public void SendError(string message, GameAnalyticsErrorSeverity severity)
        {
            // Severity is the enum member's name in lower case.
            SendRequest<EmptyResponse>(_apiUrl + "events", HttpMethod.Post, new ErrorEventRequest()
            {
                Message = message,
                Severity = severity.ToString().ToLower()
            });
        }

        public void SendTransaction(string prodId, int transactionCount, int amount, string currency, string itemType = null)
        {
            // With no item type the event id becomes "iap:<prodId>"; for example, "gems10" gives
            // "iap:gems10".
            itemType = itemType ?? "iap";
            SendRequest<EmptyResponse>(_apiUrl + "events", HttpMethod.Post, new BusinessRequest()
            {
                Amount = amount,
                Currency = currency,
                EventId = string.Format("{0}:{1}", itemType, prodId),
                TransactionNumber = transactionCount
            });
        }

        /// <summary>
        /// Shared per-session fields merged into each event. It stays null until StartSession runs.
        /// </summary>
        public GameAnalyticsData SharedAnotations { get; private set; }

        /// <summary>
        /// The returned source is completed with true on success and with false on an error
        /// response. A request that is queued or dropped while the client is disabled completes
        /// with true at once.
        /// </summary>
        private IoTaskCompletionSource SendRequest<T>(string url, HttpMethod method, object data, Action<T, string> onResponse = null, bool ignoreEnable = false)
        {
            var ioSource = new IoTaskCompletionSource();
            if (!ignoreEnable && !_clientEnabled)
            {
                if (_pendingEvents != null)
                    _pendingEvents.Add(new PendingEvent { Url = url, Data = data });
                ioSource.SetResult(true);
                return ioSource;
            }

            var cli = new HttpClient(url, autoCancel: true) { EnableGZipRequest = true };
            // A single category request is wrapped in a one-element list, because the events
            // endpoint receives an array of events. Bodies that are already lists pass through
            // unchanged.
            if (data is CategoryRequest)
            {
                data = new List<Dictionary<string, object>>()
                {
                    MergeAnotationsWithRequest(data)
                };
            }

            var jsonRequest = JsonConvert.SerializeObject(data, Formatting.None);

            // A no-op default lets both callbacks below call onResponse without a null check.
            onResponse = onResponse ?? ((_, __) => { });

            cli.Content(jsonRequest);

            // The signature is computed over the bytes actually handed to the send step, so it
            // always matches the body the server receives.
            cli.OnBeforeSend = (HttpClient _, byte[] content) =>
            {
                cli.Header("Authorization", GenerateHmac(content, _secretKey));
            };

            cli.SendAsync<T>(method, (d) =>
            {
                onResponse(d, null);
                ioSource.SetResult(true);
            },
                (code, content) =>
                {
                    // The error body is passed as the second argument together with a default
                    // response, which is null for the reference types used here.
                    onResponse(default(T), content);
                    ioSource.SetResult(false);
                });

            return ioSource;
        }

        /// <summary>
        /// Returns the Base64 HMAC-SHA256 of the body, keyed by the UTF-8 bytes of the secret,
        /// which goes into the Authorization header.
        /// </summary>
        private string GenerateHmac(byte[] messageBytes, string secretKey)
        {
            Encoding encoding = Encoding.UTF8;
            var keyBytes = encoding.GetBytes(secretKey);

            using (var hmacsha256 = new HMACSHA256(keyBytes))
            {
                var hashBytes = hmacsha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hashBytes);
            }
        }

        /// <summary>
        /// Refreshes the timestamp and connection type, flattens both objects through JSON so the
        /// JsonProperty names become keys, and adds the request's keys onto the annotations.
        /// </summary>
        private Dictionary<string, object> MergeAnotationsWithRequest(object request)
        {
            SharedAnotations.RefreshProps();

            var anotations = GetObjectAsDictionary(SharedAnotations);
            var data = GetObjectAsDictionary(request);

            // Dictionary.Add throws on a duplicate key, so a request must not share a JSON name
            // with GameAnalyticsData. The category types shown do not; InitRequest would, but it
            // is never merged.
            foreach (var d in data)
                anotations.Add(d.Key, d.Value);

            // Null values are removed rather than sent. For example, custom_01 to custom_03 appear
            // only when they have been set.
            foreach (var nullElt in anotations.Where(a => anotations[a.Key] == null).ToList())
                anotations.Remove(nullElt.Key);

            return anotations;
        }

        /// <summary>
        /// A JSON round trip, so the dictionary keys and values are exactly what the serializer
        /// would emit, including JsonProperty renames.
        /// </summary>
        private Dictionary<string, object> GetObjectAsDictionary(object obj)
        {
            string serialized = JsonConvert.SerializeObject(obj, Formatting.None);
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(serialized);
        }

        /// <summary>
        /// Holds the target URL and the unserialized body, so serialization and the annotation
        /// merge happen when the request is finally sent.
        /// </summary>
        private class PendingEvent
        {
            public string Url
            {
                get;
                set;
            }

            public object Data
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Deserialization target for calls whose response body is not used.
        /// </summary>
        public class EmptyResponse { }
    }
}

namespace Assets.BrareNia.Analytics.GameAnalytics.Model
{
    /// <summary>
    /// SendRequest uses this base type to decide that a body needs the annotation merge; the
    /// protected constructor lets subclasses fix the category value.
    /// </summary>
    public class CategoryRequest
    {
        protected CategoryRequest(string category)
        {
            Category = category;
        }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; private set; }
    }

    /// <summary>
    /// Serialized as the common part of every event. _timestampOffset is private and so not
    /// serialized by Json.NET defaults; it only feeds ClientTimestamp.
    /// </summary>
    public class GameAnalyticsData
    {
        private long _timestampOffset;

        [JsonProperty(PropertyName = "v")]
        public int Version { get; set; }

        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "custom_01")]
        public string Custom01 { get; set; }

        [JsonProperty(PropertyName = "custom_02")]
        public string Custom02 { get; set; }

        [JsonProperty(PropertyName = "custom_03")]
        public string Custom03 { get; set; }

        [JsonProperty(PropertyName = "client_ts")]
        public long ClientTimestamp { get; set; }

        [JsonProperty(PropertyName = "sdk_version")]
        public string SdkVersion { get; set; }

        [JsonProperty(PropertyName = "engine_version")]
        public string EngineVersion { get; set; }

        [JsonProperty(PropertyName = "os_version")]
        public string OsVersion { get; set; }

        [JsonProperty(PropertyName = "manufacturer")]
        public string Manufacturer { get; set; }

        [JsonProperty(PropertyName = "device")]
        public string Device { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "session_id")]
        public string SessionId { get; set; }

        [JsonProperty(PropertyName = "build")]
        public string Build { get; set; }

        [JsonProperty(PropertyName = "session_num")]
        public int SessionNum { get; set; }

        [JsonProperty(PropertyName = "connection_type")]
        public string ConnectionType { get; set; }

        /// <summary>
        /// Fills every field except the custom ones and ClientTimestamp, which RefreshProps sets on
        /// each send.
        /// </summary>
        public void InitProps(long timestampOffset, int sessionNr, string version)
        {
            SessionNum = sessionNr;
            _timestampOffset = timestampOffset;
            SetConnectionType();
            SetEngine();
            Build = version;
            Device = SystemInfo.deviceName;
            Manufacturer = SystemInfo.graphicsDeviceVendor;
            Platform = GetPlatform();
            OsVersion = GetOsVersion();
            SdkVersion = "rest api v2";
            UserId = SystemInfo.deviceUniqueIdentifier;
            Version = 2;
            // A new GUID here is what gives each StartSession its own session id.
            SessionId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Lets an offset that arrives late reach an existing session without calling InitProps,
        /// which would reset its session id.
        /// </summary>
        public void SetTimestampOffset(long timestampOffset)
        {
            _timestampOffset = timestampOffset;
        }

        /// <summary>
        /// The REST API's name of the platform the game runs on; mac_osx for any other.
        /// </summary>
        public static string GetPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer: return "ios";
                case RuntimePlatform.Android: return "android";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor: return "windows";
                case RuntimePlatform.LinuxPlayer:
                case RuntimePlatform.LinuxEditor: return "linux";
                case RuntimePlatform.WebGLPlayer: return "webgl";
                default: return "mac_osx";
            }
        }

        /// <summary>
        /// The platform and the first version number the OS reports: "Mac OS X 10.13.6" gives "mac_osx 10.13.6".
        /// </summary>
        public static string GetOsVersion()
        {
            return GetPlatform() + " " + Regex.Match(SystemInfo.operatingSystem, @"\d+(\.\d+){0,2}").Value;
        }

        /// <summary>
        /// For example, with a local time of 990 and an offset of 10, client_ts is 1000, the
        /// server's clock.
        /// </summary>
        public void RefreshProps()
        {
            SetConnectionType();
            ClientTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _timestampOffset;
        }

        private void SetEngine()
        {
            var ver = Application.unityVersion;
            // Takes the number before the first dot: "5.6.3f1" gives "5", "2019.4.0f1" gives "2019". A
            // version with no dot defaults to "5".
            int firstDot = ver.IndexOf(".");
            string majVersion = "0";
            if(firstDot == -1)
            {
                majVersion = "5";
            }
            else
            {
                majVersion = ver.Substring(0, firstDot);
            }

            EngineVersion = "unity "+majVersion;
        }

        /// <summary>
        /// Any reachability other than carrier data or local network counts as offline, giving
        /// "offline", "wwan" or "lan".
        /// </summary>
        private void SetConnectionType()
        {
            var status = GameAnalyticsConnectionType.Offline;

            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    status = GameAnalyticsConnectionType.Wwan;
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    status = GameAnalyticsConnectionType.Lan;
                    break;
            }

            ConnectionType = status.ToString().ToLower();
        }
    }

    /// <summary>
    /// The handshake body. It is sent without the annotation merge, since it is not a
    /// CategoryRequest.
    /// </summary>
    public class InitRequest
    {
        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "os_version")]
        public string OsVersion { get; set; }

        [JsonProperty(PropertyName = "sdk_version")]
        public string SdkVersion { get; set; }
    }

    public class InitResponse
    {
        /// <summary>
        /// Without JsonProperty, Json.NET matches the JSON name ignoring case when it deserializes,
        /// so "enabled" fills this property.
        /// </summary>
        public bool Enabled { get; set; }

        [JsonProperty(PropertyName = "server_ts")]
        public long ServerTimestamp { get; set; }

        public List<string> Flags { get; set; }
    }

    /// <summary>
    /// Sets category "user", which is the category SessionStartRequest sends; that event carries no
    /// fields of its own beyond the annotations.
    /// </summary>
    public class UserCategoryRequestBase : CategoryRequest
    {
        protected UserCategoryRequestBase() : base("user") { }
    }

    public class SessionStartRequest : UserCategoryRequestBase { }

    public class SessionEndRequest : CategoryRequest
    {
        public SessionEndRequest() : base("session_end") { }

        [JsonProperty(PropertyName = "length")]
        public long Length { get; set; }
    }


    public class DesignEventRequest : CategoryRequest
    {
        public DesignEventRequest() : base("design") { }

        [JsonProperty(PropertyName = "value")]
        public float Value { get; set; }

        [JsonProperty(PropertyName = "event_id")]
        public string EventId { get; set; }
    }

    public class ErrorEventRequest : CategoryRequest
    {
        public ErrorEventRequest() : base("error") { }

        [JsonProperty(PropertyName = "severity")]
        public string Severity { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class BusinessRequest : CategoryRequest
    {
        public BusinessRequest() : base("business") { }

        [JsonProperty(PropertyName = "event_id")]
        public string EventId { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public int Amount { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }

        [JsonProperty(PropertyName = "transaction_num")]
        public int TransactionNumber { get; set; }
    }
}
