/*
 * Checks what the game's HTTP clients send and receive, with all outbound requests routed through
 * a local collector set up as the default proxy. One test drives the analytics client through a
 * session start, a queued event and a single event, then inspects the recorded events. The other
 * serves a fixed priority document on the ad service's host and awaits the priorities that the
 * service hands back. ProxiedCollector swaps the process-wide default proxy, and for HTTPS hosts
 * the user's root trust, for one test, and puts both back when disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Assets.BrareNia.Analytics.GameAnalytics;
using BrareNia.Ads;
using GameAnalyticsCollector;
using Xunit;

namespace Assets.Tests.Http
{
    public class HttpTests
    {
        /// <summary>
        /// Shared by the client under test and the collector, so the collector can check the
        /// signatures it receives.
        /// </summary>
        private const string Secret = "test-secret";
        /// <summary>
        /// Bounds every wait below; a failed SpinUntil returns false and the Assert.True around it
        /// fails.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        [Fact]
        public void GameAnalyticsEventsReachTheCollectorSigned()
        {
            using (var proxied = new ProxiedCollector())
            {
                // The collector records only requests signed over the bytes it received.
                var cli = new GameAnalyticsClient(false, "gamekey", Secret, "1.0");
                cli.StartSession(1);
                cli.SendEvents(new KeyValuePair<string, float>("Test:Queued", 1));
                // Starting the session and sending one queued event give two recorded events, so
                // the count waited for is two.
                Assert.True(SpinWait.SpinUntil(() => proxied.Collector.Events.Count == 2, Timeout));
                cli.SendEvent("Test:Design", 2);
                Assert.True(SpinWait.SpinUntil(() => proxied.Collector.Events.Count == 3, Timeout));

                var events = proxied.Collector.Events;
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // The session start should have reached the collector as exactly one init request.
                Assert.Equal(1, proxied.Collector.Inits);
                // The first two events are sorted before comparing, so either arrival order of the
                // session's user event and the queued design event passes.
                Assert.Equal(new[] { "design", "user" }, events.Take(2).Select(e => e.GetProperty("category").GetString()).OrderBy(c => c));
                Assert.Equal("Test:Design", events[2].GetProperty("event_id").GetString());
                // Every event, including the one sent separately, carries the id of the one
                // session.
                Assert.Single(events.Select(e => e.GetProperty("session_id").GetString()).Distinct());
                foreach (var ev in events)
                {
                    // The timestamp must fall between a minute ago and one second ahead of the
                    // moment the assertions began.
                    Assert.InRange(ev.GetProperty("client_ts").GetInt64(), now - 60, now + 1);
                    // The Unity stand-in runs as the Linux player.
                    Assert.Equal("linux", ev.GetProperty("platform").GetString());
                    // The version may have one to three numeric parts, such as "linux 5" or "linux
                    // 5.15.0".
                    Assert.Matches(@"^linux \d+(\.\d+){0,2}$", ev.GetProperty("os_version").GetString());
                }
            }
        }

        [Fact]
        public async Task AdPriorityHandsOnThisPlatformsEntry()
        {
            var url = new Uri(AdPriorityServiceContansts.ApiUrl);
            // Passing the API host makes the collector terminate TLS for it.
            using (var proxied = new ProxiedCollector(url.Host))
            {
                // The document holds an "ios" entry and a "multiplatform" entry; only the latter's
                // values are expected back.
                proxied.Collector.Serve(url.AbsolutePath, "{\"ios\":{\"vungle\":1},\"multiplatform\":{\"vungle\":3,\"admob\":2}}");
                var priorities = new TaskCompletionSource<Dictionary<string, int>>();
                // The service's change callback completes the task, so the test awaits the first
                // priorities delivered.
                var service = new AdPriorityService { AdPriorityDidChanged = priorities.SetResult };
                service.GetAdPriorities();

                // WaitAsync throws a TimeoutException if no priorities arrive within ten seconds.
                var entry = await priorities.Task.WaitAsync(Timeout);
                Assert.Equal(new Dictionary<string, int> { { "vungle", 3 }, { "admob", 2 } }, entry);
            }
        }

        /// <summary>
        /// A collector that this process's requests reach through the default proxy, for one test; the collector's
        /// certificate is trusted by this user meanwhile when it serves HTTPS hosts.
        /// </summary>
        private sealed class ProxiedCollector : IDisposable
        {
            /// <summary>
            /// Captured when the field initialises, before the constructor installs the collector
            /// as the proxy, so Dispose restores the earlier one.
            /// </summary>
            private readonly IWebProxy _savedProxy = System.Net.Http.HttpClient.DefaultProxy;

            public ProxiedCollector(params string[] tlsHosts)
            {
                Collector = new Collector(Secret, tlsHosts);
                System.Net.Http.HttpClient.DefaultProxy = new WebProxy(Collector.Uri);
                if (Collector.Certificate != null)
                {
                    ChangeTrust(store => store.Add(Collector.Certificate));
                }
            }

            public Collector Collector { get; private set; }

            /// <summary>
            /// Undoes the constructor's steps in reverse: the trust is removed first, then the
            /// proxy is restored, and the collector is disposed last.
            /// </summary>
            public void Dispose()
            {
                if (Collector.Certificate != null)
                {
                    ChangeTrust(store => store.Remove(Collector.Certificate));
                }
                System.Net.Http.HttpClient.DefaultProxy = _savedProxy;
                Collector.Dispose();
            }

            private static void ChangeTrust(Action<X509Store> change)
            {
                // The current user's Root store is opened read-write for each change and closed
                // again when the using block ends.
                using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadWrite);
                    change(store);
                }
            }
        }
    }
}
