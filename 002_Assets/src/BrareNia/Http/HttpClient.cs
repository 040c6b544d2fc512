using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Assets.BrareNia.Http
{
    /// <summary>
    /// One JSON request to one URL over System.Net.Http, through the system's proxy setting (HTTP_PROXY,
    /// HTTPS_PROXY). The answer comes back through callbacks on a pool thread.
    /// </summary>
    public class HttpClient
    {
        private static readonly TimeSpan AutoCancelTimeout = TimeSpan.FromSeconds(30);

        private readonly string _url;
        private readonly bool _autoCancel;
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        private string _content;

        /// <param name="autoCancel">Give up, and report an error, when no answer came within 30 seconds;
        /// otherwise wait as long as it takes.</param>
        public HttpClient(string url, bool autoCancel)
        {
            _url = url;
            _autoCancel = autoCancel;
        }

        /// <summary>
        /// Sends the body gzipped, with Content-Encoding gzip.
        /// </summary>
        public bool EnableGZipRequest { get; set; }

        /// <summary>
        /// Called with the body bytes as they go out (gzipped when asked) before the headers are sent, so headers
        /// set here (a signature) go with the request.
        /// </summary>
        public Action<HttpClient, byte[]> OnBeforeSend { get; set; }

        /// <summary>
        /// The JSON body.
        /// </summary>
        public void Content(string content)
        {
            _content = content;
        }

        public void Header(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// A success status gives onOk the answer read as JSON; any other status gives onError the status and the
        /// answer's text, and a request that got no answer gives onError code 0 and the reason.
        /// </summary>
        public async Task SendAsync<T>(HttpMethod method, Action<T> onOk, Action<int, string> onError)
        {
            var body = Encoding.UTF8.GetBytes(_content ?? "");
            if (EnableGZipRequest)
            {
                body = GZip(body);
            }

            if (OnBeforeSend != null)
            {
                OnBeforeSend(this, body);
            }

            var code = 0;
            string text = null;
            var result = default(T);
            var ok = false;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                using (var request = new HttpRequestMessage(method == HttpMethod.Post ? System.Net.Http.HttpMethod.Post : System.Net.Http.HttpMethod.Get, _url))
                {
                    client.Timeout = _autoCancel ? AutoCancelTimeout : Timeout.InfiniteTimeSpan;
                    if (_content != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        if (EnableGZipRequest)
                        {
                            request.Content.Headers.ContentEncoding.Add("gzip");
                        }
                    }

                    foreach (var header in _headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }

                    using (var response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        code = (int)response.StatusCode;
                        text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<T>(text);
                            ok = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                text = e.Message;
            }

            if (ok)
            {
                onOk(result);
            }
            else
            {
                onError(code, text);
            }
        }

        private static byte[] GZip(byte[] bytes)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }
    }
}
