// Stand-in for the GameAnalytics REST API collector (v2 init and events) and for the server of the ad-priority JSON: a
// loopback HTTP proxy target that the game's requests reach through the standard proxy setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameAnalyticsCollector
{
    /// <summary>
    /// Listens on 127.0.0.1 at a free port, one request per connection. A request comes as to a proxy (absolute URI,
    /// or CONNECT for HTTPS, answered with the collector's own certificate) or straight. POSTs to .../init and
    /// .../events must carry in Authorization the base64 HMAC-SHA256 of the body bytes received, keyed with the secret
    /// key, else 401; gzipped bodies are unpacked; init is counted, events recorded. Any other path answers the JSON
    /// document served there, or 404.
    /// </summary>
    public class Collector : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly byte[] _secretKey;
        private readonly X509Certificate2 _certificate;
        private readonly Dictionary<string, string> _documents = new Dictionary<string, string>();
        private readonly List<JsonElement> _events = new List<JsonElement>();
        private int _inits;

        /// <param name="tlsHosts">Hosts reached through CONNECT: the certificate names them.</param>
        public Collector(string secretKey, params string[] tlsHosts)
        {
            _secretKey = Encoding.UTF8.GetBytes(secretKey);
            if (tlsHosts.Length > 0)
            {
                _certificate = CreateCertificate(tlsHosts);
                Certificate = X509CertificateLoader.LoadCertificate(_certificate.RawData);
            }

            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Uri = new Uri("http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/");
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The address to use as proxy, or to call straight.
        /// </summary>
        public Uri Uri { get; private set; }

        /// <summary>
        /// The self-signed certificate shown to HTTPS clients, without its key; null without TLS hosts.
        /// </summary>
        public X509Certificate2 Certificate { get; private set; }

        public int Inits
        {
            get { lock (_events) return _inits; }
        }

        public List<JsonElement> Events
        {
            get { lock (_events) return new List<JsonElement>(_events); }
        }

        public void Serve(string path, string json)
        {
            lock (_documents)
            {
                _documents[path] = json;
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            if (_certificate != null)
            {
                _certificate.Dispose();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            Stream stream = client.GetStream();
            try
            {
                var request = new Request(stream);
                if (request.Method == "CONNECT" && _certificate != null)
                {
                    Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                    var tls = new SslStream(stream);
                    tls.AuthenticateAsServer(_certificate);
                    stream = tls;
                    request = new Request(stream);
                }
                Answer(stream, request);
            }
            catch (Exception)
            {
                // the client went away or sent what no client of this API sends
            }
            finally
            {
                stream.Dispose();
                client.Dispose();
            }
        }

        private void Answer(Stream stream, Request request)
        {
            var path = request.Target.StartsWith("/") ? request.Target : new Uri(request.Target).AbsolutePath;
            // Any path ending in /init or /events is accepted, whatever game key comes before it,
            // whereas the GameAnalytics API answers 401 for a game key it does not know.
            var init = path.EndsWith("/init");
            if (!init && !path.EndsWith("/events"))
            {
                string document;
                lock (_documents)
                {
                    _documents.TryGetValue(path, out document);
                }
                Respond(stream, document == null ? 404 : 200, document ?? "{}");
                return;
            }

            string authorization;
            request.Headers.TryGetValue("Authorization", out authorization);
            if (authorization != Convert.ToBase64String(HMACSHA256.HashData(_secretKey, request.Body)))
            {
                Respond(stream, 401, "{}");
                return;
            }

            string encoding;
            var body = request.Headers.TryGetValue("Content-Encoding", out encoding) && encoding == "gzip"
                ? new GZipStream(new MemoryStream(request.Body), CompressionMode.Decompress)
                : (Stream)new MemoryStream(request.Body);
            using (var json = JsonDocument.Parse(body))
            {
                lock (_events)
                {
                    if (init)
                    {
                        _inits++;
                    }
                    else
                    {
                        // Each event is stored as sent, with no check of its fields, while the
                        // real collector validates events and answers 400 when some fail.
                        foreach (var ev in json.RootElement.EnumerateArray())
                        {
                            _events.Add(ev.Clone());
                        }
                    }
                }
            }

            Respond(stream, 200, init ? "{\"enabled\":true,\"server_ts\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ",\"flags\":[]}" : "{}");
        }

        private static void Respond(Stream stream, int code, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            Write(stream, "HTTP/1.1 " + code + " " + (HttpStatusCode)code + "\r\nContent-Type: application/json\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static X509Certificate2 CreateCertificate(string[] hosts)
        {
            using (var key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                var request = new CertificateRequest("CN=GameAnalyticsCollector", key, HashAlgorithmName.SHA256);
                var names = new SubjectAlternativeNameBuilder();
                foreach (var host in hosts)
                {
                    names.AddDnsName(host);
                }
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                using (var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddHours(1)))
                {
                    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pkcs12), null);
                }
            }
        }

        private class Request
        {
            public readonly string Method;
            public readonly string Target;
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly byte[] Body;

            /// <summary>
            /// Reads the request line, the headers and a Content-Length body.
            /// </summary>
            public Request(Stream stream)
            {
                var parts = ReadLine(stream).Split(' ');
                Method = parts[0];
                Target = parts[1];
                string line;
                while ((line = ReadLine(stream)).Length > 0)
                {
                    var colon = line.IndexOf(':');
                    Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }

                string length;
                // Only a body with a Content-Length is read, so a chunked body is taken as empty
                // here, unlike a real HTTP server, which reads its chunks; its HMAC check then
                // fails with 401.
                Body = new byte[Headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                stream.ReadExactly(Body, 0, Body.Length);
            }

            private static string ReadLine(Stream stream)
            {
                var line = new StringBuilder();
                int b;
                while ((b = stream.ReadByte()) != '\n')
                {
                    if (b < 0)
                    {
                        throw new EndOfStreamException();
                    }
                    if (b != '\r')
                    {
                        line.Append((char)b);
                    }
                }
                return line.ToString();
            }
        }
    }
}
